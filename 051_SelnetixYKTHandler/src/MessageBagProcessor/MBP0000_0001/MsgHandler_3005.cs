/*
 * Pushes passenger-count text and an optional warning to a list of LED displays. A logged-in
 * client supplies four items: the counts, the warning text, the target LEDs and an optional
 * swipe-card record. The LED names are joined into the operator log. When both lists hold items,
 * the LEDs are visited one after another through CommFunction.AsynForeachList, and each one is
 * sent the service node name, warning, counts and card. After the last LED the counts and warning
 * are kept in static fields shared by every request, and the client gets OK.
 */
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
    /// 播报推送
    /// </summary>
    public class MsgHandler_3005 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 上一次播报客流数组
        /// </summary>
        private static List<int> lastCount = null;

        /// <summary>
        /// 上一次播报警告文本
        /// </summary>
        private static String lastWarningStr;

        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x3005;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2197); //"播报推送";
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

            // The reply ID is 0x4005, which is this value plus 0x1000.
            int rndMsgID = 0x4005;//设备返回的消息ID

            if (false == yktClientHandler.HasLogin)
            {
                return;
            }

            //获取数据
            SwingCardInfo swingCard = null;
            // The "as" casts give null for a wrong type. A null or empty list skips the push, and
            // then the client gets no reply at all.
            List<int> countList = messageBag.MessageData[0] as List<int>;
            // This direct cast allows null but throws if item 1 is some other type.
            String warningStr = (String)messageBag.MessageData[1];
            List<LED> ledList = messageBag.MessageData[2] as List<LED>;
            // Item 3 is optional. When it is null, swingCard stays null and is passed on that way.
            if (messageBag.MessageData[3] != null)
            {
                swingCard = messageBag.MessageData[3] as SwingCardInfo;
            }

            //设置操作日志中的设备信息
            String ledStr = string.Empty;
            if ((null != ledList) && (ledList.Count > 0))
            {
                //循环判断。
                ledList.ForEach(led =>
                {
                    // Each name is followed by a full-width comma. For LEDs "A" and "B" this
                    // builds "A，B，", which the next step trims to "A，B".
                    ledStr += string.Format("{0}，", led.Name);
                }
                                        );
                if (ledStr.Length > 0)
                {
                    // Exactly one character is cut, the separator after the last name.
                    ledStr = ledStr.Substring(0, ledStr.Length - 1);
                }

                operatorLog.DetailContent = ledStr;
            }

            //设置LED
            if ((null != countList) && (null != ledList) && (countList.Count > 0) && (ledList.Count > 0))
            {
                // This runs only when both lists are non-null and non-empty.
                Action pushSwingAction = () =>
                {
                    CommFunction.AsynForeachList<LED>(
                    ledList,
                    (led, nextAction) =>
                    {
                        //发送文本/语音到客显。
                        LEDHelper.Single.SendTextToCount(PersonnelTree.Single.ServiceNode.NodeName, warningStr, led, countList, swingCard);

                        // The next LED is visited only after this call, so the sends to the
                        // displays happen one at a time in list order.
                        nextAction();
                    },
                    () =>
                    {
                        // These static fields are shared across all instances and requests, and
                        // this is the only place they are written.
                        MsgHandler_3005.lastCount = countList;
                        MsgHandler_3005.lastWarningStr = warningStr;
                        // OK is sent only after every LED has been visited, and it carries an
                        // empty payload.
                        yktClientHandler.SendRespondMessageBag(communicator,
                                                              rndMsgID,
                                                              YKTResultCode.OK,
                                                              messageBag.Head.OrderID,
                                                              operatorLog,
                                                              new List<Object>()
                                                              );
                    }
                );
                };

                // Both branches run the same push, so the stored previous count does not change
                // what is sent.
                if (lastCount != null)
                {
                    pushSwingAction();
                }
                else
                {
                    pushSwingAction();
                }
            }
        }
    }
}
