/*
 * Deletes a list of users from an F396 device and sends the outcome back to the client as a series
 * of replies, one per handler callback. Each reply carries a machine ID and a finished flag. A
 * counter captured by the callback numbers the partial replies and is reset when the handler
 * reports completion.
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
using Selnetix.DataStructure;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    public class MsgHandler_F3960012 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x396012; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key3205); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x496012;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            String devID = (String)messageBag.MessageData[0];
            // Null if MessageData[1] is not a List<String>; the list is passed to the handler as
            // it is.
            List<String> delUserIDList = messageBag.MessageData[1] as List<String>;
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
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
                // Local to this request and shared only through the callback closure, so
                // concurrent requests keep separate counters.
                int orderID = 0;
                getHandler.MsgF396012Handler(delUserIDList, ((resultCode, machineID, isFinished) =>
                {
                    orderID++;

                    if (isFinished)
                    {
                        orderID = 0;
                    }
                    // Partial replies get the counter with the high bit set, and the last one gets
                    // 0. For three callbacks where only the third is finished, the values are
                    // 0x80000001, 0x80000002 and then 0.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                        operatorLog, new List<object>() { machineID, isFinished }, orderID > 0 ? orderID | unchecked((int)0x80000000) : orderID);
                }));
            }
        }
    }
}
