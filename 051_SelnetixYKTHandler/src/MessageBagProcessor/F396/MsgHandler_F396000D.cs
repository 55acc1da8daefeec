/*
 * Handles request 0x39600D from a logged-in client. It resolves the F396ServerHandler for the
 * device ID in the first message item, logs the target device, and asks the handler to run the
 * command. Unlike most handlers in this group, the callback returns a DevParamsInfoRecordF396
 * along with the result code, and the reply carries that record as its only payload item under the
 * request's OrderID. An unknown or disconnected device gets DeviceOffline at once. A client that
 * is not logged in, or null inputs, get no reply.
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
    /// 开启摄像头
    /// </summary>
    public class MsgHandler_F396000D : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x49600D is this value plus 0x100000.
                return 0x39600D;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3217);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x49600D;
                // The explicit cast throws if the first item is not a string.
                var deviceID = (String)messageBag.MessageData[0];

                // Failing this check ends the method with no reply.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);

                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Set for any known device, so an offline reply still records the target.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }

                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // Whatever record the handler supplies, including null, becomes the single
                        // payload item of the reply.
                        serverhandler.MsgF39600DHandler((resultCode, devParamsInfoRecordF396) =>
                        {
                            //回复消息
                            yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<Object>() { devParamsInfoRecordF396 });
                        });
                    }
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, responseMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
