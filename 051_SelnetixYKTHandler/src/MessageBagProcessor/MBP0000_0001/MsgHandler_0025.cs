/*
 * Inserts the AreaManagerObject carried as the first data item of a logged-in client's request,
 * then replies OK or DBError with no payload. The reply is sent from Insert's callback, so it
 * follows the database result, not the method's return.
 */
using System.Text;

using Selnetix.Language;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;

using Selnetix.YKT;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;

using YKTProtocol = Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0025 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x25; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2099); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00010025;
                // An unauthenticated client gets no reply, and nothing is written to the database.
                if (!yktClientHandler.HasLogin) { return; }
                // The request must carry an AreaManagerObject as its first data item, because the
                // as cast gives null for any other type.
                AreaManagerObject areaObj = messageBag.MessageData[0] as AreaManagerObject;

                // Any failure is logged with the error text, while the client only receives
                // DBError.
                areaObj.Insert((isOK, errStr) =>
                {
                    if (isOK)
                    {
                        // On success no data is sent back, only the OK code and the request's
                        // OrderID.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);
                    }
                    else
                    {
                        Log.WriteLog("添加区域管理失败 原因：" + errStr, LogLevel.Error);
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog);
                    }
                });
            }
        }
    }
}
