/*
 * Writes time-interval groups to a BH804 device. MessageData[0] names the device, and
 * MessageData[1] maps each TimeIntervalGroup to its list of TimeIntervalInfoV2 entries. The
 * device's BH804ServerHandler is found by IP. An absent or disconnected handler gets a
 * DeviceOffline reply. A connected one receives the dictionary through Msg0xBL804010Handler, and
 * its callback's resultDic is sent back with OK.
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
    /// 设置（BH804）时段组
    /// </summary>
    public class MsgHandler_804006 : BaseMessageBagProcessor
    {
        #region 构造方法
        public MsgHandler_804006()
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
            // 8404998 is 0x804006 in decimal. Replies use 0x904006, which is 0x100000 higher.
            get { return 8404998; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1994); }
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
            int rndMsgID = 0x904006;

            Selnetix.DataStructure.MJNetDevice device = (messageBag.MessageData[0] as Selnetix.DataStructure.MJNetDevice);
            // Read with as, so a value of another type becomes null, and that null is what gets
            // passed to the device handler.
            Dictionary<Selnetix.FC8800.Struct.TimeIntervalGroup, List<Selnetix.FC8800.Struct.TimeIntervalInfoV2>> timeIntervalGroupDic = (messageBag.MessageData[1] as Dictionary<Selnetix.FC8800.Struct.TimeIntervalGroup, List<Selnetix.FC8800.Struct.TimeIntervalInfoV2>>);
            // The login check follows both reads, and unauthenticated clients get no reply.
            if (yktClientHandler.HasLogin == false) return;
            var serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.BH804ServerHandler>(device.IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // Filled whenever the handler has a Device, even if it is offline, so
                // DeviceOffline replies are logged with the device's name, type and ID.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler == null || !serverHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }
            // The whole dictionary is handed over in one call. This handler does not check or
            // split the groups.
            serverHandler.Msg0xBL804010Handler(timeIntervalGroupDic, (resultDic) =>
            {
                // The reply code is always OK. Whatever resultDic holds is the client's only view
                // of how each group was applied.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
            });
        }
        #endregion
    }
}
