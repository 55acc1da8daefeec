/*
 * Handles request 0x39600C from a logged-in client, which carries a device ID and a
 * DevParamsInfoRecordF396. It resolves the F396ServerHandler for that device, writes the device
 * into the operator log, and, if the device is connected, passes the record to the handler
 * unchanged. The result code from the handler's callback is relayed to the client with an empty
 * payload and the request's OrderID. An unknown or disconnected device gets an immediate
 * DeviceOffline reply. A client that is not logged in, or null inputs, get none.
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
    /// 设置设备参数
    /// </summary>
    public class MsgHandler_F396000C : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x49600C is this value plus 0x100000.
                return 0x39600C;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3216);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x49600C;
                // The explicit cast throws if the first item is not a string.
                var deviceID = (String)messageBag.MessageData[0];
                // The as cast gives null for any other type, and that null would be handed to the
                // server handler as is.
                var devParamsInfoRecordF396 = messageBag.MessageData[1] as Selnetix.F396.Struct.DevParamsInfoRecordF396;  
                // A client that is not logged in receives no reply.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);
                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Filled in whether or not the device is connected.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }
                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The response is sent from this callback once the handler reports a
                        // result.
                        serverhandler.MsgF39600CHandler(devParamsInfoRecordF396, (resultCode) =>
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
