/*
 * Handles request 0x396009 from a logged-in client. It finds the F396ServerHandler registered for
 * the device ID carried in the first message item, logs which device is targeted, and asks the
 * handler to run the command. The handler's callback returns only a result code, which is relayed
 * to the client with an empty payload and the original OrderID. A missing or disconnected device
 * yields an immediate DeviceOffline reply. No reply is sent for a client that is not logged in or
 * for null inputs.
 */
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F396
{
    /// <summary>
    /// 关闭摄像头
    /// </summary>
    public class MsgHandler_F3960009 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x496009 is derived by adding 0x100000 to this value.
                return 0x396009;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3213);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x496009;
                // The explicit cast throws InvalidCastException if the first item holds any type
                // other than string.
                var deviceID = (String)messageBag.MessageData[0];

                // When this check fails, the method simply returns without responding.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);

                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Runs even for an offline device, so the DeviceOffline reply is logged
                        // against the right device.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }

                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The client's reply is sent from inside this callback, not when this call
                        // returns.
                        serverhandler.MsgF396009Handler((resultCode) =>
                        {
                            //回复消息
                            yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<Object>());
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
