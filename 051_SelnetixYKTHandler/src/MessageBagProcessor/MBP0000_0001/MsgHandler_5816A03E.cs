/*
 * Sets the clock of one CU5816A controller on request and reports whether the device accepted it.
 * The request holds only the device IP, and no time value is read from it here. The handler finds
 * the server handler for that IP, records the device in the operator log, and sends the set-time
 * command to a connected device. Its callback returns OK with an empty data list, or otherwise the
 * device's code without data.
 */
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 设置时间
    /// </summary>
    public class MsgHandler_5816A03E : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x581603E;
            }
        }
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2044);
            }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x681603E;
                // MessageData[0] must be the device IP string; it is the only request field this
                // method reads.
                var devIp = (string)messageBag.MessageData[0];
                if (yktClientHandler.HasLogin)//判断是否已经登录
                {
                    //查找指定IP服务器设备是否存在
                    var CU5816AServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(devIp);
                    if (CU5816AServerHandler != null && CU5816AServerHandler.Device != null)
                    {
                        // Assignment replaces the log detail with this device's entry; it is
                        // skipped when no handler or device is found.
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
                        // The command is given only a result callback, so any time value used
                        // comes from inside the device handler.
                        CU5816AServerHandler.Msg0xCU5816040Handler(resultCode =>//设备连接事务操作发送数据给设备
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Success sends an empty data list, while failure sends no data
                                // argument.
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { });
                            }
                            else
                            {
                                // The device's failure code reaches the client unchanged.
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
