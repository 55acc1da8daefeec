/*
 * Passes a client's door setting request through to the server handler of the target device and
 * answers the client with the outcome. The device object and door object come from entries zero
 * and one of the request data, and the device's IP picks the server handler. This handler's
 * callback yields only a result code, so a successful reply carries an empty data list. Device
 * name, type and ID go into the operator log whenever the handler and device are found.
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
    public class MsgHandler_80401A : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息编号：
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 8405018;
            }
        }

        /// <summary>
        /// 消息描述：
        /// </summary>
        public override string Descript
        {
            get
            {
                // Read from LanguageManager on every access rather than stored.
                return LanguageManager.GetString(CommKey.Comm_Key2011);
            }
        }

        /// <summary>
        /// 消息处理：
        /// 同设置门释放时间
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 9453594;

                //获取发送端通道
                MJNetDevice targetDeviceObj = messageBag.MessageData[0] as MJNetDevice;
                //门属性
                BHCommDoor doorProperty = messageBag.MessageData[1] as BHCommDoor;

                if (yktClientHandler.HasLogin)
                {
                    // Looked up by the target device's IP; null means no matching server handler
                    // was found.
                    BH804ServerHandler bh804Server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(targetDeviceObj.IP);
                    if (bh804Server != null && bh804Server.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), bh804Server.Device.Name, bh804Server.Device.ObjectType, bh804Server.Device.ID);
                    }

                    // If the server handler is missing or disconnected, the reply is
                    // DeviceOffline.
                    if (bh804Server != null && bh804Server.IsConnect)
                    {
                        // The client reply is sent from inside this callback, so nothing goes back
                        // until the server handler invokes it.
                        bh804Server.Msg0xBL804029Handler(doorProperty, (resultCode) =>
                        {
                            if(YKTResultCodeHelper.IsOK(resultCode))
                            {
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() );
                            }
                            else
                            {
                                // A failing result code reaches the client unchanged, with no data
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
