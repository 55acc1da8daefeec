/*
 * Returns the location dictionary held by LocationManager's single instance as the only item of an
 * OK reply, once the request passes the null and login checks. The request payload is never read.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 9-默认4个父类（设备类，设备显示器类，门禁机类，基本对象类）。
    /// </summary>
    public class MsgHandler_0009 : BaseMessageBagProcessor
    {
        public override int MsgID => 0x0009;

        public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2071);

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null
                || messageBag == null)
            {
                return;
            }

            int rndMsgID = 0x00010009;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // No lookup or callback is involved, so the reply is always sent synchronously within
            // this call.
            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                messageBag.Head.OrderID, operatorLog, new List<object>() { LocationManager.Single.LocationDic });
        }
    }
}
