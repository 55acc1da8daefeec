/*
 * Forwards a client's DoorStatus setting to an F396 device. The request carries the device ID and
 * the DoorStatus. After the null and login checks, the device's server handler is looked up and
 * the device is noted in the operator log. The reply is either an immediate DeviceOffline or the
 * result code the handler's callback reports, sent with an empty payload under the fixed reply ID
 * and the request's OrderID.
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
    public class MsgHandler_F396000F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x39600F; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key3218); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x49600F;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            String devID = (String)messageBag.MessageData[0];
            // A direct cast, so MessageData[1] must already hold a DoorStatus or the method throws
            // here, before the login check.
            DoorStatus status = (DoorStatus)messageBag.MessageData[1] ;
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                // Returning here sends nothing back to the client.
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
                getHandler.MsgF39600FHandler(status, ((resultCode) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                        operatorLog, new List<object>() { });
                }));
            }
        }
    }
}
