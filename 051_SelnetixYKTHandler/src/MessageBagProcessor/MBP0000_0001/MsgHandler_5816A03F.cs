/*
 * Restarts a set of CU5816A controllers and reports a result code for each IP. The request's
 * HashSet of IPs is turned into a list and walked with AsynForeachList. For each IP the handler is
 * looked up and the device is logged; a connected device is sent the restart command, and a
 * missing or disconnected one is recorded as DeviceOffline. Each branch stores one code in
 * resultDic and calls nextAction, and the completion callback sends the whole dictionary in one OK
 * reply.
 */
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 重启控制器
    /// </summary>
    public class MsgHandler_5816A03F : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x581603F;
            }
        }
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2045);
            }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x681603F;
                // The set holds each IP once, so the loop visits each device a single time.
                var devIpSet = messageBag.MessageData[0] as HashSet<string>;
                if (yktClientHandler.HasLogin)//判断是否已经登录
                {
                    // Outcome for each IP and the only payload of the final reply.
                    var resultDic = new Dictionary<string, YKTResultCode>();
                    Selnetix.Comm.CommFunction.AsynForeachList(devIpSet.ToList(), (devIp, nextAction) =>
                    {
                        //查找指定IP服务器设备是否存在
                        var CU5816AServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(devIp);
                        if (CU5816AServerHandler != null && CU5816AServerHandler.Device != null)
                        {
                            // Assignment rather than +=, so after the loop the detail holds the
                            // entry of the last device that was found.
                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
    CU5816AServerHandler.Device.Name,
    CU5816AServerHandler.Device.ObjectType,
    CU5816AServerHandler.Device.ID
    );
                        }
                        if (CU5816AServerHandler != null && CU5816AServerHandler.IsConnect)//判断设备服务对象是否存在并且连接
                        {
                            // The device's code is stored as it is, whether it reports success or
                            // failure.
                            CU5816AServerHandler.Msg0xCU5816041Handler(resultCode =>//设备连接事务操作发送数据给设备
                            {
                                if (!resultDic.ContainsKey(devIp))
                                {
                                    resultDic.Add(devIp, resultCode);
                                }
                                // The next IP is taken only after this device's answer has been
                                // recorded.
                                nextAction();
                            });
                        }
                        else
                        {

                            // An offline or unknown device is recorded as DeviceOffline, and the loop
                            // moves on to the next IP instead of stopping.
                            if (!resultDic.ContainsKey(devIp))
                            {
                                resultDic.Add(devIp, YKTResultCode.DeviceOffline);
                            }
                            nextAction();
                        }
                    },
                    () =>
                    {
                        // The overall code is OK; for example, with two IPs where the second is
                        // not connected, the client gets OK with {first: device code, second:
                        // DeviceOffline}.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
                    });
                }
            }
        }
    }
}
