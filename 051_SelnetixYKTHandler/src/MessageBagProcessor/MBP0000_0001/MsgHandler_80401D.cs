/*
 * Carries a door request from a logged-in client to the server handler of the addressed device and
 * sends back what the device answered. The request data supplies the device at index zero, used
 * for an IP lookup of the server handler, and the door object at index one. On a successful result
 * code the reply holds the door object returned through the callback, otherwise the reply carries
 * that failing code with no data. Each reply, including DeviceOffline, reuses one operator log
 * object.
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
    public class MsgHandler_80401D : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 8405021;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                // Description text is fetched from LanguageManager each time the property is read.
                return LanguageManager.GetString(CommKey.Comm_Key2014);
            }
        }

        /// <summary>
        /// 消息处理：
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Same reply ID whether the answer is OK, a device error or DeviceOffline.
                int rndMsgID = 9453597;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                // Without login the request is silently ignored.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // If there is no server handler or the link is down, the client is told
                    // DeviceOffline.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // The reply is sent from this callback once the server handler invokes it.
                        bh804Server.Msg0xBL804032Handler(doorProperty, (resultCode, resultDoorObj) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Success wraps the returned door object as the sole reply data
                                // element.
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
