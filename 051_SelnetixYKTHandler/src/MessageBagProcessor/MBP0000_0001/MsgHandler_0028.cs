/*
 * Answers a client's request for the whole TypeEx table. Once the session is logged in, it reads
 * every row ordered by ID, turns each row into a TypeEx through FillObject, and sends the list
 * back under reply ID 0x00010028. The query runs through DBHandler's shared service with a
 * callback, so the reply is sent from that callback rather than from ProcessMessageBag itself. A
 * missing communicator or message, or a session that is not logged in, ends the call with no reply
 * at all.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.YKT.DBManager;
using System.Data;
using Selnetix.Language;
using Selnetix.HCC;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    public class MsgHandler_0028 : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor 成员

        public override int MsgID
        {
            get
            {
                return 40;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2102);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            // Reply IDs in this group are the request ID plus 0x10000, so 0x00010028 answers
            // request 40 (0x28).
            int respondMsgID = 0x00010028;

            if (yktClientHandler.HasLogin == false)
                return;

            string sql = string.Empty;

            sql = string.Format("SELECT * FROM TypeEx Order By ID ASC");

            // Created before the query so that every branch can send it; it stays empty when the
            // table has no rows or the query fails.
            List<TypeEx> areaObjList = new List<TypeEx>();

            DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows.Count > 0)
                    {
                        TypeEx type;
                        foreach (DataRow dataRow in dataTable.Rows)
                        {
                            type = new TypeEx();
                            type.FillObject(dataRow);

                            areaObjList.Add(type);
                        }

                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>()
                        {
                            areaObjList,
                        });
                    }
                    else
                    {
                        // An empty table still counts as success, so the client gets OK with an
                        // empty list.
                        yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>()
                        {
                            areaObjList,
                        });
                    }
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, respondMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>()
                    {
                        areaObjList,
                    });
                }
            }, false);
        }



        #endregion


    }
}
