/*
 * Forwards a remote control command to one CU5816A controller and passes the device's outcome back
 * to the client. The request carries the device IP and a control type string. The handler finds
 * the device server handler for that IP, records the target device in the operator log, and, if
 * the device is connected, passes it the control type. The device callback decides the reply: OK
 * with an empty data list on success, otherwise the device's own code with no data.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 远程控制设备关闭功能
    /// </summary>
    public class MsgHandler_5816A03B : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x581603B;
            }
        }
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2041);
            }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Reply message ID; every response path here pairs it with the request's OrderID
                // so the client can match the answer to its request.
                int rndMsgID = 0x681603B;
                // MessageData[0] is the target IP and MessageData[1] is the control type; the
                // direct casts throw if either is not a string.
                var devIp = (string)messageBag.MessageData[0];
                var controlType = (string)messageBag.MessageData[1];

                if (yktClientHandler.HasLogin)//判断是否已经登录
                {
                    //查找指定IP服务器设备是否存在
                    var CU5816AServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(devIp);
                    if (CU5816AServerHandler != null && CU5816AServerHandler.Device != null)
                    {
                        // Assignment, so the detail holds only this device's entry; when the
                        // device is unknown it is skipped and the log detail keeps its earlier
                        // value.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
CU5816AServerHandler.Device.Name,
CU5816AServerHandler.Device.ObjectType,
CU5816AServerHandler.Device.ID
);
                    }
                    // A missing or disconnected device is never contacted, and the client receives
                    // DeviceOffline.
                    if (CU5816AServerHandler != null && CU5816AServerHandler.IsConnect)//判断设备服务对象是否存在并且连接
                    {
                        // The reply is sent from inside the callback, so it goes out only after
                        // the device answers.
                        CU5816AServerHandler.Msg0xCU5816002Handler(controlType, resultCode =>//设备连接事务操作发送数据给设备
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Success sends an empty data list, while the failure branch
                                // passes no data argument at all.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { });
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
