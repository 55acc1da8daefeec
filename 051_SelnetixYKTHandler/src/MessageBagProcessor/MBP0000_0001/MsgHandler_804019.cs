/*
 * Forwards a client's door request to the server handler of a networked device and relays the
 * device's answer back. The target device and the door object are taken from the first two entries
 * of the request's data, and the device's IP selects the server handler. The client reply is built
 * inside the handler's callback: on success it carries the door object the device returned,
 * otherwise it carries the device's own result code. Every reply reuses the same operator log
 * object, which is given device details when they are known.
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
    public class MsgHandler_804019 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 8405017;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2010);
            }
        }

        /// <summary>
        /// 消息处理：
        /// 获取门属性
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator or a message bag nothing is processed and no reply is sent.
            if (communicator != null && messageBag != null)
            {
                // Fixed ID stamped on every reply from this handler, separate from the request ID
                // in MsgID.
                int rndMsgID = 9453593;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                // A client that has not logged in gets no reply at all.
                if (yktClientHandler.HasLogin)
                {
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        // Set only when the handler and its device both exist; otherwise
                        // DetailContent is not touched here.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // Both a missing server handler and a broken connection are reported as
                    // DeviceOffline.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        bh804Server.Msg0xBL804028Handler(doorProperty, (resultCode, resultDoorObj) =>
                        {
                            if(YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>(){ resultDoorObj});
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
