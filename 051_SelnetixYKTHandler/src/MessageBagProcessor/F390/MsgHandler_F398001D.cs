/*
 * Passes a logged-in client's request for an F398 device to download the records of given
 * personnel IDs, and streams the device's answers back in batches. The device is found by GUID in
 * DeviceServerManager and written into the operator log. When it is connected,
 * Msg0x00000009V2Handler's callback sends one reply per batch, each tagged with a batch counter
 * held in a local that the callback captures. A missing or disconnected device gets a single
 * DeviceOffline reply.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    using Selnetix.Comm;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 处理下载指定人员记录
    /// </summary>
    public class MsgHandler_F398001D: BaseMessageBagProcessor
    {
        /// <summary>
        /// Request message ID 0x39801D; the reply goes out under 0x49801D, the request ID plus
        /// 0x100000.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x39801D;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key2472);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x49801D;

            string deviceGUID = (string)messageBag.MessageData[0];
            List<string> personnelIDList = messageBag.MessageData[1] as List<string>;

            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            F398ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F398ServerHandler>(deviceGUID);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect == true)
            {
                // Batch counter shared by every run of the callback below, because the lambda
                // captures this local itself rather than a copy. It starts at 0 for each request.
                int orderID = 0;
                serverHandler.Msg0x00000009V2Handler(personnelIDList, (resultCode, isFinish, id) => {
                    // Non-final batches are numbered 1, 2, 3 and so on. The final batch resets the
                    // counter to 0, so a reply numbered 0 marks the end of the stream.
                    orderID++;
                    if (isFinish)
                    {
                        // 这是最后一批了
                        orderID = 0;
                    }
                    // Non-final batches send the counter with its top bit set: the second batch,
                    // for example, sends 0x80000002, which is negative as an int. The last batch
                    // sends 0. The payload is the finish flag and the id from the device callback.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { isFinish, id }, orderID>0?(int)(orderID|0x80000000):orderID);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
