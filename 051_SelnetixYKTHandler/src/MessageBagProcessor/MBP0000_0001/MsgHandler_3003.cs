using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.SmartSite.Struct;
using Selnetix.Communication;
using Selnetix.FC8800.Struct;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 电源调节
    /// </summary>
    public class MsgHandler_3003 : BaseMessageBagProcessor
    {

        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x3003;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2195); //"电源调节";
            }
        }

        /// <summary>
        /// 响应客户端消息
        /// </summary>
        /// <param name="yktClientHandler">客户端对象</param>
        /// <param name="communicator">通讯对象</param>
        /// <param name="messageBag">具体的消息内容对象</param>
        /// <param name="operatorLog">操作日志对象</param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if ((null == communicator) || (null == messageBag))
            {
                return;
            }

            // This handler replies with 0x4003.
            int rndMsgID = 0x4003;//设备返回的消息ID

            // Clients that are not logged in get no reply.
            if (false == yktClientHandler.HasLogin)
            {
                return;
            }

            // Item 0 must be an LED carrying the power setting. Any other type becomes null and
            // leads to DevNotExist.
            LED led = messageBag.MessageData[0] as LED;
            // SetPower gives no result back to this method, so NoError is sent as soon as the call
            // returns.
            if (null != led)
            {
                //设置LED
                LEDHelper.Single.SetPower(led);
                //响应客户端消息。
                yktClientHandler.SendRespondMessageBag(communicator,
                                                             rndMsgID,
                                                             YKTResultCode.OK,
                                                             messageBag.Head.OrderID,
                                                             operatorLog,
                                                             new List<Object>()
                                                        );
            }
            else
            {
                // A missing or wrongly typed LED is reported as DevNotExist, with no payload.
                yktClientHandler.SendRespondMessageBag(communicator,
                                                           rndMsgID,
                                                           YKTResultCode.DevNotExist,
                                                           messageBag.Head.OrderID,
                                                           operatorLog
                                                       );
            }
        }
    }
}
