/*
 * Downloads from an F396 device the records of the personnel IDs a logged-in client names,
 * returning them batch by batch. The GUID in MessageData[0] selects the F396 server handler, which
 * goes into the operator log when found. If the device is connected, MsgF396004Handler gets the ID
 * list and a callback that sends each batch's records and finish flag under the request's OrderID.
 * A running counter in the callback numbers the batches. An unknown or disconnected device gets a
 * single DeviceOffline reply.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.F396.Struct;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 处理下载指定的人员记录，返回的结果可能有多个，每次获取一批，不想让一次性获取的过长
    /// 每次发送的内容，3960004消息已经获取到的数量与每批数量都是固定的 
    /// </summary>
    public class MsgHandler_F3960004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x396004;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key3208);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x496004;

            string deviceGUID = (string)messageBag.MessageData[0];
            // This is null when MessageData[1] is not a List<string>, and it is passed to the
            // device call unchanged.
            List<string> personnelIDList = messageBag.MessageData[1] as List<string>;

            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            F396ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceGUID);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect == true)
            {
                // Persists across all callbacks of this one request because the lambda captures
                // it.
                int orderID = 0;
                serverHandler.MsgF396004Handler(personnelIDList, (resultCode, recordList, isFinished) => {
                    
                    orderID++;
                    // The last batch resets the counter; after batches numbered 1 and 2, for
                    // example, the third and final batch is sent as 0.
                    if (isFinished)
                    {
                        // 这是最后一批了
                        orderID = 0;
                    }
                    // Non-final numbers carry the top bit, so 1 becomes 0x80000001. The payload is
                    // the batch's own record list and its finish flag.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { recordList, isFinished }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
