/*
 * Handles request message 3735566, which carries only a device code, and answers with a stream of
 * replies. Msg0x0000000EHandler on the matching connected F390ServerHandler gets one callback and
 * may call it more than once. Each call passes a result code, a DevToPersonnelRecord and an
 * isFinish flag, and each call sends reply 4784142 with the record and the flag. An unknown or
 * disconnected device gets DeviceOffline instead.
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
    public class MsgHandler_F390000E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 3735566; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2167); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 4784142;
                string devCode = (string)messageBag.MessageData[0];

                if (yktClientHandler.HasLogin)
                {
                    F390ServerHandler devHander = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(devCode);
                    if (devHander != null && devHander.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devHander.Device.Name, devHander.Device.ObjectType, devHander.Device.ID);
                    }
                    if (devHander != null && devHander.IsConnect)
                    {


                        Action<YKTResultCode, DevToPersonnelRecord, bool> callback = null;
                        // orderID is captured by the lambda, so every invocation shares and
                        // advances this one counter.
                        int orderID = 0;
                        callback = (resultCode, resultObj, isFinish) =>
                            {
                                orderID++;
                                // The reset happens before the send, so the finishing reply
                                // carries sequence 0. For example, two record calls and then a
                                // finishing call go out as 1, 2, then 0.
                                if (isFinish)
                                {
                                    orderID = 0;
                                }

                                // A positive counter is ORed with 0x80000000, so sequence 1 is
                                // sent as 0x80000001. In the default unchecked context the int
                                // cast keeps the low 32 bits, so the result is a negative int,
                                // while 0 goes out as 0.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultObj , isFinish}, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                            };

                        devHander.Msg0x0000000EHandler(callback);


                    }
                    else
                    {
                        // An unknown or disconnected device gets a single DeviceOffline
                        // reply with a null payload and sequence 0.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
                    }


                }




            }



        }
    }


}
