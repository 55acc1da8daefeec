/*
 * Handles request message 3735559, which carries a device code and a GetAmountType value from the
 * F370_390 SDK. The value is passed to Msg0x00000007Handler on the matching connected
 * F390ServerHandler. Its callback sends reply 4784135 with the resulting dictionary as the only
 * payload item. Replies echo the request's Head.OrderID. An unknown or disconnected device gets
 * DeviceOffline, and nothing is sent before login.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900007 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735559; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2160); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784135;

                string devCode = (string)messageBag.MessageData[0];
                // The unboxing cast does not check that the value is a defined member of
                // GetAmountType.
                GetAmountType getAmountType = (GetAmountType)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        // DetailContent is set on the same operatorLog the callback captures, so
                        // the later reply carries this detail.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {
                        // This callback receives no result code of its own, only the dictionary.
                        devHander.Msg0x00000007Handler(getAmountType, (resultDic) =>
                        {
                            // The reply always reports OK here, so a failure can only show
                            // up in the contents of resultDic.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic}, 0);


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
