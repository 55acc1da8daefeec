/*
 * Asks an F396 device to download records matching the conditions sent by a logged-in client, and
 * reports progress back in batches. The device handler comes from DeviceServerManager by the GUID
 * in MessageData[0]; when it is known, the device is written to the operator log. When the device
 * is connected, MsgF396003Handler receives the condition list and calls back per batch with a
 * result code and a finish flag. Each callback sends a reply holding only that flag, numbered by a
 * counter the callback captures.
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
    /// 处理下载固定格式记录，返回的结果可能有多个，每次获取一批，不想让一次性获取的过长
    /// 每次发送的内容，3960003消息已经获取到的数量与每批数量都是固定的 
    /// </summary>
    public class MsgHandler_F3960003 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x396003;
            }
        }

        public override string Descript
        {
            get
            {
                return Selnetix.Language.LanguageManager.GetString(Language.CommKey.Comm_Key3207);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x496003;

            string deviceGUID = (string)messageBag.MessageData[0];
            // 这是设备记录的条件
            List<PersonnelRecordF396> recordList = messageBag.MessageData[1] as List<PersonnelRecordF396>;
            // The condition list is read before the login check and is null if MessageData[1] had
            // another type. An unauthenticated client gets no reply.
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
                // Counter shared by all batches of this request: 1, 2 and so on while more follow,
                // and 0 on the last one.
                int orderID = 0;
                serverHandler.MsgF396003Handler(recordList, (resultCode, isFinished) => {
                    orderID++;
                    if (isFinished)
                    {
                        // 这是最后一批了
                        orderID = 0;
                    }
                    // No records travel in this reply, only isFinished. A non-final batch number
                    // goes out with its top bit set; batch 3, for example, is sent as 0x80000003.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { isFinished }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
                });
            }
            else
            {
                // Covers both an unknown GUID and a disconnected device.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
