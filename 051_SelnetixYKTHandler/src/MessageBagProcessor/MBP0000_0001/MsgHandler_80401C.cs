/*
 * Hands a door control request from the client to the target device's server handler and reports
 * the result. Index zero of the request data is the device, whose IP selects the server handler,
 * and index one is the door object passed on unchanged. The callback supplies only a result code,
 * so the success reply has an empty data list while a failure reply passes the device's code
 * through. Replies are sent only after login and only when a communicator and message bag are
 * present.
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
    public class MsgHandler_80401C : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 8405020;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2013);
            }
        }

        /// <summary>
        /// 消息处理：
        /// 控制门释放
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Fixed reply ID for all three outcomes: OK, device failure and DeviceOffline.
                int rndMsgID = 9453596;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        // Device name, type and ID are written into the log only when both the
                        // handler and its device are known.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // DeviceOffline is returned both when no server handler is found and when
                    // it is not connected.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // The door object goes to the device as received; the reply waits for this
                        // callback to run.
                        bh804Server.Msg0xBL804031Handler(doorProperty, (resultCode) =>
                        {
                            if(YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
                            }
                            else
                            {
                                // Any non-OK code is forwarded as is.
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
