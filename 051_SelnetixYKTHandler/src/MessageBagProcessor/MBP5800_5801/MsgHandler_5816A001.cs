/*
 * Passes a CU5816A device object from a logged-in client to the CU5816AServerHandler that
 * DeviceServerManager holds for the device's IP, and returns the device's answer. When the handler
 * has a Device, its name, type and ID go into the operator log detail before any reply is sent. A
 * connected handler runs Msg0xCU5816049Handler, whose callback replies OK with the returned device
 * or passes the failing code on.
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
    /// 添加门禁机
    /// </summary>
    public class MsgHandler_5816A001 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5816001; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1988); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID with its 0x5816 head turned to 0x6816.
                int rndMsgID = 0x6816001;
                // MessageData[0] must be a CU5816A. Its IP is the key used to find the device's
                // server handler.
                CU5816A cu12c = messageBag.MessageData[0] as CU5816A;
                if (!yktClientHandler.HasLogin) { return; }
                CU5816AServerHandler cu5816AHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cu12c.IP);
                if (cu5816AHandler != null && cu5816AHandler.Device != null)
                {
                    // The detail is set before the connection check, so even the DeviceOffline
                    // case carries the device's name, type and ID in operatorLog.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), cu5816AHandler.Device.Name, cu5816AHandler.Device.ObjectType, cu5816AHandler.Device.ID);
                }
                if (cu5816AHandler != null && cu5816AHandler.IsConnect)
                {
                    cu5816AHandler.Msg0xCU5816049Handler(cu12c, (resultCode, resultDev) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // On success the payload is the device object the handler returns, not
                            // the object the client sent.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDev });
                        }
                        else
                        {
                            // On failure the handler's result code is passed to the client
                            // unchanged, with no payload.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                        }
                    });                   
                }
                else
                {
                    // A missing handler and a disconnected handler both give
                    // DeviceOffline.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
