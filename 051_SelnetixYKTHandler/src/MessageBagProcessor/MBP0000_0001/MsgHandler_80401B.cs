/*
 * Routes a door request from a logged-in client to the server handler that owns the target device
 * and returns the device's answer. Request data must hold the device object at index zero and the
 * door object at index one; the device's IP is the key for finding its server handler. When the
 * device reports success, the reply carries the door object handed back through the callback; on
 * failure it carries the device's result code. The shared operator log is sent with every reply.
 */
using System.Collections.Generic;

using Selnetix;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.DataStructure;
using Selnetix.YKT.Devices;
using Selnetix.FC8800.Struct;

using Selnetix.YKT.DBManager;
using Selnetix.DataBase;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_80401B : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                // Request ID this processor answers; replies go out under rndMsgID.
                return 8405019;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2012);
            }
        }

        /// <summary>
        /// 消息处理：
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 9453595;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                // Requests arriving before login are dropped without any reply.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // A missing server handler and a lost connection both produce
                    // DeviceOffline.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // Every reply for a connected handler is sent from this callback, so its
                        // timing follows whenever the server handler calls back.
                        bh804Server.Msg0xBL804030Handler(doorProperty, (resultCode, resultDoorObj) =>
                        {
                            if(YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // On success the returned door object becomes the only element of
                                // the reply data.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDoorObj});
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                            }
                        });
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
