/*
 * Relays a door query from a logged-in client to the server handler of the target device and
 * returns the door object the device sends back. The request data provides the device at index
 * zero, whose IP selects the server handler, and the door object at index one. The reply is
 * produced in the handler's callback, with the returned door object on success or the device's
 * result code on failure. Every reply, including DeviceOffline, uses one fixed reply ID, and the
 * operator log gets device details whenever the handler and device exist.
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
    public class MsgHandler_80401F : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 8405023;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2016);
            }
        }

        /// <summary>
        /// 消息处理：
        /// 获取门属性
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Reply ID shared by every outcome of this handler, kept apart from MsgID.
                int rndMsgID = 9453599;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                // Clients that have not logged in receive no reply.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // A missing server handler and a lost connection are both reported as
                    // DeviceOffline.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // No reply is sent for a connected handler until this callback runs.
                        bh804Server.Msg0xBL804034Handler(doorProperty, (resultCode, resultDoorObj) =>
                        {
                            if(YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // The returned door object is the single entry of the success
                                // reply's data.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(){ resultDoorObj});
                            }
                            else
                            {
                                // A failing code goes back to the client as is, without a data
                                // list.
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
