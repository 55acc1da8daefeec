/*
 * Fetches one page of log records from an F396 device for a client. The request holds the device
 * ID and a GetPageLogDataRecord that describes the page. After the null, login and handler checks,
 * the client gets either DeviceOffline or the handler's result code, with the list from the
 * handler's callback as the single payload item.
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
    public class MsgHandler_F3960010 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x396010; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key3219); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x496010;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            String devID = (String)messageBag.MessageData[0];
            // 'as' yields null instead of throwing when the item has another type, and that null
            // is passed on to the device handler unchanged.
            GetPageLogDataRecord record = messageBag.MessageData[1] as GetPageLogDataRecord ;
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            // A null handler, meaning none is registered for this ID, is answered the same way as
            // a disconnected one.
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
                getHandler.MsgF396010Handler(record, ((resultCode, resultList) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                        operatorLog, new List<object>() { resultList });
                }));
            }
        }
    }
}
