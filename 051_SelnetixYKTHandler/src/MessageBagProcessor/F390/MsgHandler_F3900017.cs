/*
 * Reads no-entry time intervals from one F390 device for a requested set of integer keys. The
 * payload carries the device id and a HashSet of keys. The set goes to the connected server
 * handler. Its callback returns a result code and the interval data, and that data is sent as the
 * single response element. Clients without login are ignored. A missing or disconnected device
 * gets a DeviceOffline reply instead of a query.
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
    public class MsgHandler_F3900017 : BaseMessageBagProcessor
    {
        public override Int32 MsgID
        {
            get
            {
                return 3735575;
            }
        }

        public override String Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2175);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }

            Int32 rndMsgID = 4784151;

            String devId = (String)messageBag.MessageData[0];

            // A HashSet means each key is sent once even if the client listed it repeatedly before
            // building the set.
            HashSet<Int32> setList = (HashSet<Int32>)messageBag.MessageData[1];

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
                // Whatever the handler returns in m_NoEntryTimeInterval is relayed as is, together
                // with its result code.
                handler.Msg0x00000017Handler(setList, (resultCode, m_NoEntryTimeInterval) =>
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog,
                        new List<Object>{m_NoEntryTimeInterval });
                });
                return ;
            }

            // The DeviceOffline reply carries no data list, unlike the callback reply above.
            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
        }
    }
}
