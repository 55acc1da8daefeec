/*
 * Handles request message 3735564, which carries a device code and a person code. The person code
 * goes to Msg0x0000000CHandler on the matching connected F390ServerHandler. Its callback sends
 * reply 4784140 with the device's result code and a face buffer as the only payload item. An
 * unknown or disconnected device gets DeviceOffline immediately, and a client that has not logged
 * in gets nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F390000C : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735564; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2165); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784140;
                string devCode = (string)messageBag.MessageData[0];
                // The person code must be a boxed int; it is unboxed before the login check, so a
                // bad entry throws for logged-out clients too.
                int personCode = (int)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    // The handler may be null; both checks below test for it, and a null handler
                    // takes the DeviceOffline branch.
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        devHander.Msg0x0000000CHandler(personCode, (resultCode, faceBuffer) =>
                        {

                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { faceBuffer }, 0);

                        });

                    }
                    else
                    {
                        // An unknown or disconnected device gets DeviceOffline and a null
                        // payload.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                    }


                }




            }


        }
    }
}
