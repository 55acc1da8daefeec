/*
 * Forwards a door control request from a logged-in client to the target device's server handler
 * and answers with the outcome. The device object at index zero of the request data provides the
 * IP used to find the server handler, and the door object at index one is passed on. The callback
 * reports only a result code, so success is answered with an empty data list and failure with the
 * device's code. Device details go into the operator log when available, and that log accompanies
 * every reply.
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
    public class MsgHandler_804020 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 8405024;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                // Looked up through LanguageManager on each read instead of being cached.
                return LanguageManager.GetString(CommKey.Comm_Key2017);
            }
        }

        /// <summary>
        /// 消息处理：
        /// 控制门常闭
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 9453600;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                // If the client has not logged in, the request gets no reply.
                if (yktClientHandler.HasLogin)
                {
                    // Null here means no server handler matched the device's IP.
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // A missing server handler and a dropped connection both get the same
                    // DeviceOffline reply.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // The client reply is sent from this callback, so it goes out only when
                        // the server handler invokes it.
                        bh804Server.Msg0xBL804035Handler(doorProperty, (resultCode) =>
                        {
                            if(YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() );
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
