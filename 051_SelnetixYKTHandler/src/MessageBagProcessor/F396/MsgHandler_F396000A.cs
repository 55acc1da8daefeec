/*
 * Handles request 0x39600A from a logged-in client. It resolves the F396ServerHandler for the
 * device ID in the first message item and writes the device's name, type and ID into the operator
 * log. When the device is connected, it passes the command to the handler, whose callback result
 * code is returned with an empty payload under the request's OrderID. An unknown or disconnected
 * device gets DeviceOffline straight away. A client that is not logged in, or a null communicator
 * or message, gets no response.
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
    ///  开启语音查询
    /// </summary>
    public class MsgHandler_F396000A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x49600A equals this value plus 0x100000.
                return 0x39600A;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3205);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x49600A;
                // The explicit cast throws if the first item is not a string.
                var deviceID = (String)messageBag.MessageData[0];

                // A failed login check ends processing with no reply.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);
                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Logged for any known device, connected or not.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }
                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The reply waits for the server handler's callback and reuses the
                        // captured request context.
                        serverhandler.MsgF39600AHandler((resultCode) =>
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
