/*
 * Sends a user-to-time-group assignment, held in a SetUsersTimeGroupsRecord, to an F396 device and
 * reports the device's result code back to the client with an empty payload. The flow matches the
 * other processors: null checks, login check, handler lookup by device ID and an operator log
 * entry for a known device. It ends with either an immediate DeviceOffline reply or the reply
 * built in the handler's callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.F396.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    public class MsgHandler_F3960011 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x396011; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key3220); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x496011;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            String devID = (String)messageBag.MessageData[0];
            // Uses 'as', so an item of the wrong type becomes null and is still forwarded to
            // MsgF396011Handler rather than rejected here.
            SetUsersTimeGroupsRecord record = messageBag.MessageData[1] as SetUsersTimeGroupsRecord;
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            // Returns null when the device ID is unknown. That case gets the same DeviceOffline reply
            // as a disconnected terminal.
            F396ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(devID);
            if (getHandler != null && getHandler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
            }
            if (getHandler == null || !getHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
            else
            {
                // The reply is sent only when the handler invokes this callback; if it never does,
                // the client receives nothing for this OrderID.
                getHandler.MsgF396011Handler(record, ((resultCode) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                        operatorLog, new List<object>());
                }));
            }
        }
    }
}
