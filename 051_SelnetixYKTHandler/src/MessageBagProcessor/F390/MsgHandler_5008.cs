/*
 * Answers request 0x5008 for one U20C device by passing the section byte from the second payload
 * item to the handler's Msg0x000U20C009Handler. The 0x6008 reply carries the result code and the
 * section the device returns. The flow matches 0x5007: no reply without login, busy flag held
 * until the callback, and DeviceOffline for a missing or disconnected handler, except that this
 * offline reply has an empty payload.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;
using Selnetix.Comm;
using Device = Selnetix.DataStructure.Device;
using Operator = Selnetix.DataStructure.Operator;
using Selnetix.U20C.Protocol;
using Selnetix.Communication.SerialPorts;
using Selnetix.CustomControl;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    using U20C = Selnetix.DataStructure.U20C;
    public class MsgHandler_5008 : BaseMessageBagProcessor
    {
        public override int MsgID { get { return 0x5008; } }

        public override string Descript { get { return LanguageManager.GetString(CommKey.Comm_Key2638); } }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x6008;
                U20C tmpU20C = (U20C)messageBag.MessageData[0];
                // This is an unboxing cast, so the second payload item must be a boxed byte; a
                // boxed int would throw here.
                byte tmpSection = (byte)messageBag.MessageData[1];
                // A client that is not logged in gets no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    SP_U20CServerHandler tmpDev = DeviceServerManager.Single.GetServerHander<SP_U20CServerHandler>(tmpU20C);
                    if (tmpDev != null && tmpDev.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                            tmpDev.Device.Name, tmpDev.Device.ObjectType, tmpDev.Device.ID);
                    }
                    if (tmpDev != null && tmpDev.IsConnect)
                    {
                        // IsBusy is held from the request until the callback clears it, just
                        // before the reply is sent.
                        tmpDev.IsBusy = true;
                        tmpDev.Msg0x000U20C009Handler(tmpSection, (resultCode, resultSection) =>
                        {
                            tmpDev.IsBusy = false;
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object> { resultSection });
                        });
                        // Return so that the offline reply below is not sent as well; the callback
                        // sends the answer.
                        return;
                    }
                    else if (tmpDev != null)
                    {
                        // A known but disconnected handler has its busy flag cleared, while a null
                        // handler goes straight to the offline reply.
                        tmpDev.IsBusy = false;
                    }
                    // Unlike 0x5007, the offline reply carries no payload items.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
                }
            }
        }
    }
}
