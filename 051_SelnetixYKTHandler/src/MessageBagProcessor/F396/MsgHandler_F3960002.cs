/*
 * Gets storage-area information from an F396 device and relays it to the logged-in client batch by
 * batch. The handler is looked up by the GUID in MessageData[0] and recorded in the operator log.
 * MsgF396002Handler is called with a fixed 0, and its callback sends each batch's dictionary and
 * finish flag, tagged with a counter that all batches share. A missing or disconnected device
 * yields one DeviceOffline reply. A null communicator or message, or a client that is not logged
 * in, yields none.
 */
namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    using Selnetix.Comm;
    using Selnetix.DataStructure;
    using Selnetix.YKT.Comm;
    using Selnetix.YKT.Devices;
    using Selnetix.YKT.Protocol;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// 获得存储区信息
    /// </summary>
    public class MsgHandler_F3960002 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x396002;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key3206);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x496002;

            string guid = (string)messageBag.MessageData[0];

            if (yktClientHandler.HasLogin == false)
            {
                return;
            }
            F396ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(guid);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler != null && serverHandler.IsConnect == true)
            {
                // Counts callbacks for this request only; the lambda updates this same local on
                // every batch.
                int orderID = 0;
                // 暂时传入0，保留
                serverHandler.MsgF396002Handler(0, (resultCode, resultDic, isFinished) => {
                    // Example with three batches: the callback sees orderID 1, then 2, then 3, and
                    // the third is reset to 0 because isFinished is true. A lone final batch
                    // likewise goes out as 0.
                    orderID++;
                    if (isFinished)
                    {
                        // 这是最后一批了
                        orderID = 0;
                    }
                    // For those three batches this sends 0x80000001 and 0x80000002 (negative as
                    // ints) for the first two and 0 for the last, all under the request's OrderID.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic, isFinished }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
