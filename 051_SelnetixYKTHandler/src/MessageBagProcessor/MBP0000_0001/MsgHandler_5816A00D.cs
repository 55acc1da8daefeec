/*
 * Reads a set of time segments from a CU5816A controller on behalf of a logged-in client and sends
 * them back. ProcessMessageBag takes the target device from the first payload slot and finds the
 * server handler registered under its IP. It writes the device details into the operator log, then
 * either replies at once with DeviceOffline or starts the read and replies from its callback.
 * Every reply reuses the request's order id.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 读取门禁时间段 0x5816A00D
    /// </summary>
    public class MsgHandler_5816A00D : BaseMessageBagProcessor
    {
        /// <summary>
        /// Request id this processor answers; the reply id below is this value plus 0x01000000,
        /// e.g. 0x0581600D gives 0x0681600D.
        /// </summary>
        public override int MsgID
        {
            get { return 0x0581600D; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1999); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x0681600D;
            // The first payload slot must hold an MJNetDevice; its IP is the key for the handler
            // lookup.
            MJNetDevice mjNetDevice = messageBag.MessageData[0] as MJNetDevice;

            // A client that is not logged in gets no reply at all; the method just returns.
            if (!yktClientHandler.HasLogin) return;

            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(mjNetDevice.IP);
            if (cu5816ServerHandler != null && cu5816ServerHandler.Device != null)
            {
                // This is set before the connection check, so an offline reply for a known but
                // disconnected device still logs its name, type and id.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    cu5816ServerHandler.Device.Name, cu5816ServerHandler.Device.ObjectType, cu5816ServerHandler.Device.ID);
            }
            // DeviceOffline covers both cases: no handler exists for the IP, or the handler exists
            // but is not connected.
            if (cu5816ServerHandler == null || !cu5816ServerHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }

            // Nothing is sent on this path until the handler invokes this callback with a result
            // code and the segment dictionary.
            cu5816ServerHandler.Msg0xCU5816006Handler((resultCode, timeIntervalDic) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        // Any code that IsOK accepts is reported as plain OK, and the dictionary
                        // is the only payload item.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                            new List<object>() { timeIntervalDic });
                    }
                    else
                    {
                        // On failure the handler's own result code is passed through with no
                        // payload.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                    }
                });
        }
    }
}
