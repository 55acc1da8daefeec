/*
 * Handles request 0x5006 by asking a U20C window, through one 005 call with the password, for an
 * info value and passing it back to the client. The device and password come from MessageData. For
 * a logged-in client with a connected device, IsBusy is set before the call. The callback clears
 * it and replies as 0x6006 with the result code and that info as the only payload item.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.U20C.Struct;
using Selnetix.DataStructure;
using Selnetix.Communication;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// F390读取消费记录
    /// </summary> 
    public class MsgHandler_5006 : BaseMessageBagProcessor
    { 
        /// <summary>
        /// ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // Replies are sent as 0x6006, this ID plus 0x1000.
                return 0x5006;
            }
        }
        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2704);
            }
        }
        /// <summary>
        /// 消息处理过程
        /// </summary>
        /// <param name="yktClientHandler">yktClientHandler</param>
        /// <param name="communicator">通讯连接</param>
        /// <param name="messageBag">消息包</param>
        /// <param name="operatorLog">操作记录</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler,
            YKTCommunication communicator,
            YKTMessageBag messageBag,
            OperatorLog operatorLog)
        {
            // A null connection or message ends handling with no reply. Items 0 and 1 must be
            // boxed as U20C and ulong, or the casts throw.
            if (communicator == null || messageBag == null) return;
            //发送消息编号
            int rndMsgID = 0x6006;
            //消费窗
            Selnetix.DataStructure.U20C u20c = (Selnetix.DataStructure.U20C)messageBag.MessageData[0];
            //密码
            ulong pwd = (ulong)messageBag.MessageData[1];
            //判断登录
            if (!yktClientHandler.HasLogin) return;
            //获取工作状态控制器
            SP_U20CServerHandler deviceHandler = DeviceServerManager.Single.GetServerHander<SP_U20CServerHandler>(u20c);
            // The log detail gets the device name, type and ID only when the device is known.
            // Otherwise it keeps its previous text.
            if (deviceHandler != null && deviceHandler.Device != null)
            {
                operatorLog.DetailContent =
                    String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceHandler.Device.Name,
                                  deviceHandler.Device.ObjectType, deviceHandler.Device.ID);
            }
            // An unknown or disconnected device is answered right away with DeviceOffline and
            // an empty payload, and the device is never contacted.
            if (deviceHandler == null || !deviceHandler.IsConnect)
            {
                // The busy flag of a known but disconnected device is cleared here.
                if (deviceHandler != null) deviceHandler.IsBusy = false;
                //回复消息
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                                                       messageBag.Head.OrderID, operatorLog, new List<object>());
                return;
            }
            // The ulong password becomes an 8-byte buffer in machine byte order for the 005 call.
            byte[] pwdBuff = BitConverter.GetBytes(pwd);
            //置为true
            deviceHandler.IsBusy = true;
            //防止交易过程中断开连接，造成设备堵塞
            deviceHandler.Msg0x000U20C005Handler(pwdBuff,
                (resultCode, info) =>
                {
                    // Even a failing result is replied, with whatever info the callback gave as
                    // the only item. Because the offline reply has no items, replies for this ID
                    // carry either zero or one item.
                    deviceHandler.IsBusy = false;
                    //回复消息
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                                                           operatorLog, new List<object>() {info});
                });
        }
    }
}
