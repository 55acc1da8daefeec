/*
 * Reads a BH804 device's full settings and relays them to the client. The device's IP, taken from
 * the MJNetDevice in MessageData[0], is used to look up a BH804ServerHandler in
 * DeviceServerManager.Single. If no handler is found or it is not connected, the client gets
 * DeviceOffline. Otherwise the request goes through Msg0xBL804007Handler, and its callback sends
 * either the ten returned values or the device's own result code.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 读取（BH804）全部功能参数
    /// </summary>
    public class MsgHandler_804001 : BaseMessageBagProcessor
    {
        #region 构造方法
        public MsgHandler_804001()
            : base()
        {

        }
        #endregion

        #region 重载属性
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            // 8404993 is 0x804001 in decimal. Replies use 0x904001, which is 0x100000 higher.
            get { return 8404993; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1988); }
        }
        #endregion

        #region 重载方法
        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="communicator">客户端通讯器</param>
        /// <param name="messageBag">通讯消息</param>
        /// <param name="operatorLog">日志记录项</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,  YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
            {
                return;
            }
            int rndMsgID = 0x904001;
            
            // MessageData[0] must be an MJNetDevice. It is read before the login check, and only
            // its IP is used.
            Selnetix.DataStructure.MJNetDevice device = (messageBag.MessageData[0] as Selnetix.DataStructure.MJNetDevice);
            if (yktClientHandler.HasLogin == false) return;
            var serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.BH804ServerHandler>(device.IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log detail is filled whenever a handler with a Device exists, connected or
                // not. So the operator log for a DeviceOffline reply still names the device, its
                // type and its ID.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            // A missing handler and a disconnected one both produce DeviceOffline, and the device
            // is not queried.
            if (serverHandler == null || !serverHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }
            serverHandler.Msg0xBL804007Handler((resultCode, allFunctionInfo, isCardExpire, isMonitor, blacklistAlarm, isSurvey, is485, fireState, smogState, timeIntervalDic, holidayInfoList) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // The ten values go out in this fixed order, allFunctionInfo first and
                    // holidayInfoList last, so the client reads them by position.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>() {allFunctionInfo, isCardExpire, isMonitor, blacklistAlarm, isSurvey, is485, fireState, smogState, timeIntervalDic, holidayInfoList });
                }
                else
                {
                    // On failure the device's result code is passed through unchanged, with no
                    // data list.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }
            });
        }
        #endregion
    }
}
