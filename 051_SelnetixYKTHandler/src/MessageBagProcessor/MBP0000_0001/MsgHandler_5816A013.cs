/*
 * Sends a fire-alarm mode to a CU5816A controller for a logged-in client and reports whether the
 * device accepted it. The device comes from payload slot 0 and the alarm type from slot 1. The
 * handler is found by the device IP, and the device details go into the operator log. The method
 * then replies DeviceOffline, or passes the alarm type to the handler and answers from the
 * callback, keeping the request's order id.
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
    /// 设置消防参数 0x5816A013
    /// </summary>
    public class MsgHandler_5816A013 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply id below is this plus 0x01000000, i.e. 0x06816013.
        /// </summary>
        public override int MsgID
        {
            get { return 0x05816013; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2004); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x06816013;
            MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
            // Unlike the `as` cast above, this is an unboxing cast: a null slot or an incompatible
            // boxed type throws here, before the login check runs.
            FireFightingAlarmType firefightingAlarmType = (FireFightingAlarmType)messageBag.MessageData[1];

            // Returns silently, with no reply, when the client has not logged in.
            if (!yktClientHandler.HasLogin) return;

            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(device.IP);
            // The log gets the device's name, type and id whenever the handler has a device,
            // including the offline case that follows.
            if (cu5816ServerHandler != null && cu5816ServerHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    cu5816ServerHandler.Device.Name, cu5816ServerHandler.Device.ObjectType, cu5816ServerHandler.Device.ID);
            }
            // A handler that is missing or not connected is reported as DeviceOffline and the
            // device is not contacted.
            if (cu5816ServerHandler == null || !cu5816ServerHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }

            // Any reply happens only when the handler calls back with a result code.
            cu5816ServerHandler.Msg0xCU5816013Handler(firefightingAlarmType, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // OK replies carry an empty payload list; the reported code is OK rather than
                    // the exact code IsOK accepted.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>());
                }
                else
                {
                    // Non-OK codes are forwarded to the client as they are, with no payload.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }

            });
        }
    }
}
