/*
 * Fetches the remote door-opening records from one CU5816A controller and passes them to the
 * client. The device is found by IP and written into the operator log detail, and if it is
 * connected it is asked for its records. Unlike the neighbouring single-device handlers, the reply
 * carries the device's result code together with the returned list on every outcome, and success
 * is not checked first.
 */
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取远程开门记录
    /// </summary>
    public class MsgHandler_5816A040 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x5816040;
            }
        }
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2046);
            }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x6816040;
                // MessageData[0] must be the device IP string, or the cast throws.
                var devIp = (string)messageBag.MessageData[0];
                if (yktClientHandler.HasLogin)//判断是否已经登录
                {
                    //查找指定IP服务器设备是否存在
                    var CU5816AServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(devIp);
                    if (CU5816AServerHandler != null && CU5816AServerHandler.Device != null)
                    {
                        // Assignment replaces the log detail with this device's entry; it is
                        // skipped when the IP has no handler or device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
CU5816AServerHandler.Device.Name,
CU5816AServerHandler.Device.ObjectType,
CU5816AServerHandler.Device.ID
);
                    }
                    if (CU5816AServerHandler != null && CU5816AServerHandler.IsConnect)//判断设备服务对象是否存在并且连接
                    {
                        // The reply is sent only from this callback, once the device has returned
                        // its code and record list.
                        CU5816AServerHandler.Msg0xCU5816042Handler((resultCode,resultHandleList) =>//设备连接事务操作发送数据给设备
                        {
                            // The record list is wrapped whatever resultCode is, so on failure the
                            // client still gets whatever list the device handler supplied.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultHandleList });
                        });
                    }
                    else
                    {
                        // An offline or unknown device gets DeviceOffline with an empty list rather
                        // than null.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, new List<object>());
                    }
                }
            }
        }
    }
}
