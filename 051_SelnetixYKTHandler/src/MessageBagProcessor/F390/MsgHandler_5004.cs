/*
 * Handles request 0x5004 by sending one 002 request with the password to a U20C window and
 * relaying the result. The device and password come from MessageData. For a logged-in client with
 * a connected device, IsBusy is set and the 002 call runs. The callback then clears the flag and
 * replies as 0x6004 with the callback's result code and returned value.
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
    /// F390读取月结束日
    /// </summary> 
    public class MsgHandler_5004 : BaseMessageBagProcessor
    { 
        /// <summary>
        /// ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x5004;
            }
        }
        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2666);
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
            // A null connection or message gets no reply. Items 0 and 1 must be boxed as U20C and
            // ulong, or the casts throw.
            if (communicator == null || messageBag == null) return;

            //发送消息编号
            int rndMsgID = 0x6004;
            //消费窗
            Selnetix.DataStructure.U20C u20c = (Selnetix.DataStructure.U20C)messageBag.MessageData[0];
            //密码
            ulong pwd = (ulong)messageBag.MessageData[1];
            //判断登录
            if (!yktClientHandler.HasLogin) return;
            //获取工作状态控制器
            SP_U20CServerHandler deviceHandler = DeviceServerManager.Single.GetServerHander<SP_U20CServerHandler>(u20c);
            // The device name, type and ID replace any earlier log detail, but only when the
            // device is known.
            if (deviceHandler != null && deviceHandler.Device != null)
            {
                operatorLog.DetailContent =
                    String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceHandler.Device.Name,
                                  deviceHandler.Device.ObjectType, deviceHandler.Device.ID);
            }
            // An unknown or disconnected device gets DeviceOffline with a one-element payload
            // of 0, the same shape as a successful reply.
            if (deviceHandler == null || !deviceHandler.IsConnect)
            {
                // A known but disconnected device has its flag cleared before the offline reply.
                if (deviceHandler != null) deviceHandler.IsBusy = false;
                //回复消息
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                                                       messageBag.Head.OrderID, operatorLog, new List<object>() { 0 });
                return;
            }
            // The ulong password becomes 8 bytes in machine byte order, so 0x0102 gives 02 01 00
            // 00 00 00 00 00 on a little-endian machine.
            byte[] pwdBuff = BitConverter.GetBytes(pwd);
            //置为true
            deviceHandler.IsBusy = true;
            //防止交易过程中断开连接，造成设备堵塞
            deviceHandler.Msg0x000U20C002Handler(pwdBuff,
                (resultCode, card) =>
                {
                    // The flag is cleared only here, so it stays set until the handler calls back.
                    // The reply is sent whatever the result code.
                    deviceHandler.IsBusy = false;
                    //回复消息
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID,
                                                           operatorLog, new List<object>() {card});
                });
        }
    }
}
