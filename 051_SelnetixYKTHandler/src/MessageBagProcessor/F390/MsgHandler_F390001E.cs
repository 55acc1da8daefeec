/*
 * Sends a request that takes no extra parameters to the connected F390ServerHandler of the device
 * given by the id in item 0. The handler's result code and result dictionary are returned to the
 * client as YKT_0x0490001E. A missing or disconnected handler gets a DeviceOffline reply. A client
 * that has not logged in, or a null communicator or messageBag, gets nothing.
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
    public class MsgHandler_F390001E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x0390001E;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2182);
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
                // This one response ID is used for both the success reply and the offline reply.
                int rndMsgID = YKTMessageID.YKT_0x0490001E;
                // Only item 0 is read; any further items in MessageData are ignored.
                string id = (string)messageBag.MessageData[0];
                if (yktClientHandler.HasLogin)
                {
                    // An unknown id yields a null handler, which falls into the DeviceOffline
                    // branch.
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    if (null != mHander && null != mHander.Device)
                    {
                        // This runs before the IsConnect test, so offline replies still log the
                        // device's name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // Only a callback is passed. It wraps the result dictionary as the one
                        // reply item and reuses the request's OrderID.
                        mHander.Msg0x0000001EHandler((resultCode, resultDic) =>
                            {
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
