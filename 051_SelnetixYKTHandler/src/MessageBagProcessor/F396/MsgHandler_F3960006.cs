/*
 * Handles request 0x396006 from a logged-in client. It looks up the F396ServerHandler for the
 * device ID in the message, writes that device into the operator log, and asks the handler for the
 * records described by a GetLogDataRecord. The handler's callback can run more than once, and each
 * run forwards one batch of records to the client under the request's OrderID, tagged with a
 * running counter until a batch is marked finished. An unknown or disconnected device gets a
 * single DeviceOffline reply. A null communicator or message, or a client that is not logged in,
 * gets no reply at all.
 */
using Selnetix.F396.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    /// <summary>
    /// 请求刷卡、刷脸记录
    /// </summary>
    public class MsgHandler_F3960006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The request ID; the reply is sent as 0x496006, which is this value plus
                // 0x100000.
                return 0x396006;
            }
        }

        public override string Descript
        {
            get
            {
                // Fetched from LanguageManager on every read rather than cached.
                return LanguageManager.GetString(CommKey.Comm_Key3210);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x496006;
                // The explicit cast throws InvalidCastException here if the first item is not a
                // string, before the login check runs.
                var deviceID = (String)messageBag.MessageData[0];
                // The as cast yields null when the second item is not a GetLogDataRecord, and that
                // null is passed on to the server handler unchanged.
                GetLogDataRecord id = messageBag.MessageData[1] as GetLogDataRecord;
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);

                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Set whenever the device is known, even if it is offline, so a
                        // DeviceOffline reply still logs which device was meant.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }

                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The callback captures this variable, so the count carries over from one
                        // batch to the next.
                        int orderID = 0;
                        serverhandler.MsgF396006Handler(orderID, id, (resultCode, recordList, isFinished) =>
                        {
                            orderID++;
                            // Example: two partial batches followed by a final one are sent with
                            // Int32.MinValue|1 (0x80000001), then Int32.MinValue|2, then 0. The
                            // finishing batch resets the counter before the reply is built.
                            if (isFinished) orderID = 0;
                            //回复消息
                            yktClientHandler.SendRespondMessageBag(
                                communicator, responseMsgID, resultCode,
                                messageBag.Head.OrderID, operatorLog,
                                new List<Object> { recordList, isFinished }, (orderID > 0 ? Int32.MinValue | orderID : orderID));
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
