/*
 * Forwards a dictionary of TimeIntervalF390UserRecord, keyed by int, to the connected
 * F390ServerHandler of the device named in item 0. Whatever result code and dictionary the handler
 * gives back are sent to the client as YKT_0x0490001D. When the handler is missing or not
 * connected, a DeviceOffline reply goes out instead. When the client has not logged in, no reply
 * is sent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F390001D : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0390001D;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2181);
            }
        }

        /// <summary>
        /// 处理MessageBag
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (null != communicator && null != messageBag)
            {
                // The callback reply and the offline reply share this response ID.
                int rndMsgID = YKTMessageID.YKT_0x0490001D;
                string id = (string)messageBag.MessageData[0];
                // If item 1 has another type, "as" yields null instead of throwing, and
                // Msg0x0000001DHandler receives that null.
                Dictionary<int, TimeIntervalF390UserRecord> dic = messageBag.MessageData[1] as Dictionary<int, TimeIntervalF390UserRecord>;
                if (yktClientHandler.HasLogin)
                {
                    // The handler is fetched by the string id in item 0, and null is covered by
                    // the two checks below.
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    if (null != mHander && null != mHander.Device)
                    {
                        // This is set whenever the device is found, even if it is offline, so the
                        // log passed with either reply names the device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // The reply reuses the request's OrderID and forwards the handler's result
                        // code without change.
                        mHander.Msg0x0000001DHandler(dic,
                            (resultCode, resultDic) =>
                            {
                                // The reply content has a single element: the dictionary returned
                                // by the handler.
                                List<object> respondContent = new List<object>() { resultDic };
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, respondContent);
                            });
                    }
                    else
                    {
                        // 设备未连接
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
