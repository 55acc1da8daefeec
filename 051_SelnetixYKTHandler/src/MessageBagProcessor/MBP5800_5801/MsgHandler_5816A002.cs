/*
 * Runs Msg0xCU5816005Handler on the CU5816AServerHandler found for the IP of an MJNetDevice sent
 * by a logged-in client, and returns the outcome. When that handler has a Device, its name, type
 * and ID fill the operator log detail. The callback replies OK with the runInfo object it
 * receives, or passes a failing result code through without payload. A missing or disconnected
 * handler gives DeviceOffline.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;

using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;


using YKTProtocol = Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP5800_5801
{
    /// <summary>
    /// 接入设备
    /// </summary>
    public class MsgHandler_5816A002 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5816002; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1990); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID with its 0x5816 head turned to 0x6816.
                int rndMsgID = 0x6816002;
                // MessageData[0] must be an MJNetDevice. Only its IP is read, and nothing else
                // from it reaches the handler.
                MJNetDevice mjNetDevice = messageBag.MessageData[0] as MJNetDevice;
                if (!yktClientHandler.HasLogin) { return; }
                // Unlike the 0x5816001 and 0x5816004 handlers, the handler call below takes no
                // device argument, so this IP lookup alone selects which device is asked.
                CU5816AServerHandler cu12Handler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(mjNetDevice.IP);
                if (cu12Handler != null && cu12Handler.Device != null)
                {
                    // The log detail is filled before the connection check, so a known but
                    // disconnected device still has its name, type and ID recorded.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), cu12Handler.Device.Name, cu12Handler.Device.ObjectType, cu12Handler.Device.ID);
                }
                if (cu12Handler != null && cu12Handler.IsConnect)
                {
                    cu12Handler.Msg0xCU5816005Handler((resultCode, runInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {                                
                                // The runInfo object from the callback is the only payload item on
                                // success.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { runInfo });
                            }
                            else
                            {
                                // A failing code from the handler is sent as it is, without data.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }                         
                        });
                }
                else
                {
                    // Without a handler or a connection, the reply is DeviceOffline.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
