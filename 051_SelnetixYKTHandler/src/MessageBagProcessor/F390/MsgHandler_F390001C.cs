/*
 * Passes a set of int indexes to the connected F390ServerHandler of the device named in item 0.
 * The handler's result code and result dictionary come back to the client as YKT_0x0490001C. If
 * the device is unknown or disconnected, the client gets a DeviceOffline reply. Nothing is sent
 * when the client has not logged in, or when communicator or messageBag is null.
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
    public class MsgHandler_F390001C : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0390001C;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2180);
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
                // This ID is used by every reply that this method sends.
                int rndMsgID = YKTMessageID.YKT_0x0490001C;
                string id = (string)messageBag.MessageData[0];
                // This is a direct cast, so a null item passes through as a null set, but any
                // other type throws InvalidCastException. Because a HashSet is used, repeated
                // indexes from the sender arrive only once.
                HashSet<int> indexSet = (HashSet<int>)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    // A null handler means the device id is not registered, and that case falls
                    // into the DeviceOffline branch.
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    if (null != mHander && null != mHander.Device)
                    {
                        // This is filled before the connection test, so offline replies also log
                        // the device's name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // The callback captures the request, and its reply carries the handler's
                        // result code unchanged together with the request's OrderID.
                        mHander.Msg0x0000001CHandler(indexSet,
                            (resultCode, resultDic) =>
                            {
                                // The reply content holds exactly one item: the dictionary
                                // returned by the handler.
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
