/*
 * Pushes a set of no-entry time intervals, keyed by integer, to one F390 device and returns the
 * device's per-entry outcome. The payload carries the device id and the dictionary of intervals.
 * That dictionary goes to the connected server handler. Its callback yields only a result
 * dictionary, so the response code is always 0, and any failure detail travels inside that
 * dictionary. Unauthenticated clients get no reply. Missing or disconnected devices get
 * DeviceOffline.
 */
using System;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using System.Collections.Generic;
using Selnetix.F370_390.SDK;
using Selnetix.Communication;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F3900016 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735574;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2174);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784150;

            String devId = (String)messageBag.MessageData[0];

            // The dictionary reference is handed to the handler as received, with no copy or check
            // made here.
            Dictionary<Int32, NoEntryTimeInterval> setDic = (Dictionary<Int32, NoEntryTimeInterval>)messageBag.MessageData[1];

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            F390ServerHandler handler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devId);

            if (handler != null && handler.Device != null)
            {
                operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), handler.Device.Name, handler.Device.ObjectType, handler.Device.ID);
            }

            if (handler != null && handler.IsConnect)
            {
                // The callback gives no result code, which is why 0 is sent as the response code
                // below.
                handler.Msg0x00000016Handler(setDic, (resultDic) =>
                {
                    // resultDic is wrapped as the only element of the response data list.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, 0, messageBag.Head.OrderID, operatorLog,
                        new List<Object>{resultDic });
                });
                return ;
            }

            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
