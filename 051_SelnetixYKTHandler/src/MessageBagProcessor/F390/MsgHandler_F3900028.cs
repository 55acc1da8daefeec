/*
 * Pushes a list of DevToPersonnelRecord entries and a mode to the F390 device found by a string
 * key, then relays each result the device handler reports back to the client as a separate reply.
 * A client that is not logged in gets no reply at all; a missing or disconnected handler gets one
 * DeviceOffline reply.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;
using System.Windows;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// 事件授权的下发
    /// </summary>
    public class MsgHandler_F3900028 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x03900028; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2192); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            rndMsgID = YKTMessageID.YKT_0x04900028;
            // MessageData holds the device key, the record list and the boxed int mode at
            // positions 0 to 2; a value of another type makes these casts throw.
            string str_while = (string)messageBag.MessageData[0];
            List<DevToPersonnelRecord> records = (List<DevToPersonnelRecord>)messageBag.MessageData[1];
            int devMode = (int)messageBag.MessageData[2];
            if (yktClientHandler.HasLogin)
            {
                F390ServerHandler handler;
                Action<int, YKTResultCode, bool> resultHandler = null;

                handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(str_while);
                if (handler != null && handler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
                }
                if (handler != null && handler.IsConnect)
                {
                    // The callback captures this count, so all callbacks of this request share it
                    // and it numbers their replies.
                    int orderID = 0;
                    handler.Msg0x00000028Handler(records, devMode, resultHandler ?? (resultHandler = delegate(int machinePerID, YKTResultCode resultCode, bool isFinished)
                    {
                        ++orderID;
                        if (isFinished)
                        {
                            orderID = 0;
                        }
                        // Every reply has status OK, with the device's code in the payload. The
                        // sequence number has its top bit set: the first callback sends 1 | (1 <<
                        // 31), a negative int, and the second sends 2 | (1 << 31). The call with
                        // isFinished resets the count and sends plain 0.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { machinePerID, resultCode, isFinished }, orderID > 0 ? orderID | (1 << 31) : orderID);
                    }));
                    return;
                }
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
