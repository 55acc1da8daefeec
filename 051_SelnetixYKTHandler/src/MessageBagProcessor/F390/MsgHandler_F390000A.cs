/*
 * Handles request message 3735562, which carries a device code, a person code and a work value.
 * Both ints go to Msg0x0000000AHandler on the matching connected F390ServerHandler. Its callback
 * sends reply 4784138 with the device's result code and a finger buffer as the only payload item,
 * echoing Head.OrderID. An unknown or disconnected device gets DeviceOffline at once, and a client
 * that has not logged in gets no reply.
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
    public class MsgHandler_F390000A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735562; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2163); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // 4784138 is 0x49000A and the request ID 3735562 is 0x39000A, so the reply ID is
                // the request ID plus 0x100000, as in every replying processor here.
                int rndMsgID = 4784138;
                string devCode = (string)messageBag.MessageData[0];
                int personCode = (int)messageBag.MessageData[1];
                int work = (int)messageBag.MessageData[2];
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        // The finger buffer is wrapped without a null check, so a null buffer goes
                        // out as a one-item list holding null.
                        devHander.Msg0x0000000AHandler(personCode, work, (resultCode, fingerBuffer) =>
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() {fingerBuffer }, 0);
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
