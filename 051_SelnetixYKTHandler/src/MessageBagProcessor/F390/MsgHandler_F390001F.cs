/*
 * Forwards a list of TimeIntervalF390AssembleRecord to the connected F390ServerHandler of the
 * device whose id is in item 0. The handler reports only a result code, which goes back to the
 * client as YKT_0x0490001F with empty content. A missing or disconnected device gets DeviceOffline
 * instead. A client that has not logged in gets no reply.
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

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    public class MsgHandler_F390001F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0390001F;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2183);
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
                // Both the callback reply and the offline reply are sent with this response ID.
                int rndMsgID = YKTMessageID.YKT_0x0490001F;
                string id = (string)messageBag.MessageData[0];
                // "as" turns an item of any other type into null rather than throwing, and that
                // null is passed on to Msg0x0000001FHandler.
                List<Selnetix.F370_390.SDK.TimeIntervalF390AssembleRecord> ret = messageBag.MessageData[1] as List<Selnetix.F370_390.SDK.TimeIntervalF390AssembleRecord>;
                if (yktClientHandler.HasLogin)
                {
                    // The handler is found by the string id in item 0, and the null checks below
                    // cover an unknown id.
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    if (null != mHander && null != mHander.Device)
                    {
                        // This is filled before the connection check, so the offline reply also
                        // logs which device was meant.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // The callback receives only a result code, so the success and failure of
                        // the request can be told apart only by that code.
                        mHander.Msg0x0000001FHandler(ret, 
                            resultCode =>
                            {
                                // The content list is empty, but it is still passed, unlike in the
                                // offline branch, which omits it.
                                List<object> respondContent = new List<object>() { };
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
