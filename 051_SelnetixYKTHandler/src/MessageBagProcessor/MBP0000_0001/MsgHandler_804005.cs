/*
 * Sets three alarm types on a BH804 device: fire-fighting, smog and bandit. MessageData must hold
 * the MJNetDevice at index 0, then the three alarm values at indexes 1 to 3. The device's
 * BH804ServerHandler is found by IP. If it is missing or offline, the client gets DeviceOffline.
 * Otherwise Msg0xBL804009Handler sends the values, and its callback replies OK with the returned
 * dictionary.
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
    /// 设置（BH804）报警类型
    /// </summary>
    public class MsgHandler_804005 : BaseMessageBagProcessor
    {
        #region 构造方法
        public MsgHandler_804005()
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
            // 8404997 is 0x804005 in decimal. The reply ID 0x904005 adds 0x100000.
            get { return 8404997; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1993); }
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
            int rndMsgID = 0x904005;

            Selnetix.DataStructure.MJNetDevice device = (messageBag.MessageData[0] as Selnetix.DataStructure.MJNetDevice);
            // These are direct casts, so indexes 1 to 3 must hold these exact types. Otherwise an
            // InvalidCastException is thrown, and it happens before the login check.
            Selnetix.FC8800.Struct.FireFightingAlarmType fireFightingAlarmType = (Selnetix.FC8800.Struct.FireFightingAlarmType)(messageBag.MessageData[1]);
            Selnetix.FC8800.Struct.SmogAlarmType smogAlarmType = (Selnetix.FC8800.Struct.SmogAlarmType)(messageBag.MessageData[2]);
            Selnetix.FC8800.Struct.BanditAlarmType banditAlarmType = (Selnetix.FC8800.Struct.BanditAlarmType)(messageBag.MessageData[3]);
            // The login check comes after all four reads, and a client that is not logged in gets
            // no reply.
            if (yktClientHandler.HasLogin == false) return;
            var serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.BH804ServerHandler>(device.IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler == null || !serverHandler.IsConnect)
            {
                // A missing handler and a disconnected one both produce DeviceOffline without
                // contacting the device.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }
            // The callback receives only resultDic, with no result code. So the handler cannot
            // pick a failure code here.
            serverHandler.Msg0xBL804009Handler(fireFightingAlarmType, smogAlarmType, banditAlarmType,  (resultDic) =>
            {
                // The reply code is always OK, and resultDic is passed on as the single payload
                // item for the client to inspect.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
            });
        }
        #endregion
    }
}
