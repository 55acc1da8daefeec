/*
 * Passes a DeviceInfoIndex to the connected F390ServerHandler of the device named by item 0. The
 * handler's result code and result object are relayed to the client as YKT_0x04900020. If the
 * device is unknown or disconnected, a DeviceOffline reply is sent. A client that has not logged
 * in, or a null communicator or messageBag, ends the method with no reply.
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
    public class MsgHandler_F3900020 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return YKTMessageID.YKT_0x03900020;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2184);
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
                // This response ID is shared by the callback reply and the offline reply.
                int rndMsgID = YKTMessageID.YKT_0x04900020;
                string id = (string)messageBag.MessageData[0];
                // This is a direct cast, so any item type other than DeviceInfoIndex throws
                // InvalidCastException before the login check runs.
                Selnetix.F370_390.SDK.DeviceInfoIndex devInfoIndex = (Selnetix.F370_390.SDK.DeviceInfoIndex)messageBag.MessageData[1];
                if (yktClientHandler.HasLogin)
                {
                    // An id with no registered handler gives null here, which leads to the
                    // DeviceOffline reply.
                    F390ServerHandler mHander = DeviceServerManager.Single
                        .GetServerHander<F390ServerHandler>(id);
                    
                    if (null != mHander && null != mHander.Device)
                    {
                        // This is filled whenever the device is known, even if it is offline, so
                        // either reply's log names the device's name, type and ID.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), mHander.Device.Name, mHander.Device.ObjectType, mHander.Device.ID);
                    }
                    if (null != mHander && mHander.IsConnect)
                    {
                        // The lambda captures the request, so its reply reuses the request's
                        // OrderID and forwards the handler's result code unchanged.
                        mHander.Msg0x00000020Handler(devInfoIndex, 
                            (resultCode, result) =>
                            {
                                // The reply content holds exactly one element: the result object
                                // from the handler.
                                List<object> respondContent = new List<object>() { result };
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
