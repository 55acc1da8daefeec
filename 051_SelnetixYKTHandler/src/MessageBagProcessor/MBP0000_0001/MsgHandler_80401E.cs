/*
 * Sends a door setting request from the client to the target device's server handler and answers
 * with the device's result. The device object sits at index zero of the request data and its IP
 * picks the server handler; the door object at index one is passed along as received. Because the
 * callback only reports a result code, success is answered with an empty data list. The operator
 * log gains device details when the handler and its device are found and accompanies every reply.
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
    public class MsgHandler_80401E : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                // Request ID this processor handles; its replies carry rndMsgID instead.
                return 8405022;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2015);
            }
        }

        /// <summary>
        /// 消息处理：
        /// 设置门为内开门
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag ends processing with no reply.
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 9453598;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                if (yktClientHandler.HasLogin)
                {
                    // A null result means no server handler matches the target device's IP.
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // DeviceOffline covers both a missing server handler and a connection that
                    // is down.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // The reply is built in this callback, so it is sent only when the server
                        // handler calls back.
                        bh804Server.Msg0xBL804033Handler(doorProperty, (resultCode) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            }
                            else
                            {
                                // Failing codes pass through to the client as the device reported
                                // them.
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
