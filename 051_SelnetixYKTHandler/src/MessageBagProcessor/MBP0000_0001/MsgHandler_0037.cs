/*
 * Handles incoming message 0x37 for a logged-in client: it takes a list of HCCKQRecord from the
 * first message data slot, converts the records into rows of the HCC service's data set, stores
 * them with AddData, and answers with OK or OperatorFaild under a fixed response ID and the
 * request's order ID.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.HCC;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0037 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x37; }
        }
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2894); }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00010037;
                // A client that has not logged in gets no response at all.
                if (yktClientHandler.HasLogin)
                {
                    List<HCCKQRecord> addRecordsList = messageBag.MessageData[0] as List<HCCKQRecord>;
                    // A fresh data set is fetched from HCC so the records fill its first table;
                    // the row conversion relies on that table's layout.
                    DataSet ds = HCCHelper.Single.HCC.GetIServiceStruct();
                    HCCKQRecord.ConvertToRows(ds.Tables[0], addRecordsList);
                    bool result = HCCHelper.Single.HCC.AddData(ds);
                    if (result)
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, 
                            YKTResultCode.OK, messageBag.Head.OrderID, operatorLog);
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, 
                            YKTResultCode.OperatorFaild, messageBag.Head.OrderID, operatorLog);
                    }
                }
            }
        }
    }
}
