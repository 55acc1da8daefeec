/*
 * Returns server connection settings to a logged-in client. It reads three values from the
 * SystemSettingConfig singleton and packs them into the response payload in a fixed order.
 */
using System;
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取服务IP
    /// </summary>
    public class MsgHandler_0015 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return YKTMessageID.YKT_0x00000015; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2083); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                const int rndMsgID = YKTMessageID.YKT_0x00010015;
                // A session that has not logged in gets no response at all.
                if (!yktClientHandler.HasLogin)
                    return;

                // The client reads these values by position, so the order ServiceIP, UserName,
                // ComputerPwd must be kept. Inserting a new value first, for example, would shift
                // every field on the receiving side.
                List<object> list = new List<object>();
                list.Add(Config.SystemSettingConfig.Single.ServiceIP);
                list.Add(Config.SystemSettingConfig.Single.UserName);
                list.Add(Config.SystemSettingConfig.Single.ComputerPwd);
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                      messageBag.Head.OrderID, operatorLog, list, 0);
            }
        }
    }
}
