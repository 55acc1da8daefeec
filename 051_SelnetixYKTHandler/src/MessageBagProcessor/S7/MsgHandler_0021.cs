/*
 * Relays an S7CommInfo request from a logged-in client to Msg0x00000074Handler on the device
 * server handler registered for the IP of the request's device. It answers with whatever result
 * code comes back, keyed to the request's OrderID. Unlike handlers whose callback also carries
 * result info, this one receives only a code. A missing or disconnected handler yields
 * DeviceOffline straight away; a client without login gets no answer.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
	public class MsgHandler_0021 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			 get{ return 393761;}
		}
		public override string Descript
		{
            get { return LanguageManager.GetString(CommKey.Comm_Key2227); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (null == communicator || null == messageBag)
			{
				return;
			}

            // Reply ID is MsgID plus 65536: 393761 + 65536 = 459297.
            int rndMsgID = 459297;
            S7CommInfo paramInfo = messageBag.MessageData[0] as S7CommInfo;
            if (yktClientHandler.HasLogin)
            {
                // paramInfo.Device is cast to MJNetDevice so its IP can select the server handler;
                // the log details are set whenever the handler has a device, connected or not.
                OS_S7ServerHandler devServerHander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((paramInfo.Device as MJNetDevice).IP);
                if (devServerHander != null && devServerHander.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devServerHander.Device.Name, devServerHander.Device.ObjectType, devServerHander.Device.ID);
                }

                if (devServerHander != null && devServerHander.IsConnect)
                {
                    devServerHander.Msg0x00000074Handler(paramInfo, (resultCode) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
		}
	}
}
