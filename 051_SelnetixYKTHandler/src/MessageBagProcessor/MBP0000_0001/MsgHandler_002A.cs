/*
 * Updates the TypeEx carried as the first item of a logged-in client's message and answers with
 * reply ID 0x0001002A (request 42 plus 0x10000), either OK or DBError. Only a successful update is
 * followed by a push of personnel-extension data through YKTNotificationManager. The update's
 * callback decides both the reply code and whether that push happens.
 */
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Language;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_002A : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 42;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2104);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int respondMsgID = 0x0001002A;

            if (yktClientHandler.HasLogin == false)
                return;

            // Precondition: MessageData[0] must be a TypeEx holding the record to change, because
            // the as cast gives null for any other type and the result is used unchecked.
            var type = messageBag.MessageData[0] as TypeEx;

            type.Update((isOK, errStr) =>
            {
                if (isOK)
                {
                    // The reply goes first and the notification second, the same order as in the
                    // TypeEx insert handler.
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);

                    YKTNotificationManager.SingleInstance.NotifyPersonnelExData();
                }
                else
                {
                    // The failure reason is only logged; the client sees just DBError.
                    Log.WriteLog("修改类型记录失败 原因：" + errStr, LogLevel.Error);
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                }
            });
        }



        #endregion
    }
}
