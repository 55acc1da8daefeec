/*
 * Handles one client request aimed at an F390 device. After the null and login checks, it looks up
 * that device's server handler by the ID in the first message item and records the device in the
 * operator log. It then either answers DeviceOffline at once or forwards the call to the handler
 * and answers from its callback. Each reply goes out under the fixed reply ID with the request's
 * OrderID, and a request from a client that has not logged in gets no reply at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;
using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x390003; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2156); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
            YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            int rndMsgID = 0x490003;
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // MessageData[0] must be a string or null; any other type makes this cast throw before
            // the login check is reached.
            String devID = (String)messageBag.MessageData[0];
            //判断用户是否登录
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // Returns null when no server handler is registered for this device ID, which is
            // reported below as DeviceOffline.
            F390ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devID);       

            if (getHandler != null && getHandler.Device != null)
            {
                // Runs even when the device is offline, so the log names a known device either
                // way; an unknown ID leaves DetailContent as it was.
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989),getHandler.Device.Name,getHandler.Device.ObjectType,getHandler.Device.ID);
            }
            if (getHandler == null || !getHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
            else
            {
                // The device call's callback supplies both the result code and a time value, and
                // that time value becomes the reply's only payload item.
                getHandler.Msg0x00000003Handler((dTime, resultCode) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                        operatorLog,new List<object>{dTime});
                });
            }
        }
    }
}
