/*
 * Fetches the running information of a BH804 device for a logged-in client. It first replies
 * ParamsError if MessageData is empty. Otherwise it treats MessageData[0] as an MJNetDevice and
 * finds its BH804ServerHandler by IP through DeviceServerManager.Single. An absent or disconnected
 * handler gives a DeviceOffline reply. A connected one is queried with Msg0xBL804006Handler, and
 * the callback returns runInfo on success or the device's result code on failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
    /// 读取（BH804）运行信息
    /// </summary>
    public class MsgHandler_804002 : BaseMessageBagProcessor
    {
        #region 构造方法
        public MsgHandler_804002()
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
            // 8404994 is 0x804002 in decimal. The reply ID 0x904002 is 0x100000 above it.
            get { return 8404994; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1990); }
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
            int rndMsgID = 0x904002;
            // This check runs before the login check, so even a client that has not logged in gets
            // a ParamsError reply for an empty MessageData.
            if (messageBag.MessageData.Count <= 0)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog);
                return;
            }
            
            // The as cast gives null if the first item is not an MJNetDevice. Only device.IP is
            // used after this.
            Selnetix.DataStructure.MJNetDevice device = (messageBag.MessageData[0] as Selnetix.DataStructure.MJNetDevice);
            // From here on, a client that is not logged in gets no reply.
            if (yktClientHandler.HasLogin == false) return;
            var serverHandler = Devices.DeviceServerManager.Single.GetServerHander<Selnetix.YKT.Devices.BH804ServerHandler>(device.IP);
            if (serverHandler != null && serverHandler.Device != null)
            {
                // The log detail is set before the connectivity check, so DeviceOffline replies
                // are logged with the device's name, type and ID when the handler has a Device.
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
            }
            if (serverHandler == null || !serverHandler.IsConnect)
            {
                // A handler that was never registered and a disconnected one give the same
                // DeviceOffline code.
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }
            serverHandler.Msg0xBL804006Handler((resultCode, runInfo) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // On success the payload has exactly one item, runInfo, as received from the
                    // device handler.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { runInfo });
                }
                else
                {
                    // On a non-OK result the device's own code is forwarded with no payload.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }
            });
        }
        #endregion
    }
}
