/*
 * Reads every row of the AreaManager table for a logged-in client and sends the rows back as a
 * list of AreaManagerObject. The query runs through DBHandler's DBService with a callback, and the
 * reply is sent from inside that callback. Because of that, the method can return before the reply
 * goes out. Each branch of the callback sends one reply carrying the list: OK with rows, OK with
 * an empty list, or DBError.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.Language;
using Selnetix.YKT;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;

using YKTProtocol = Selnetix.YKT.Protocol;


namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 获取区域管理
    /// </summary>
    public class MsgHandler_0024 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x24; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2098); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {            
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = YKTMessageID.YKT_0x00010024;
                if (!yktClientHandler.HasLogin) { return; }
                string sql = string.Empty;
                sql = string.Format("SELECT * FROM AreaManager");
                // The list is created before the query so that every reply branch can send it.
                // When there are no rows or the database fails, it stays empty.
                List<AreaManagerObject> areaObjList = new List<AreaManagerObject>();

                DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            AreaManagerObject areaObj;
                            foreach (DataRow row in dataTable.Rows)
                            {
                                // Each row gets its own AreaManagerObject, filled from that row,
                                // so the entries in the list share no state.
                                areaObj = new AreaManagerObject();
                                areaObj.FillObject(row);
                                areaObjList.Add(areaObj);
                            }
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { areaObjList });
                        }
                        else
                        {
                            // No rows is not treated as an error: the client gets OK with an empty
                            // list.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { areaObjList });
                        }
                    }
                    else
                    {
                        // On an exception the client gets DBError with an empty list. The
                        // exception itself is neither logged nor sent.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError, messageBag.Head.OrderID, operatorLog, new List<object>() { areaObjList });
                    }
                });
            }
        }
    }
}
