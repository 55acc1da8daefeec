/*
 * Handles request 30. It opens the serial communicator for the requested object type and port,
 * runs a device search on it, and sends one response to the client for each search progress
 * callback. No reply is sent when the communicator or message is null or the client is not logged
 * in. A failed port lookup gets a single SerialPortOpenError reply.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Devices;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_001E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 30;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2092);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            // Every reply to this request, whether progress or failure, is sent under this
            // response ID rather than the request's MsgID.
            int rndMsgID = YKTMessageID.YKT_0x0001001E;
            // The search callback captures this counter and shares it across all its calls, so it
            // counts the progress replies sent so far in the current search.
            int orderID = 0;

            if (!yktClientHandler.HasLogin)
                return;

            // MessageData carries the object type at index 0 and the port number at index 1.
            var objType = (ObjectType)messageBag.MessageData[0];
            var comPort = (int)messageBag.MessageData[1];
            DeviceServerManager.Single.GetSerialCommObj(objType,comPort,(comm,errStr) =>
            {
                if (string.IsNullOrEmpty(errStr) && comm != null)
                {
                    var dkComm = comm as DKSPCommunicatorHelper;
                    dkComm.SearchDevice((isFinish, currentIndex, objInfo) =>
                    {
                        orderID++;
                        // The final callback resets the counter, so the last reply always carries
                        // 0.
                        if (isFinish)
                            orderID = 0;

                        messageBag.HasFollowMsg = true;
                        // Progress replies carry the running count with the high bit set. For
                        // example, the third reply sends 3 | 0x80000000, which is negative once
                        // cast to int.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { isFinish, currentIndex, objInfo }, (orderID > 0 ? (int)(orderID | 0x80000000L) : orderID));
                    });
                }
                else
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.SerialPortOpenError, messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
            });
        }
    }
}
