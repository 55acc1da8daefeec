/*
 * Saves a DataSet sent by a logged-in client through the shared HCC instance and answers under
 * YKT_0x00010038. The reply carries only a result code: OK when UpdateData returns true, otherwise
 * NameIsNull. A null communicator or message, or a client without login, ends the call with no
 * reply.
 */
using System;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Handler;
using System.Data;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0038 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 56;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2895);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            //添加记录
            if (communicator == null || messageBag == null) return;

            int rndMsgID = YKTMessageID.YKT_0x00010038;

            // Without login the method returns silently; the client receives no response for this
            // order ID.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // as yields null when slot 0 is not a DataSet, and that null is handed to UpdateData
            // unchanged.
            DataSet ds = messageBag.MessageData[0] as DataSet;
            // The boolean return is the only success signal; no row counts are passed back to the
            // client.
            bool executeOK = HCCHelper.Single.HCC.UpdateData(ds);

            if (executeOK)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                     messageBag.Head.OrderID, operatorLog);
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NameIsNull,
                     messageBag.Head.OrderID, operatorLog);
            }
        }
    }
}
