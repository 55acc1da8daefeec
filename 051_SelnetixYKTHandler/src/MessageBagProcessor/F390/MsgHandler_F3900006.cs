/*
 * Handles request message 3735558, which carries a device code and a byte array. After the login
 * check, the array is handed unchanged to Msg0x00000006Handler on the matching connected
 * F390ServerHandler. The callback answers with reply 4784134, the device's result code and an
 * empty payload list. An unknown or disconnected device is answered with DeviceOffline straight
 * away.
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
    public class MsgHandler_F3900006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735558; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2159); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784134;
                string devCode = (string)messageBag.MessageData[0];
                // The array is cast before the login check; a null entry passes the cast and is
                // forwarded as null.
                byte[] bufferContent = (byte[])messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        devHander.Msg0x00000006Handler(bufferContent, (resultCode) =>
                        {

                            // The reply goes out only when the device handler invokes this
                            // callback, using the communicator and message captured here.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);


                        });

                    }
                    else
                    {
                        // Unlike the callback's empty list, this offline reply passes null as its
                        // payload.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                    }


                }
            }


        }
    }


}
