/*
 * Looks up a single user on an F396 device by user ID and returns the record the device reports.
 * After the null and login checks, the handler for the device ID is fetched and the device is
 * written into the operator log if it is known. The client then gets either DeviceOffline or the
 * handler's result code, with the record as the payload.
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
    public class MsgHandler_F3960013 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x396013; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key3208); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x496013;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            String devID = (String)messageBag.MessageData[0];
            // Both items are direct casts, so each must be a string or null; a null user ID is
            // passed on to the handler as it is.
            String userID = (String)messageBag.MessageData[1];
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            // A null handler and a disconnected handler both produce the same DeviceOffline reply.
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
                // The record from the callback is placed in the payload whatever the result code,
                // so a failed lookup still sends one item.
                getHandler.MsgF396013Handler(userID, ((resultCode, record) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                        operatorLog, new List<object>() { record });
                }));
            }
        }
    }
}
