/*
 * Handles request message 3735556 for an F390 device. It reads a device code and a DateTime from
 * the message, looks up the matching F390ServerHandler and passes the DateTime to its
 * Msg0x00000004Handler. Reply 4784132 goes out from that handler's callback with the device's
 * result code. If the device is unknown or not connected, DeviceOffline goes out at once instead.
 * A client that has not logged in gets no reply.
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
    public class MsgHandler_F3900004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735556; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2157); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784132;
                // Both casts run before the login check, so MessageData must hold a string at
                // index 0 and a DateTime at index 1 in every case, or the cast throws.
                string devCode = (string)messageBag.MessageData[0];
                DateTime dateTime = (DateTime)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        devHander.Msg0x00000004Handler(dateTime, (resultCode) =>
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);

                            });

                    }
                    else
                    {
                        // This offline reply passes null as its payload, while the callback's
                        // reply passes an empty list.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                    }


                }
            }


        }
    }
}
