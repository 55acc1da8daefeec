/*
 * Handles request 0x5003, which writes a U20CParamInfo to a U20C window. The device, password and
 * parameter record are taken from MessageData. A logged-in client with a connected device triggers
 * three chained calls: 001 with the password, then 003, then 004 with the record. The first result
 * that is not OK is sent back at once. Replies use 0x6003 and the request's order ID, and their
 * payload is the value the failing or final callback returned.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Handler;
using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.SmartSite.Struct;
using Selnetix.S7.Struct;
using Selnetix.U20C.Struct;
namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
    /// <summary>
    /// SP_F390设置日 限额
    /// </summary> 
    public class MsgHandler_5003 : BaseMessageBagProcessor
    { 
        /// <summary>
        /// ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                // The reply ID is this ID plus 0x1000, 0x6003.
                return 0x5003;
            }
        }
        /// <summary>
        /// 消息描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2685);
            }
        }
        /// <summary>
        /// 消息处理过程
        /// </summary>
        /// <param name="yktClientHandler">yktClientHandler</param>
        /// <param name="communicator">通讯连接</param>
        /// <param name="messageBag">消息包</param>
        /// <param name="operatorLog">操作记录</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null connection or message returns without any reply.
            if (communicator == null || messageBag == null) return;
            //发送消息编号
            int rndMsgID = 0x6003;
            // These items must be boxed as exactly U20C, ulong and U20CParamInfo. Any other type
            // throws InvalidCastException before login is even checked.
            Selnetix.DataStructure.U20C u20c = (Selnetix.DataStructure.U20C)messageBag.MessageData[0];
            ulong pwd = (ulong)messageBag.MessageData[1];
            U20CParamInfo info = (U20CParamInfo)messageBag.MessageData[2];
            //判断登录
            if (!yktClientHandler.HasLogin) return;
            
            //获取工作状态控制器
            SP_U20CServerHandler deviceHandler = DeviceServerManager.Single.GetServerHander<SP_U20CServerHandler>(u20c);
            // Only the device name, type and ID reach the log, and none of the parameter values
            // do.
            if (deviceHandler != null && deviceHandler.Device != null)
            {
                operatorLog.DetailContent =
                    String.Format(LanguageManager.GetString(CommKey.Comm_Key1989), deviceHandler.Device.Name,
                                  deviceHandler.Device.ObjectType, deviceHandler.Device.ID);
            }
            // An unknown or disconnected device gets DeviceOffline with payload { 0 }, and
            // none of the three steps run.
            if (deviceHandler == null || !deviceHandler.IsConnect)
            {
                // A handler that exists but is disconnected has its busy flag cleared before the
                // reply.
                if (deviceHandler != null) deviceHandler.IsBusy = false;
                //回复消息
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                                                       messageBag.Head.OrderID, operatorLog, new List<object>() { 0 });
                return;
            }
            //置为true
            deviceHandler.IsBusy = true;
            // One 8-byte buffer is built from the ulong password in machine byte order, and all
            // three steps share it.
            byte[] pwdBuff = BitConverter.GetBytes(pwd);
            //首先添加密码
            deviceHandler.Msg0x000U20C001Handler(pwdBuff, (resultCode, card3) =>
                       {
                           // An OK password result leads on to 003. Any other code is replied with
                           // card3 as the payload.
                           if (YKTResultCodeHelper.IsOK(resultCode))
                           {
                               //设置
                               deviceHandler.Msg0x000U20C003Handler(pwdBuff,
                                           (resultCode2, card) =>
                                           {
                                               // The parameter record is sent with 004 only when
                                               // 003 also returned OK.
                                               if(YKTResultCodeHelper.IsOK(resultCode2) )
                                               {
                                                    deviceHandler.Msg0x000U20C004Handler(pwdBuff, info, (resultCode3, card2) =>
                                                    {
                                                        // Busy is cleared after the final step whatever its
                                                        // result, and the reply carries 004's code and the
                                                        // value it returned.
                                                        deviceHandler.IsBusy = false;
                                                        //回复消息
                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode3, messageBag.Head.OrderID, operatorLog, new List<object>() { card2 });
                                                    });
                                               }
                                               else
                                               {
                                                   // A failed 003 ends the chain, so the record is
                                                   // never written to the device.
                                                   deviceHandler.IsBusy = false;
                                                   //回复消息
                                                   yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode2, messageBag.Head.OrderID, operatorLog, new List<object>() { card });
                                               
                                               }
                                           });
                           }
                           else
                           {
                               // A failed password step is handled the same way: the flag is
                               // cleared, and that step's code and value are replied.
                               deviceHandler.IsBusy = false;
                               //回复消息
                               yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                      resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { card3 });
                           }
                       });

        }
    }
}
