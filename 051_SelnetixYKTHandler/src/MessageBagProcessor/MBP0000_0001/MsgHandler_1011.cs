/*
 * Takes four values from an SDK client, builds a DelayAuthorizeRecord from them and adds it to
 * DelayAuthorizeHelper.Single, replying under ID 8209 with an empty payload. The values are cast
 * by position. An empty message, or any exception while reading or adding them, produces a
 * ParamsError reply, and in the exception case the message text is logged.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// SDK 同步授权信息
    /// </summary>
    public class MsgHandler_1011 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // 4113 is 0x1011 and the reply ID 8209 is 0x2011, the same low part the error log
            // prints as SDK_0x00000011.
            get { return 4113; }
        }

        public override string Descript
        {
            get { return Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2462); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            // Null inputs and a disabled SDK setting return before the try block, so no reply is
            // sent for them.
            if (communicator == null || messageBag == null)
                return;

            if (!Selnetix.Config.SystemSettingConfig.Single.UseSDK)
            {
                Log.WriteLog("未开启SDK功能", LogLevel.Error);
                return;
            }

            int sendMsgID = 8209;

            try
            {
                if (messageBag.MessageData.Count > 0)
                {
                    // Expected order is person name, controller SN, begin time, then a count in hours.
                    var doorIP = (string)messageBag.MessageData[0];
                    // Items are read by index as string, string, DateTime and int, in the order
                    // the DelayAuthorizeRecord constructor takes them; a message with one to three
                    // items, or a value of another type such as a boxed long, throws and ends in
                    // the catch below.
                    var cardNO = (string)messageBag.MessageData[1];
                    var time = (DateTime)messageBag.MessageData[2];
                    var second = (int)messageBag.MessageData[3];
                    DelayAuthorizeHelper.Single.Add(new DelayAuthorizeRecord(doorIP, cardNO, time, second));
                    // OK is sent only after Add returns, and the reply carries no data.
                    yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object> { }, 0);
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object> { }, 0);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("处理 SDK_0x00000011 命令异常 原因：{0}", ex.Message), LogLevel.Error);
                // Every exception gets ParamsError, so a failure inside Add is reported the same
                // way as a malformed argument.
                yktClientHandler.SendRespondMessageBag(communicator, sendMsgID, YKTResultCode.ParamsError, messageBag.Head.OrderID, operatorLog, new List<object> { }, 0);
            }
        }
    }
}
