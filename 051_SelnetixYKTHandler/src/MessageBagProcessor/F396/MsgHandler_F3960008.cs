/*
 * Handles request 0x396008 from a logged-in client. It resolves the F396ServerHandler for the
 * device ID in the first message item, records the device in the operator log, and forwards the
 * command to that handler. The result code the handler reports through its callback is sent back
 * with an empty payload, tagged with the request's OrderID. When the device is unknown or
 * disconnected, DeviceOffline is returned at once. When the client is not logged in, or the
 * communicator or message is null, nothing is sent.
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
    /// 采集人脸模板
    /// </summary>
    public class MsgHandler_F3960008 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // Paired with the reply ID 0x496008, which is this value plus 0x100000.
                return 0x396008;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3212);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x496008;
                // The explicit cast throws if the first item is not a string; a null item passes
                // through to the lookup.
                var deviceID = (String)messageBag.MessageData[0];
                
                // A client that is not logged in gets no reply of any kind.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);

                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Filled in whenever the device exists, whether or not it is connected.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }

                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The response is deferred to this callback, so it goes out whenever the
                        // server handler reports a result.
                        serverhandler.MsgF396008Handler(( resultCode) =>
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
