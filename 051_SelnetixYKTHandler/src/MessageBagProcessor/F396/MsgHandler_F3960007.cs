/*
 * Handles request 0x396007 from a logged-in client. It resolves the F396ServerHandler for the
 * device ID in the first message item and writes that device's name, type and ID into the operator
 * log. When the device is connected, it asks the handler to run the command. The handler's
 * callback sends the result code back with an empty payload under the request's OrderID. An
 * unknown or disconnected device gets an immediate DeviceOffline reply, and a client that is not
 * logged in, or null inputs, get none.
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
    /// 点名开门
    /// </summary>
    public class MsgHandler_F3960007 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                // The reply ID 0x496007 is this value plus 0x100000.
                return 0x396007;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key3211);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)        //通讯包检验
            {
                var responseMsgID = 0x496007;
                // A first item that is not a string throws InvalidCastException at this cast.
                var deviceID = (String)messageBag.MessageData[0];
                

                // When the client is not logged in, the method falls through and sends no reply.
                if (yktClientHandler.HasLogin)//检查用户是否登录
                {
                    ///获取对应设备服务类
                    var serverhandler = DeviceServerManager.Single.GetServerHander<F396ServerHandler>(deviceID);

                    if (serverhandler != null && serverhandler.Device != null)
                    {
                        // Set even when the device is offline, so the log still names the target
                        // device.
                        operatorLog.DetailContent = String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverhandler.Device.Name, serverhandler.Device.ObjectType, serverhandler.Device.ID);
                    }

                    if (serverhandler != null && serverhandler.IsConnect)
                    {
                        // The reply is sent only when the server handler calls back, and it uses
                        // the captured communicator, messageBag and operatorLog.
                        serverhandler.MsgF396007Handler((resultCode) =>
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
