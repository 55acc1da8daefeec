/*
 * Handles request 0x39600E from a logged-in client. It looks up the F396ServerHandler for the
 * device ID in the first message item, records the device in the operator log, and forwards the
 * command when the device is connected. The handler's callback result code is returned to the
 * client with an empty payload under the original OrderID. A missing or disconnected device gets
 * an immediate DeviceOffline reply, while a client that is not logged in, or a null communicator
 * or message, gets nothing.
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
    /// F396开启语音更新
    /// </summary>
    public class MsgHandler_F396000E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x49600E is this value plus 0x100000.
                return 0x39600E;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key134);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x49600E;
                // A first item of any type other than string throws at this cast.
                var deviceID = (String)messageBag.MessageData[0];

                // When the client is not logged in, no reply is sent.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);
                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Runs for any known device, connected or offline.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }
                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The client's reply is built and sent only when the server handler calls
                        // back.
                        serverhandler.MsgF39600EHandler((resultCode) =>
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
