/*
 * Handles request message 3735560, which carries a device code plus a person code and a picture
 * type as ints. Both ints go to Msg0x00000008Handler on the matching connected F390ServerHandler.
 * Its callback sends reply 4784136 with the device's result code and its result value as the
 * single payload item. An unknown or disconnected device gets DeviceOffline at once, and without
 * login no reply is sent.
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
    public class MsgHandler_F3900008 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735560; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2161); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784136;
                string devCode = (string)messageBag.MessageData[0];
                // Both ints are unboxed, so each entry must be a boxed int exactly; a boxed long
                // or short throws InvalidCastException even when the value would fit.
                int personCode = (int)messageBag.MessageData[1];
                int picType = (int)messageBag.MessageData[2];
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        devHander.Msg0x00000008Handler(personCode, picType,(resultCode,resultValue) =>
                        {

                            // The result value is wrapped whatever the result code is, so a failed
                            // call still sends a one-item list.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() {resultValue}, 0);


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
