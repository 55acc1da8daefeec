/*
 * Runs a paged query against HCC for a logged-in client and returns the rows as HCCKQRecord
 * objects under YKT_0x0001003A. The paging parameters arrive in slot 0 as a PageQueryDataStruct.
 * The first table of the resulting DataSet is converted by HCCKQRecord.CreateRecordList and sent
 * as the single reply item. When the query yields null or no tables, the reply still carries one
 * item, an empty list, with code NameIsNull, so the client reads the same shape either way.
 */
using System;
using System.Collections.Generic;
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
using Selnetix.HCC.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_003A : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 58;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2897);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = YKTMessageID.YKT_0x0001003A;

            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // as yields null when slot 0 is another type, and that null goes to PageQueryData
            // unchanged.
            PageQueryDataStruct pdStruct = messageBag.MessageData[0] as PageQueryDataStruct;


            DataSet ds = HCCHelper.Single.HCC.PageQueryData(pdStruct);
            // Only Tables[0] is read and any further tables are ignored. A first table with zero
            // rows still takes this branch and replies OK.
            if (ds != null && ds.Tables.Count > 0)
            {
                List<HCCKQRecord> lists = HCCKQRecord.CreateRecordList(ds.Tables[0]);

                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                     messageBag.Head.OrderID, operatorLog, new List<object>() { lists });
            }
            else
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.NameIsNull,
                     messageBag.Head.OrderID, operatorLog, new List<object>() { new List<HCCKQRecord>() });
            }
        }
    }
}
