/*
 * Handles request 0x5002 for a U20C window by unpacking the device, the password and a card
 * number. For a logged-in client whose device is connected, it runs three device calls in a chain,
 * each started from the previous one's callback: the password call, then 006, then 007 with the
 * card number. The first step that is not OK ends the chain, and its code is replied as 0x6002
 * with the request's order ID and the card number as the only payload item. IsBusy is set before
 * the chain and cleared before every reply inside it.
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
    /// SP_F390设置 卡号
    /// </summary> 
    public class MsgHandler_5002 : BaseMessageBagProcessor
    { 
        /// <summary>
        /// ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // Replies to this request go out as 0x6002, the request ID plus 0x1000.
                return 0x5002;
            }
        }
        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2674);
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
            // A null connection or message ends handling with no reply. The casts that follow need
            // MessageData items boxed as exactly U20C, ulong and uint, and they run before the
            // login check.
            if (communicator == null || messageBag == null) return;

            //发送消息编号
            int rndMsgID = 0x6002;
            //消费窗
            Selnetix.DataStructure.U20C u20c = (Selnetix.DataStructure.U20C)messageBag.MessageData[0];
            //密码
            ulong pwd = (ulong)messageBag.MessageData[1];
            //卡号
            uint cardNo = (uint)messageBag.MessageData[2];
            //判断登录
            if (!yktClientHandler.HasLogin) return;
            //获取工作状态控制器
            SP_U20CServerHandler deviceHandler = DeviceServerManager.Single.GetServerHander<SP_U20CServerHandler>(u20c);
            // The card number is written to the log only when a device is found.
            if (deviceHandler != null && deviceHandler.Device != null)
            {
                // The detail text is replaced rather than appended to, and only when the device is
                // known. With no device, the log keeps whatever it already held.
                operatorLog.DetailContent =
                    String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceHandler.Device.Name,
                                  deviceHandler.Device.ObjectType, deviceHandler.Device.ID);
                operatorLog.DetailContent += String.Format("，卡号：{0}",cardNo);
            }
            // A missing handler or a disconnected device gets DeviceOffline, and IsBusy is not
            // touched on this path.
            if (deviceHandler == null || !deviceHandler.IsConnect)
            {
                //回复消息
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                    YKTResultCode.DeviceOffline,
                    messageBag.Head.OrderID,
                    operatorLog,
                    new List<object>() { cardNo });
                return;
            }
            // The 64-bit password becomes 8 bytes in the machine's byte order, so 1 gives 01 00 00
            // 00 00 00 00 00 on a little-endian machine. All three calls reuse this one buffer.
            byte[] pwdBuff = BitConverter.GetBytes(pwd);
            deviceHandler.IsBusy = true;
            //第一步， 添加密码
            deviceHandler.Msg0x000U20C001Handler(pwdBuff, (resultCode, card3) =>
            {
                // Only an OK password result goes on to the 006 call. Any other code is replied at
                // once by the else branch.
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    //第二步， 添加管理卡号
                    deviceHandler.Msg0x000U20C006Handler(pwdBuff, 
                    (resultCode2, card1) =>
                    {
                        // The card number is sent only in the third step, after both earlier steps
                        // returned OK.
                        if (YKTResultCodeHelper.IsOK(resultCode2))
                        {
                            //第三步， 添加卡号
                            deviceHandler.Msg0x000U20C007Handler(pwdBuff, cardNo,
                            (resultCode3, card2) =>
                            {
                                // The flag is cleared before replying, whatever the final step
                                // returned, and that step's code is sent unchanged.
                                deviceHandler.IsBusy = false;
                                //回复消息
                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode3,
                                    messageBag.Head.OrderID,
                                    operatorLog,
                                    new List<object>() { cardNo });
                            });
                        }
                        else
                        {
                            deviceHandler.IsBusy = false;
                            //回复消息
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode2,
                                messageBag.Head.OrderID,
                                operatorLog,
                                new List<object>() { cardNo });
                        }
                    }
                        );
                }
                else
                {
                    // The second callback argument is unused on every path, so the reply always
                    // carries the requested card number.
                    deviceHandler.IsBusy = false;
                    //回复消息
                    yktClientHandler.SendRespondMessageBag(communicator,
                        rndMsgID,
                        resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { cardNo });
    
                }

            });
           
        }
    }
}
