/*
 * Handles request message 3735557, which carries only a device code. The matching
 * F390ServerHandler is asked, through Msg0x00000005Handler, for an alarm clock buffer. Its
 * callback sends reply 4784133 with the device's result code and that buffer as the single payload
 * item, echoing the request's Head.OrderID. An unknown or disconnected device gets an immediate
 * offline reply, and a client that has not logged in gets none.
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
    public class MsgHandler_F3900005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735557; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2158); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784133;
                string devCode = (string)messageBag.MessageData[0];

                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        // The log detail is filled in whenever the device is known, even if it is
                        // disconnected, so the offline reply is also logged with the device's
                        // name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        devHander.Msg0x00000005Handler((resultCode, alarmClockBuffer) =>
                        {


                            // The buffer is passed on as the device handler returns it, whatever
                            // the result code is.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { alarmClockBuffer }, 0);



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
