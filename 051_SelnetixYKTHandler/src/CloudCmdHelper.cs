/*
 * Sends commands to the cloud over one static shared connection and hands the result code and
 * reply bag to a caller-supplied action. The connection is assigned from outside through the
 * Communication property. Excute checks that it is open, packs the parameters into a new bag, and
 * sends it with a 10000 ms timeout.
 */
using System;
using System.Text;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.Comm;
using Selnetix.Language;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 云端命令助手
    /// </summary>
    public static class CloudCmdHelper
    {
        /// <summary>
        /// 云端通讯对象
        /// </summary>
        public static CloudCommunication Communication { get; set; }

        /// <summary>
        /// 是否连接
        /// </summary>
        public static bool IsConnect
        {
            get
            {
                return ((Communication != null) && (Communication.IsOpen == true));
            }
        }

        /// <summary>
        /// 执行命令
        /// </summary>
        public static void Excute(int msgID, Action<CloudResultCode, CloudMessageBag> resultAction, params object[] paramList)
        {
            if ((Communication != null) && Communication.IsOpen)
            {
                CloudMessageBag cloudMsgBag = new CloudMessageBag(msgID);

                // 添加命令参数
                if (paramList != null)
                {
                    // Parameters go into MessageData in the order given; a null params array adds
                    // none.
                    foreach (object param in paramList)
                    {
                        cloudMsgBag.MessageData.Add(param);
                    }
                }

                // Hex text of the ID, padded to eight digits, for log lines: 418 gives "1A2" and
                // then "000001A2".
                string tmpMsgID = msgID.ToString("X").PadLeft(8, '0');

                // Timeouts are in milliseconds: 10000 for every command; CloudMessageID declares no
                // GPS auth command (the one that had 120000).
                int sendTimeOut = 10000;
                Communication.SendMessageBag(
                    cloudMsgBag,
                    (comm, msgRnd, msgRst) =>
                    {
                        // A failed reply is logged with its localized result text first;
                        // resultAction still runs afterwards with the failed code and bag.
                        if (msgRnd.IsFailed)
                        {
                            Log.WriteLog(string.Format("执行{0}命令失败 原因：{1}", tmpMsgID, LanguageManager.GetString(msgRnd.Head.ResultCode)));
                        }

                        if (resultAction != null)
                        {
                            resultAction(msgRnd.Head.ResultCode, msgRnd);
                        }
                    },
                    sendTimeOut
                );                
            }
            else
            {
                // With no open connection, resultAction runs at once on the calling thread with
                // CloudResultCode.Unkown and a null bag, so an action must handle a null bag.
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.Unkown, null);
                }

                Log.WriteLog(string.Format("执行{0}命令失败 原因：通讯对象为空或未连接", msgID.ToString("X").PadLeft(8, '0')));
            }
        }
    }
}
