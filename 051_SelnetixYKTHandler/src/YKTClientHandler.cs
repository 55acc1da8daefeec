/*
 * Serves one connected client: it tracks the logged-in operator, sends requests and replies over
 * the client's YKTCommunication, and creates, modifies, deletes and reads objects against per-type
 * instance caches, the database and the device managers. Replies go through SendRespondMessageBag,
 * which also classifies and stores the operator log. Large replies are split into numbered
 * packets, and every packet except the last has the top bit OR-ed into its order number. Object
 * operations are callback chains in which each step runs in the previous step's completion
 * callback. Creation inserts the record, links it into its container both in memory and in the
 * Relation table, then caches it and notifies listeners; deletion undoes those steps in reverse.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Handler.MessageBagProcessor;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// 连接客户端的句柄
    /// </summary>
    public partial class YKTClientHandler : CommunicationHandler
    {

        /// <summary>
        /// Backing store for FilterMsgHash. It stays null until that property is first read, and
        /// because it is static, all handler instances share one set.
        /// </summary>
        private static HashSet<int> m_FilterMsgHash;

        /// <summary>
        /// Passes no communicator to the base. Unlike the other constructor, it neither sets
        /// LoginType nor subscribes to a Closed event.
        /// </summary>
        public YKTClientHandler()
            : base(null)
        { 
        }

        /// <summary>
        /// Binds the handler to a client connection and starts LoginType at Unknown. Only code
        /// inside the assembly can change LoginType, because its setter is internal.
        /// </summary>
        public YKTClientHandler(YKTCommunication maxCommunicator)
            :base(maxCommunicator)
        {
            LoginType = YKTLoginType.Unknown;
            // Subscribing gives the communicator a reference to this handler;
            // maxCommunicator_Closed removes that reference again.
            maxCommunicator.Closed += new EventHandler<EventArgs>(maxCommunicator_Closed);
        }

        /// <summary>
        /// Runs when the communicator closes and unsubscribes itself, so the closed communicator no
        /// longer holds this handler through its Closed event. Removing with a new delegate
        /// instance works because delegates that target the same method on the same object compare
        /// equal.
        /// </summary>
        void maxCommunicator_Closed(object sender, EventArgs e)
        {
            YKTCommunication tmpCommunicator = sender as YKTCommunication;
            tmpCommunicator.Closed -= new EventHandler<EventArgs>(maxCommunicator_Closed);
        }

        /// <summary>
        /// Returns the logged-in operator's name, or an empty string while LoginOperator is null.
        /// </summary>
        public string UserName
        {
            get
            {
                if (LoginOperator != null)
                {
                    return LoginOperator.Name;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// True only when an operator is set and its Name is neither null nor empty. An Operator
        /// with an empty Name therefore counts as not logged in.
        /// </summary>
        public bool HasLogin
        {
            get { return !string.IsNullOrEmpty(UserName); }
        }

        /// <summary>
        /// Records how the client logged in. GetOperationRequestSource maps this value to a request
        /// source.
        /// </summary>
        public YKTLoginType LoginType { get; internal set; }

        /// <summary>
        /// The operator bound to this connection. UserName and HasLogin both derive from it.
        /// </summary>
        public Operator LoginOperator { get; set; }

        /// <summary>
        /// 不需要记录操作员日志的协议指令
        /// </summary>
        public static HashSet<int> FilterMsgHash
        {
            get
            {
                // The set is built lazily, once, on first read. SendRespondMessageBag skips the
                // operator-log write and insert for any log whose CMD is in this set.
                if (m_FilterMsgHash == null)
                {
                    m_FilterMsgHash = new HashSet<int>();
                    m_FilterMsgHash.Add(6);
                    m_FilterMsgHash.Add(7);
                    m_FilterMsgHash.Add(8);
                    m_FilterMsgHash.Add(9);
                    m_FilterMsgHash.Add(20);
                    m_FilterMsgHash.Add(21);
                    m_FilterMsgHash.Add(25);
                    m_FilterMsgHash.Add(32);
                    m_FilterMsgHash.Add(13);
                    m_FilterMsgHash.Add(4098);
                    m_FilterMsgHash.Add(4099);
                    m_FilterMsgHash.Add(4100);
                    m_FilterMsgHash.Add(4101);
                    m_FilterMsgHash.Add(4102);
                    m_FilterMsgHash.Add(4103);
                    m_FilterMsgHash.Add(8405061);
                }
                return m_FilterMsgHash;
            }
        }

        #region 处理服务器发送过来的消息

        /// <summary>
        /// 注册处理客户端请求服务器的回应Handler
        /// </summary>
        protected override void RegisterMsgHandler()
        {
            // Each processor returned by AssemblyHelper.Reflex is registered under its own MsgID,
            // so RegisterMessageBagProcessor pairs each message ID with the processor that
            // declared it.
            List<BaseMessageBagProcessor> messageBagProcessorList = AssemblyHelper.Reflex<BaseMessageBagProcessor>();
            messageBagProcessorList.ForEach(c => RegisterMessageBagProcessor(c.MsgID, c));
        }

        #endregion

        #region 心跳

        public void KeepAlive()
        {
        }

        #endregion

        /// <summary>
        /// 根据登录类型获取操作请求来源
        /// </summary>
        /// <returns></returns>
        private OperationRequestSource GetOperationRequestSource()
        {
            // Any login type other than YKT, including Unknown, leaves the source at Unknown.
            OperationRequestSource source = OperationRequestSource.Unknown;
            if (LoginType == YKTLoginType.YKT)
            {
                source = OperationRequestSource.YKT;
            }
            return source;
        }

        #region 请求/响应

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="bag"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public int SendMessageBag(YKTMessageBag bag, SendBagCallback callback)
        {
            // Zero is the result when there is no communicator. The sequence number otherwise
            // comes from the communicator's own SendMessageBag.
            int sn = 0;
            // The Communicator property is read once into a local, so the null check and the send
            // use the same instance even if the property changes in between.
            YKTCommunication tmpCommunicator = Communicator;
            if (tmpCommunicator != null)
            {
                // The callback is handed on to the communicator together with the bag.
                sn = tmpCommunicator.SendMessageBag(bag, callback);
            }
            return sn;
        }

        /// <summary>
        /// 发送请求
        /// </summary>
        /// <param name="bag"></param>
        /// <returns></returns>
        public int SendMessageBag(YKTMessageBag bag)
        {
            int sn = 0;
            // Reads the property once into a local for the same reason as the overload above; 0 is
            // returned when there is no communicator.
            YKTCommunication tmpCommunicator = Communicator;
            if (tmpCommunicator != null)
            {
                sn = tmpCommunicator.SendMessageBag(bag);
            }
            return sn;
        }
        

        /// <summary>
        /// 响应请求
        /// </summary>
        internal void SendRespondMessageBag(YKTCommunication communicator, int rndMsgID, YKTResultCode resultCode, int orderID, OperatorLog log,
                                              List<object> messageData = null, int msgOrderNO = 0)
        {
            // When communicator is null, nothing is sent and nothing is logged.
            if (communicator != null)
            {
                // The reply bag takes the caller's message ID, carries the result code and the
                // packet order number in its head, and uses messageData as its body.
                YKTMessageBag respondMessageBag = new YKTMessageBag(rndMsgID);
                respondMessageBag.Head.ResultCode = resultCode;
                respondMessageBag.Head.MsgOrder = msgOrderNO;
                respondMessageBag.MessageData = messageData;

                // The reply is sent, tied to orderID, before any logging starts, so it has already
                // gone out whatever happens in the logging below.
                communicator.SendResponseMessageBag(respondMessageBag, orderID);

                // Logging runs only when the bag reports no follow-up message and a log object was
                // supplied. Multi-packet replies call this method once per packet with the same
                // log object.
                if (!respondMessageBag.HasFollowMsg && log != null)
                {
                    // 返回类型
                    if (log.CMD > 0 && log.CMD < 65536)
                    {
                        // The ranges are tested in order with exclusive bounds on both sides, and
                        // the first range that contains CMD sets CMDType to that log type's
                        // localized name. A CMD that fits no range leaves CMDType unchanged.
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.Comm);
                    }
                    else if (log.CMD > 4096 && log.CMD < 8192)
                    {
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.SDK);
                    }
                    else if (log.CMD > 262656 && log.CMD < 328192)
                    {
                        // For example, a CMD of 300000 lies outside the two earlier ranges and
                        // inside 262657..328191, so CMDType becomes the localized DK402 name.
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.DK402);
                    }
                    else if (log.CMD > 393728 && log.CMD < 459264)
                    {
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.S7);
                    }
                    else if (log.CMD > 8404992 && log.CMD < 9453568)
                    {
                        // For example, 8405061, one of the filtered codes, matches none of the
                        // earlier ranges and falls between 8404992 and 9453568, so it gets the
                        // BL_BH type even though its log is never stored.
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.BL_BH);
                    }
                    else if (log.CMD > 3735552 && log.CMD < 4784128)
                    {
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.Finger);
                    }
                    else if (log.CMD > 12288 && log.CMD < 16384)
                    {
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.LED);
                    }
                    else if (log.CMD > 92364800 && log.CMD < 109142016)
                    {
                        log.CMDType = Language.LanguageManager.GetString(OperatorLogType.CU5816A);
                    }
                    // When DetailContent has visible text, it is appended to Content after a
                    // full-width colon.
                    if (!string.IsNullOrWhiteSpace(log.DetailContent))
                    {
                        log.Content = log.Content + "：" + log.DetailContent;
                    }

                    // Commands listed in FilterMsgHash still get CMDType and Content filled in,
                    // but they are neither written to the log nor inserted into storage.
                    if (!FilterMsgHash.Contains(log.CMD))
                    {
                        // WriteLog receives the localized text of the reply's result code, and
                        // then OperatorLogInfo inserts the entry.
                        log.WriteLog(Language.LanguageManager.GetString(resultCode));
                        OperatorLogInfo.InsertLog(log);
                    }
                }
            }

        }
        
        /// <summary>
        /// Sends one packet per inner list, numbering the packets upward from initMsgOrderNO. The
        /// top bit is set on every packet except the last, and on the last one too when hasFollow
        /// is true. Example: three lists with initMsgOrderNO 0 and hasFollow false give order
        /// numbers 1 and 2 with the bit set, then a plain 3.
        /// </summary>
        internal void SendRespondMessageBag(YKTCommunication communicator, 
            int rndMsgID, 
            YKTResultCode maxResultCode, 
            int orderID,
            OperatorLog operatorLog, 
            List<List<object>> messageDataList,
            bool hasFollow = false,
            int initMsgOrderNO = 0)
        { 
            // A null or empty list sends nothing and logs nothing.
            if (communicator !=null && messageDataList != null && messageDataList.Count > 0)
            {
                int msgOrderNO = initMsgOrderNO;
                for (int i = 0; i < messageDataList.Count; i++)
                {
                    // The counter is incremented before use, so the first packet's order number is
                    // initMsgOrderNO + 1.
                    msgOrderNO++;
                    int tmpMsgOrderNO = msgOrderNO;
                    var listItem = messageDataList[i];

                    if (hasFollow || i < messageDataList.Count - 1)
                        tmpMsgOrderNO = (int)(msgOrderNO |2147483648);

                    // Each packet goes through the single-packet overload, which decides per
                    // packet whether to log, based on the bag's follow flag.
                    SendRespondMessageBag(communicator, rndMsgID, maxResultCode, orderID, operatorLog, listItem, tmpMsgOrderNO);

                    if (i < messageDataList.Count - 1)
                    {
                        // A 100 ms pause separates consecutive packets and is skipped after the
                        // last one, so the calling thread blocks for (count − 1) × 100 ms; five
                        // packets block it for 400 ms.
                        Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// 分割列表为多个列表
        /// </summary>
        /// <typeparam name="TItem"></typeparam>
        /// <param name="list"></param>
        /// <param name="subListItemCount"></param>
        /// <returns></returns>
        private List<List<TItem>> SplitListIntoMulList<TItem>(List<TItem> list, int subListItemCount = 20)
        {
            // Splits the list into consecutive chunks of at most subListItemCount items, keeping
            // the original order. Example: 45 items with the default size of 20 give chunks of 20,
            // 20 and 5.
            List<List<TItem>> result = new List<List<TItem>>();
            if (list != null)
            {

                // A list that already fits, or a chunk size of zero or less, is not split. The
                // caller's own list instance becomes the single entry of the result.
                if (subListItemCount > 0 && list.Count > subListItemCount)
                {
                    List<TItem> currentList = null;
                    foreach (var item in list)
                    {
                        // A new chunk is started only when an item arrives after the previous
                        // chunk filled. An exact multiple, such as 40 items with size 20,
                        // therefore ends without an empty trailing chunk.
                        if (currentList == null)
                        {
                            currentList = new List<TItem>();
                        }
                        currentList.Add(item);
                        if (currentList.Count >= subListItemCount)
                        {
                            result.Add(currentList);
                            currentList = null;
                        }
                    }
                    // Adds the partial final chunk, if there is one.
                    if (currentList != null)
                    {
                        result.Add(currentList);
                    }
                }
                else
                {
                    result.Add(list);
                }
            }
            else
            {
                // A null list yields one empty chunk, so the result always has at least one entry.
                result.Add(new List<TItem>());   
            }

            return result;
        }
        
        /// <summary>
        /// 执行SQL查询操作响应结果(分块以免造成数据传输失败)
        /// </summary>
        /// <param name="communicator"></param>
        /// <param name="dataTable"></param>
        /// <param name="orderID"></param>
        internal void RespondSqlQueryResult(YKTCommunication communicator, DataTable dataTable, int orderID, OperatorLog operatorLog)
        {
            // Nothing is sent when communicator or dataTable is null, or when orderID is zero.
            if (communicator != null && dataTable != null && orderID != 0)
            {
                #region 响应SQL查询结果

                // Every result packet uses this fixed reply message ID and an OK result code.
                int rndMsgID = 65544;
                YKTResultCode resultCode = YKTResultCode.OK;

                List<object> dtList;

                // Tables with more than 50 rows are sent in chunks of 50 rows. Tables with 50 rows
                // or fewer go out as a single packet with order number 0.
                int splitCount = 50;
                int dataCount = dataTable.Rows.Count;
                if (dataCount > splitCount)
                {
                    #region 手工分包发送

                    MemoryStream mstream = new MemoryStream();
                    // The schema, including related tables, is written once to a memory stream, so
                    // each chunk table can be rebuilt with identical columns.
                    dataTable.WriteXmlSchema(mstream, true);
                    DataTable tmpDataTable = null;
                    // subCount counts the rows in the current chunk; dataTableIndex numbers the
                    // chunks that have been sent.
                    int subCount = 0;
                    int dataTableIndex = 0;
                    for (int i = 0; i < dataCount; i++)
                    {
                        if (subCount == 0)
                        {
                            // Rewinding before each read lets the same schema bytes be parsed
                            // again for every new chunk table.
                            mstream.Seek(0, SeekOrigin.Begin);
                            tmpDataTable = new DataTable();
                            tmpDataTable.ReadXmlSchema(mstream);
                        }
                        if (tmpDataTable != null)
                            tmpDataTable.ImportRow(dataTable.Rows[i]);

                        subCount++;

                        if (subCount >= splitCount)
                        {
                            dataTableIndex++;
                            dtList = new List<object>();
                            dtList.Add(tmpDataTable);
                            // Chunk numbers start at 1. A full chunk is flagged with the top bit
                            // unless its last row is the table's last row. With 120 rows, chunks 1
                            // and 2 are flagged and the remaining 20 rows go out unflagged as
                            // chunk 3. With exactly 100 rows, chunk 2 ends on the last row and is
                            // sent unflagged.
                            SendRespondMessageBag(communicator, rndMsgID, resultCode, orderID, operatorLog, dtList, (i < dataCount - 1) ? (int)(dataTableIndex | 2147483648) : dataTableIndex);
                            subCount = 0;
                            // Clearing the reference marks that no rows are pending, and the check
                            // after the loop relies on that.
                            tmpDataTable = null;
                        }
                    }

                    if (tmpDataTable != null)
                    {
                        // Sends the leftover rows unflagged, because they always end the table.
                        dataTableIndex++;
                        dtList = new List<object>();
                        dtList.Add(tmpDataTable);
                        SendRespondMessageBag(communicator, rndMsgID, resultCode, orderID, operatorLog, dtList, dataTableIndex);
                    }

                    #endregion
                }
                else
                {
                    dtList = new List<object>();
                    // Small results are sent as the original table itself, in a single packet.
                    dtList.Add(dataTable);
                    SendRespondMessageBag(communicator, rndMsgID, resultCode, orderID, operatorLog, dtList, 0);
                }

                #endregion
            }
        }

        #endregion

        #region 容器关系

        /// <summary>
        /// 添加软件服务对象的关系
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childGuid"></param>
        public void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {

            // Inserts a parent–child row into the Relation table and reports true or false through
            // resultAction once the statement finishes. The IDs are formatted into the SQL text as
            // literal numbers.
            string sql = string.Empty;
            // A parent with a negative type ID is reported as success without touching the
            // database.
            if ((int)parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                // When a cloud service is configured, both identities are stamped with its ID
                // before the values are written, replacing whatever service ID the caller passed.
                // CreateObject passes 0 for the child.
                parentGuid.ServiceID = CloudServiceManager.Single.Service.ID;
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }

            DataBaseType dataBaseType = DBHandler.Single.CurrentDBType;
            if (dataBaseType == DataBaseType.SqlServer)
            {
                // Only the SQL Server statement first checks for an existing row with the same
                // parent and child type IDs and IDs, without comparing service IDs, so repeating
                // the call there inserts nothing.
                sql = string.Format(
@"
                        if not exists (select 1 from Relation where ParentTypeID={0} and ParentID={1} and ChildTypeID={3} and ChildID={4})
                        begin
                        INSERT INTO [Relation]
                        ([ParentTypeID]
                        ,[ParentID]
                        ,[ParentServiceID]
                        ,[ChildTypeID]
                        ,[ChildID]
                        ,[ChildServiceID])
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3}
                        ,{4}
                        ,{5})
                        end"
                    , (int)parentGuid.TypeID
                    , parentGuid.ID
                    , parentGuid.ServiceID
                    , (int)childGuid.TypeID
                    , childGuid.ID
                    , childGuid.ServiceID);
            }
            else if (dataBaseType == DataBaseType.MySql)
            {
                // The MySQL statement inserts unconditionally and quotes identifiers with
                // backticks.
                sql = string.Format(
@"
                        INSERT INTO `Relation`
                        (`ParentTypeID`
                        ,`ParentID`
                        ,`ParentServiceID`
                        ,`ChildTypeID`
                        ,`ChildID`
                        ,`ChildServiceID`)
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3}
                        ,{4}
                        ,{5})"
                    , (int)parentGuid.TypeID
                    , parentGuid.ID
                    , parentGuid.ServiceID
                    , (int)childGuid.TypeID
                    , childGuid.ID
                    , childGuid.ServiceID);
            }
            else if (dataBaseType == DataBaseType.Access)
            {
                // The Access statement uses bracketed identifiers like SQL Server but inserts
                // unconditionally, with no existence check.
                sql = string.Format(
@"
                        INSERT INTO [Relation]
                        ([ParentTypeID]
                        ,[ParentID]
                        ,[ParentServiceID]
                        ,[ChildTypeID]
                        ,[ChildID]
                        ,[ChildServiceID])
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3}
                        ,{4}
                        ,{5})"
                       , (int)parentGuid.TypeID
                       , parentGuid.ID
                       , parentGuid.ServiceID
                       , (int)childGuid.TypeID
                       , childGuid.ID
                       , childGuid.ServiceID);
            }

            // The completion callback reports true when no exception came back. Otherwise it logs
            // the exception message and reports false. resultAction may be null.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("添加容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(false);
                    }
                }
            }, false);
        }

        /// <summary>
        /// 移除对象的所有容器关系
        /// </summary>
        /// <param name="childGuid"></param>
        public void RemoveRelation(IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Deletes every Relation row in which the object is either the parent or the child,
            // cutting it off from both its container and its own children in one statement. A
            // negative type ID is reported as success without a query.
            if ((int)childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                // When a cloud service is configured, its ID replaces the object's service ID, so
                // rows are matched on that service.
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }

            // The three placeholders appear twice: once for the parent columns and once for the
            // child columns.
            string sql = string.Format(
                @"DELETE FROM Relation
      WHERE (ParentTypeID = {0} and ParentID = {1} and ParentServiceID={2})
      or (ChildTypeID = {0} and ChildID = {1} and ChildServiceID={2})"
                , (int)childGuid.TypeID
                , childGuid.ID
                , childGuid.ServiceID);

            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("移除容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(false);
                    }
                }
            }, false);

        }

        /// <summary>
        /// 移除容器关系
        /// </summary>
        /// <param name="parentGuid"></param>
        /// <param name="childGuid"></param>
        public void RemoveRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            // Deletes only the single row linking this parent to this child. If either type ID is
            // negative, success is reported without a query.
            if ((int)childGuid.TypeID < 0 || (int)parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                parentGuid.ServiceID = CloudServiceManager.Single.Service.ID;
                childGuid.ServiceID = CloudServiceManager.Single.Service.ID;
            }

            // All six columns must match, including both service IDs, so rows stored under a
            // different service are left alone.
            string sql = string.Format(
                @"
            DELETE FROM Relation
            WHERE (ParentTypeID = {0} 
            and ParentID = {1}
            and ParentServiceID = {2})
            and (ChildTypeID = {3} 
            and ChildID = {4}
            and ChildServiceID = {5})"
                , (int)parentGuid.TypeID
                , parentGuid.ID
                , parentGuid.ServiceID
                , (int)childGuid.TypeID
                , childGuid.ID
                , childGuid.ServiceID);
            
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, exception) =>
            {
                if (exception == null)
                {
                    if (resultAction != null)
                    {
                        resultAction(true);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("移除容器关系出错, 原因: {0}", exception.Message), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(false);
                    }
                }
            }, false);
        }

        #endregion

        #region 内部操作对象操作
        /// <summary>
        /// 给父对象添加子对象
        /// </summary>
        /// <param name="parentGuid">父对象标识</param>
        /// <param name="childObject">子对象</param>
        /// <param name="resultAction">添加子对象之后返回的结果</param>
        public void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool, BaseObject> resultAction)
        {
            // Links childObject into the container named by parentGuid, first in memory and then
            // in storage: the child's identity is added to Childs, the child's Parent is set, and
            // the two objects are saved in turn. resultAction must not be null, since every path
            // calls it unchecked. On success it receives true and the saved container; on any
            // failure it receives false and null.
            if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container))
            {
                // Parents that are not containers, or whose type has no instance manager, fall
                // through to the false result at the end.
                if (BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out var instanceManager))
                {
                    // The cached parent is fetched asynchronously. The return below only stops the
                    // fall-through, and the real result is delivered from this callback.
                    instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, delegate (bool result, BaseObject parentObj)
                    {
                        if (result && parentObj != null)
                        {
                            (parentObj as Container).Childs.Add(childObject.Identity);
                            // RemoveChildIdentity later reads Parent to find this container again.
                            childObject.Parent = parentObj.Identity;

                            // The parent is saved before the child, so a failed child save is
                            // undone by removing the child from Childs and saving the parent
                            // again.
                            parentObj.Update(delegate (bool updateResult, string errorStr)
                            {
                                if (updateResult)
                                {
                                    // The parent's cache entry is replaced with the entity built
                                    // from the saved parent. That same entity is what the caller
                                    // finally receives.
                                    BaseObject tmpContainer = parentObj.SaveDataAsEntity();
                                    instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, tmpContainer);
                                    childObject.Update(delegate (bool updateResult2, string errorStr2)
                                    {
                                        if (updateResult2)
                                        {
                                            BaseObject tmpChildObjectLink = childObject.SaveDataAsEntity();
                                            // The child's entity is cached through the parent
                                            // type's instance manager, under the child's own type
                                            // ID and ID.
                                            instanceManager.UpdateCacheItem(childObject.Identity.TypeID, childObject.Identity.ID, tmpChildObjectLink);
                                            resultAction(updateResult2, tmpContainer);
                                        }
                                        else
                                        {
                                            (parentObj as Container).Childs.Remove(childObject.Identity);
                                            // Saves the parent again without the child. If this
                                            // save fails, the error is only logged; if it
                                            // succeeds, the cache receives the rolled-back
                                            // container.
                                            parentObj.Update(delegate (bool updateResult3, string errorStr3)
                                            {
                                                if (!updateResult3)
                                                {
                                                    Log.WriteLog(string.Format("回滚父节点：{0} 的子对象标识：{1}，原因：{2}", parentObj, childObject, errorStr3), LogLevel.Error);
                                                }
                                                else
                                                {
                                                    BaseObject tmpContainer2 = parentObj.SaveDataAsEntity();
                                                    instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, tmpContainer2);
                                                }

                                                // The caller receives false here whether or not the
                                                // rollback save worked.
                                                resultAction(updateResult2, null);
                                            });

                                        }
                                    });

                                }
                                else
                                {
                                    // If the parent could not be saved, the child is never saved
                                    // and the caller gets false.
                                    resultAction(updateResult, null);
                                }
                            });

                        }
                        else
                        {
                            resultAction(false, null);
                        }
                    });
                    return;
                }
            }
            resultAction(false, null);
        }

        /// <summary>
        /// 移除子对象不管结果
        /// </summary>
        /// <param name="childObj"></param>
        public void RemoveChildIdentity(BaseObject childObj, Action<bool, BaseObject> resultAction)
        {
            // Detaches childObj from the container recorded in its Parent and saves that
            // container. The result is true when there is nothing to detach, meaning no parent or
            // a parent that does not list the child. It is false for a null object, a parent type
            // that is not a container or has no instance manager, a parent missing from the cache,
            // or a failed save.
            if (childObj != null)
            {
                // An object whose Parent equals IdentityGUID.Empty is in no container, so there is
                // nothing to detach.
                if (childObj.Parent != IdentityGUID.Empty)
                {
                    IdentityGUID parentGuid = childObj.Parent;
                    if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container))
                    {
                        if (BaseObjectManager.TryGetInstanceManager(parentGuid.TypeID, out var instanceManager))
                        {
                            instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, delegate (bool result, BaseObject parentObj)
                            {
                                if (result && parentObj != null)
                                {
                                    HashSet<IdentityGUID> childHashSet = (parentObj as Container).Childs;
                                    // A child already absent from Childs, or a null Childs set,
                                    // needs no save.
                                    if (childHashSet != null && childHashSet.Contains(childObj.Identity))
                                    {
                                        childHashSet.Remove(childObj.Identity);
                                        // Childs is changed on the cached parent before saving. On
                                        // failure, the error is logged and the original childObj
                                        // is returned with false.
                                        parentObj.Update(delegate (bool updateResult, string errorMsg)
                                        {
                                            if (!updateResult)
                                            {
                                                Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：{0}", errorMsg), LogLevel.Error);
                                                resultAction(updateResult, childObj);
                                            }
                                            else
                                            {
                                                // On success, the container's cache entry is
                                                // refreshed and the caller receives the child's
                                                // SaveDataAsEntity result.
                                                BaseObject tmpContainer = parentObj.SaveDataAsEntity();
                                                instanceManager.UpdateCacheItem(parentGuid.TypeID, parentGuid.ID, tmpContainer);
                                                BaseObject tmpChildObj = childObj.SaveDataAsEntity();
                                                resultAction(updateResult, tmpChildObj);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        resultAction(true, childObj);
                                    }
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：未获取到父对象"), LogLevel.Error);
                                    resultAction(false, childObj);
                                }
                            });
                            // This return skips the false result below; the real result comes from
                            // the cache callback.
                            return;
                        }
                    }
                    resultAction(false, childObj);
                }
                else
                {
                    resultAction(true, childObj);
                }
            }
            else
            {
                resultAction(false, childObj);
            }
        }

        /// <summary>
        /// 检测对象是否可以创建
        /// </summary>
        /// <param name="baseObj"></param>
        /// <param name="resultAction"></param>
        private void CheckCreateObj(BaseObject baseObj, Action<YKTResultCode> resultAction)
        {

            // Only objects whose type derives from Organize are checked. Such an object is refused
            // with DATADOUBLE when any ObjectInfo row of an organize-related type already has the
            // same name. Every other type gets OK at once, and a failed query gives DBError.
            if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.Organize))
            {
                string strTotalUnitTypeIds = string.Empty;
                HashSet<ObjectType> childEntityIdHashSet = null;
                // The type IDs are joined with commas into an IN list. Child types with integer
                // values 5 and 7, for example, give "5,7". When no child types are found, Organize
                // alone is used.
                if (BaseObject.TryGetChildEntityID(ObjectType.Organize, out childEntityIdHashSet))
                {
                    //分公司对象的名称不能与分公司以及其子公司的名称相同
                    foreach (ObjectType chileTypeId in childEntityIdHashSet)
                    {
                        if (!string.IsNullOrEmpty(strTotalUnitTypeIds))
                        {
                            strTotalUnitTypeIds += ",";
                        }
                        strTotalUnitTypeIds += ((int)chileTypeId).ToString();
                    }
                }
                else
                {
                    strTotalUnitTypeIds = ((int)ObjectType.Organize).ToString();
                }

                // Single quotes are doubled so the name stays inside its string literal; it's
                // becomes it''s. A null name is treated as empty.
                string safeName = (baseObj.Name ?? string.Empty).Replace("'", "''");
                if (DBHandler.Single.CurrentDBType == DataBaseType.MySql)
                {
                    // MySQL also treats the backslash as an escape character inside string
                    // literals, so backslashes are doubled as well, after the quotes.
                    safeName = safeName.Replace("\\", "\\\\");
                }

                string sql = string.Format("select count(*) from ObjectInfo where TypeID in ({0}) and Name = '{1}'", strTotalUnitTypeIds, safeName);
                DBHandler.Single.DBService.ExcuteSqlQuery(sql, delegate (DataTable table, Exception seleceExc)
                {
                    if (seleceExc == null)
                    {
                        int count = 0;
                        // The count is read only when exactly one row comes back. Any other shape
                        // leaves it at 0, and creation is allowed.
                        if (table != null && table.Rows.Count == 1)
                        {
                            count = table.Rows[0][0].GetData<int>();
                        }

                        if (count > 0)
                        {
                            resultAction(YKTResultCode.DATADOUBLE);
                        }
                        else
                        {
                            resultAction(YKTResultCode.OK);
                        }
                    }
                    else
                    {
                        resultAction(YKTResultCode.DBError);
                    }
                }, false);
            }
            else
            {
                resultAction(YKTResultCode.OK);
            }

        }
        
        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="baseObj"></param>
        internal void DeleteObject(BaseObject baseObj, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            // Deletes baseObj from storage, then removes what is attached to it in this order:
            // listeners are notified, the matching device manager unregisters the device, all
            // Relation rows mentioning the object are deleted, and finally the cache entry is
            // removed. resultAction must not be null. It receives OK and baseObj on success, or
            // DBError and null when the storage delete or the relation removal fails.
            baseObj.Delete(delegate (bool rlt, string errMsg)
            {
                if (rlt)
                {
                    // The identity is captured once, so the relation removal and its error log use
                    // the same value.
                    IdentityGUID identityGuid = baseObj.Identity;
                    // Deletion is announced before the Relation rows are removed, so listeners
                    // hear of it even if the relation step fails later.
                    YKTNotificationManager.SingleInstance.NotifyDeleted(identityGuid);

                    // The device branches are exclusive, so at most one device manager is told of
                    // the deletion.
                    if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.MJNetDevice))
                    {
                        //如果是门禁控制器设备，需要将设置备信息注销
                        DeviceServerManager.Single.DeleteDevice(baseObj as MJNetDevice);
                    }
                    else if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.MJSerialPortDevice))
                    {
                        //如果是门禁控制器设备，需要将设置备信息注销
                        DeviceServerManager.Single.DeleteDevice(baseObj as MJSerialPortDevice);
                    }
                    else if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.Video))
                    {
                        IPCameraManager.Single.DeleteDevice(baseObj as Video);
                    }
                    else if (BaseObject.IsSubclassOf(baseObj.ObjectType, ObjectType.LED))
                    {
                        LEDManager.Single.DeleteDevice(baseObj as LED);
                    }
                    // The one-argument RemoveRelation removes rows in which the object is either
                    // the parent or the child.
                    RemoveRelation(identityGuid, delegate (bool deleteResult)
                    {
                        if (!deleteResult)
                        {
                            Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                            resultAction(YKTResultCode.DBError, null);
                        }
                        else
                        {
                            if (BaseObjectManager.TryGetInstanceManager(baseObj.ObjectType, out var instanceManager))
                            {
                                // The cache entry is removed only after the relation rows are
                                // gone.
                                instanceManager.DeleteCacheItem(baseObj.ObjectType, baseObj.ID);
                                instanceManager.DeleteCacheItem(baseObj.ObjectType, baseObj.ID, baseObj);
                            }

                            resultAction(YKTResultCode.OK, baseObj);

                        }
                    });

                }
                else
                {
                    resultAction(YKTResultCode.DBError, null);
                }
            });
        }

        /// <summary>
        /// 删除对象
        /// </summary>
        /// <param name="identityGuid"></param>
        internal void DeleteObject(Operator opt, IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction, int messageID)
        {
            //先从缓存中获取
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out var instanceManager))
            {
                // Deletes the object named by identityGuid. The object is fetched from its type's
                // cache, detached from its container by RemoveChildIdentity, and then removed by
                // the other DeleteObject overload. A failed detach stops with RemoveRelationError
                // before anything is deleted. A lookup that finds nothing is reported as OK,
                // together with whatever object the lookup returned.
                instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, delegate (bool result, BaseObject deleteObj)
                {
                    // The service ID is set before result is checked, whenever the lookup
                    // returned an object.
                    if (CloudServiceManager.Single.Service != null && deleteObj != null)
                    {
                        deleteObj.ServiceID = CloudServiceManager.Single.Service.ID;
                    }

                    if (result)
                    {
                        // The container link is removed before the delete, so a failure at this
                        // step leaves the object itself intact.
                        RemoveChildIdentity(deleteObj, delegate (bool removeResult, BaseObject newObj)
                        {
                            if (removeResult)
                            {
                                // The object passed on is the cached instance found above, with
                                // the service ID already stamped.
                                DeleteObject(deleteObj, resultAction, messageID);
                            }
                            else
                            {
                                resultAction(YKTResultCode.RemoveRelationError, null);
                            }
                        });
                    }
                    else
                    {
                        resultAction(YKTResultCode.OK, deleteObj);
                    }
                });
            }
            else
            {
                //找不到操作对象
                resultAction(YKTResultCode.ServiceError, null);

                // The error result is delivered before this log line is written.
                Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})失败, 原因: 没找到对象实例管理器", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
            }
        }

        /// <summary>
        /// 修改对象
        /// </summary>
        /// <param name="obj"></param>
        internal void ModifyObject(Operator opt, BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {

            // Saves changes to an object whose ID must already be in its type's cache. On success
            // the cache entry becomes obj, the caller receives OK with the new entity and the old
            // cached object, listeners are notified, and the matching network-controller, camera
            // or LED manager is refreshed from old to new. A missing operator, object or manager
            // gives ServiceError, an empty name gives NameIsNull, a cache miss gives
            // ObjectNotFound, and a failed save gives DBError.
            if (opt == null || obj == null)
            {
                // The log records which of the two inputs was null.
                Log.WriteLog(string.Format("设置对象失败, 原因: 操作员为空({0}); 对象为空({1})", opt == null, obj == null), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.ServiceError, null, null);
                }
                return;
            }

            // A null or empty name is refused before any lookup or save.
            if (string.IsNullOrEmpty(obj.Name))
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null, null);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                // When a cloud service is configured, obj is stamped with its ID before saving.
                obj.ServiceID = CloudServiceManager.Single.Service.ID;
            }

            if (BaseObjectManager.TryGetInstanceManager(obj.ObjectType, out var instanceManager))
            {
                // The cache lookup confirms the object exists and captures its old state for the
                // notification and the device refresh.
                instanceManager.TryGetCacheItem(obj.ObjectType, obj.ID, delegate (bool result, BaseObject oldObject)
                {
                    if (result)
                    {
                        // objCopy refers to the same instance as obj, so Update saves the caller's
                        // object and the cache then holds that object.
                        BaseObject objCopy = obj;
                        objCopy.Update(delegate (bool result2, string errMsg2)
                        {
                            if (result2)
                            {
                                // The cache is updated only after a successful save, so a failed
                                // Update leaves the old object in the cache.
                                instanceManager.UpdateCacheItem(obj.ObjectType, obj.ID, objCopy);

                                // Notification and the device refresh sit inside this check, so
                                // they run only when a callback was given.
                                if (resultAction != null)
                                {
                                    BaseObject newObj = objCopy.SaveDataAsEntity();
                                    resultAction(YKTResultCode.OK, newObj, oldObject);
                                    // The caller hears of success before listeners are notified
                                    // and devices are refreshed.
                                    YKTNotificationManager.SingleInstance.NotifyModified(oldObject, newObj);

                                    //如果是门禁控制器设备，需要刷新设置备信息
                                    if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.MJNetDevice))
                                    {
                                        // The device kind is chosen from the old object's type,
                                        // and the manager receives both the old and the new object
                                        // cast to that kind.
                                        DeviceServerManager.Single.ModifyDevice(oldObject as MJNetDevice, newObj as MJNetDevice);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.Video))
                                    {
                                        IPCameraManager.Single.ModifyDevice(oldObject as Video, newObj as Video);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.LED))
                                    {
                                        LEDManager.Single.ModifyDevice(oldObject as LED, newObj as LED);

                                    }
                                }
                            }
                            else
                            {
                                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);
                                if (resultAction != null)
                                {
                                    resultAction(YKTResultCode.DBError, null, null);
                                }
                            }
                        });
                    }
                    else
                    {
                        // A cache miss means nothing was saved; an object must already exist
                        // before it can be modified.
                        Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 对象不存在", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ObjectNotFound, null, null);
                        }
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象管理器", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);

                if (resultAction != null)
                {
                    resultAction(YKTResultCode.ServiceError, null, null);
                }
            }

        }

        /// <summary>
        /// 修改对象
        /// </summary>
        /// <param name="obj"></param>
        internal void ModifyObject(BaseObject obj, Action<YKTResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {

            // Follows the same flow as the overload that takes an operator, minus the operator and
            // null checks. obj must not be null, because its Name is read first.
            if (string.IsNullOrEmpty(obj.Name))
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null, null);
                }
                return;
            }

            if (CloudServiceManager.Single.Service != null)
            {
                obj.ServiceID = CloudServiceManager.Single.Service.ID;
            }

            if (BaseObjectManager.TryGetInstanceManager(obj.ObjectType, out var instanceManager))
            {
                instanceManager.TryGetCacheItem(obj.ObjectType, obj.ID, delegate (bool result, BaseObject oldObject)
                {
                    if (result)
                    {
                        BaseObject objCopy = obj;
                        objCopy.Update(delegate (bool result2, string errMsg2)
                        {
                            if (result2)
                            {
                                // As above, the cache takes the caller's own object only after the
                                // save succeeds.
                                instanceManager.UpdateCacheItem(obj.ObjectType, obj.ID, objCopy);

                                if (resultAction != null)
                                {
                                    // As in the other overload, notification and the device
                                    // refresh happen only when a callback is given.
                                    BaseObject newObj = objCopy.SaveDataAsEntity();
                                    resultAction(YKTResultCode.OK, newObj, oldObject);
                                    YKTNotificationManager.SingleInstance.NotifyModified(oldObject, newObj);

                                    //如果是门禁控制器设备，需要刷新设置备信息
                                    if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.MJNetDevice))
                                    {
                                        DeviceServerManager.Single.ModifyDevice(oldObject as MJNetDevice, newObj as MJNetDevice);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.Video))
                                    {
                                        IPCameraManager.Single.ModifyDevice(oldObject as Video, newObj as Video);
                                    }
                                    else if (BaseObject.IsSubclassOf(oldObject.ObjectType, ObjectType.LED))
                                    {
                                        LEDManager.Single.ModifyDevice(oldObject as LED, newObj as LED);

                                    }
                                }
                            }
                            else
                            {
                                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);
                                if (resultAction != null)
                                {
                                    resultAction(YKTResultCode.DBError, null, null);
                                }
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 对象不存在", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ObjectNotFound, null, null);
                        }
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象管理器", obj.TypeID, obj.ID, obj.Name), LogLevel.Error);

                if (resultAction != null)
                {
                    resultAction(YKTResultCode.ServiceError, null, null);
                }
            }

        }

        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="containerIdentity"></param>
        /// <param name="baseObject"></param>
        internal void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Creates baseObject inside the container containerIdentity. The steps run as a strict
            // chain, each in the previous step's callback: name check, CheckCreateObj, a new ID
            // from ObjectIDManager, insert, AddChildIdentity, AddRelation. If a linking step
            // fails, the inserted record is deleted again and DBError is reported. After success
            // the object is cached and announced. Controllers, cameras and LED screens are also
            // registered with their device managers, and controllers first have their door objects
            // created through recursive calls.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }
                return;
            }

            // CheckCreateObj may answer asynchronously, so everything after it lives in its
            // callback. A refusal code such as DATADOUBLE is passed straight to the caller.
            CheckCreateObj(baseObject, delegate (YKTResultCode checkResultCode)
            {
                if (checkResultCode.IsOK())
                {
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out var instanceManager))
                    {
                        // The ID is allocated before the insert. If no ID can be allocated,
                        // nothing is written and ServiceError is reported.
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out int id))
                        {
                            baseObject.ID = id;

                            if (CloudServiceManager.Single.Service != null)
                            {
                                baseObject.ServiceID = CloudServiceManager.Single.Service.ID;
                            }

                            // The insert happens before the object is linked to its container,
                            // which is why the later failure branches delete the record again.
                            baseObject.Insert(delegate (bool rlt, string errMsg)
                            {
                                if (rlt)
                                {
                                    // AddChildIdentity adds the new identity to the container's
                                    // Childs, sets Parent and saves both objects. parentObj is the
                                    // saved container entity that the notifications below use.
                                    AddChildIdentity(containerIdentity, baseObject, delegate (bool addChildResult, BaseObject parentObj)
                                    {
                                        if (addChildResult)
                                        {
                                            // The child identity is built with service ID 0.
                                            // AddRelation replaces it with the configured
                                            // service's ID when one exists; otherwise 0 is stored.
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), delegate (bool addResult)
                                            {
                                                if (addResult)
                                                {
                                                    // obj is the entity form cached for types that are
                                                    // not devices. The device branches cache baseObject
                                                    // itself.
                                                    BaseObject obj = baseObject.SaveDataAsEntity();

                                                    if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJNetDevice))
                                                    {
                                                        //新建用来显示到列表上，新建完成后还要把具体信息添加到设备信息中
                                                        HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                        List<BaseObject> doorObjList = new List<BaseObject>();

                                                        MJNetDevice tmpMj = baseObject as MJNetDevice;
                                                        // CreateDoorList supplies the controller's door
                                                        // objects, which are then created as children of the
                                                        // controller.
                                                        List<BaseObject> childObjList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        if (childObjList != null && childObjList.Count > 0)
                                                        {
                                                            // AsynForeachList moves to the next door only when
                                                            // nextAction is called, so doors are created in
                                                            // order and the final delegate runs after the last
                                                            // door.
                                                            Selnetix.Comm.CommFunction.AsynForeachList(childObjList,
                                                                delegate (BaseObject doorItem, Action nextAction)
                                                                {

                                                                    // Each door goes through this same method with the
                                                                    // controller as its container, so it is checked,
                                                                    // given an ID, inserted and linked like any other
                                                                    // object.
                                                                    CreateObject(tmpMj.Identity,
                                                                                 doorItem,
                                                                                 delegate (YKTResultCode resultCode, BaseObject newObject)
                                                                                 {
                                                                                     // The door's result code is not checked. A failed
                                                                                     // door passes a null object and is skipped.
                                                                                     if (newObject != null)
                                                                                     {
                                                                                         doorObjList.Add(newObject);

                                                                                         identityList.Add(newObject.Identity);
                                                                                         // Each created door is cached right away through the
                                                                                         // controller type's instance manager.
                                                                                         instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);
                                                                                     }
                                                                                     nextAction();
                                                                                 });

                                                                },
                                                                delegate ()
                                                                {
                                                                    // The controller's Childs set is replaced with the
                                                                    // identities of the doors that were actually
                                                                    // created, and only then is the controller cached.
                                                                    tmpMj.Childs = identityList;
                                                                    instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                    // The container is told about the controller before
                                                                    // the controller's doors are announced.
                                                                    YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                                    doorObjList.ForEach(c => { YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c); });
                                                                    
                                                                    if (resultAction!= null)
                                                                    {
                                                                        resultAction(YKTResultCode.OK, tmpMj);
                                                                    }

                                                                    // The device is registered with DeviceServerManager
                                                                    // after the caller has already received OK.
                                                                    DeviceServerManager.Single.AddDevice(tmpMj);
                                                                });

                                                        }
                                                        else
                                                        {
                                                            // With no doors, the controller is cached with an
                                                            // empty Childs set and registered the same way.
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);

                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK, tmpMj);
                                                            }

                                                            DeviceServerManager.Single.AddDevice(tmpMj);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.MJSerialPortDevice))
                                                    {
                                                        //新建用来显示到列表上，新建完成后还要把具体信息添加到设备信息中
                                                        HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                        List<BaseObject> doorObjList = new List<BaseObject>();

                                                        MJSerialPortDevice tmpMj = baseObject as MJSerialPortDevice;
                                                        List<BaseObject> childObjList = DeviceServerManager.Single.CreateDoorList(tmpMj);
                                                        // Count is read directly, so CreateDoorList must
                                                        // return a list, possibly empty, for serial-port
                                                        // devices.
                                                        if (childObjList.Count > 0)
                                                        {
                                                            Selnetix.Comm.CommFunction.AsynForeachList(childObjList,
                                                                delegate (BaseObject doorItem, Action nextAction)
                                                                {

                                                                    // Serial-port doors are created in order as children
                                                                    // of the device, just like network-controller doors.
                                                                    CreateObject(tmpMj.Identity,
                                                                                 doorItem,
                                                                                 delegate (YKTResultCode resultCode, BaseObject newObject)
                                                                                 {
                                                                                     if (newObject != null)
                                                                                     {
                                                                                         doorObjList.Add(newObject);

                                                                                         identityList.Add(newObject.Identity);
                                                                                         instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);
                                                                                     }
                                                                                     nextAction();
                                                                                 });

                                                                },
                                                                delegate ()
                                                                {
                                                                    tmpMj.Childs = identityList;
                                                                    instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                                    YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                                    doorObjList.ForEach(c => { YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c); });


                                                                    if (resultAction != null)
                                                                    {
                                                                        resultAction(YKTResultCode.OK, tmpMj);
                                                                    }
                                                                    DeviceServerManager.Single.AddDevice(tmpMj);
                                                                });

                                                        }
                                                        else
                                                        {
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                            if (resultAction != null)
                                                            {
                                                                resultAction(YKTResultCode.OK, tmpMj);
                                                            }
                                                            DeviceServerManager.Single.AddDevice(tmpMj);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Video))
                                                    {
                                                        Video tmpMj = baseObject as Video;
                                                        // Cameras are registered with IPCameraManager before
                                                        // caching. The cache key comes from obj, while the
                                                        // cached value is baseObject cast to Video.
                                                        IPCameraManager.Single.AddDevice(tmpMj);
                                                        instanceManager.AddCacheItem(obj.ObjectType, obj.ID, tmpMj);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, tmpMj);
                                                        }
                                                    }
                                                    else if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.LED))
                                                    {
                                                        LED tmpMj = baseObject as LED;
                                                        // LED screens follow the same order as cameras,
                                                        // using LEDManager.
                                                        LEDManager.Single.AddDevice(tmpMj);
                                                        instanceManager.AddCacheItem(obj.ObjectType, obj.ID, tmpMj);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, tmpMj);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // All other types cache the entity obj and hand that
                                                        // entity to the caller.
                                                        instanceManager.AddCacheItem(obj.ObjectType, obj.ID, obj);
                                                        YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, obj);
                                                        if (resultAction != null)
                                                        {
                                                            resultAction(YKTResultCode.OK, obj);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // The relation row could not be written, so the
                                                    // record is deleted with no callback, and the
                                                    // outcome of that delete is not checked.
                                                    baseObject.Delete(null);
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            // AddChildIdentity failed after its own rollback, so
                                            // the inserted record is deleted again.
                                            baseObject.Delete(null);
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    // The insert failed and nothing else was written, so only the
                                    // log entry and DBError remain.
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                            return;
                        }
                        else
                        {
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                            if (resultAction != null)
                            {
                                resultAction(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ServiceError, null);
                        }
                    }

                }
                else
                {

                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);

                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }

        /// <summary>
        /// 创建对象-针对BH设备初始化处理，创建完成后初始化设备，监听设备
        /// </summary>
        /// <param name="containerIdentity"></param>
        /// <param name="baseObject"></param>
        internal void CreateObjectForBHDevice(IdentityGUID containerIdentity, BHCommDevice baseObject, BLInitDeviceInfo bLInitDeviceInfo, Action<YKTResultCode, BaseObject> resultAction)
        {

            // Creates a BH communication device the way CreateObject creates a network controller.
            // The door list comes from CreateDoorList with bLInitDeviceInfo, and the caller is
            // answered only after DeviceServerManager.AddDevice reports completion. The
            // validation, ID, insert, container and relation steps, and their failure codes,
            // follow the same order as in CreateObject.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }
                return;
            }

            CheckCreateObj(baseObject, delegate (YKTResultCode checkResultCode)
            {
                if (checkResultCode.IsOK())
                {
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out var instanceManager))
                    {
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out int id))
                        {
                            baseObject.ID = id;

                            baseObject.Insert(delegate (bool rlt, string errMsg)
                            {
                                if (rlt)
                                {
                                    AddChildIdentity(containerIdentity, baseObject, delegate (bool addChildResult, BaseObject parentObj)
                                    {
                                        if (addChildResult)
                                        {
                                            // As in CreateObject, the relation row is written only
                                            // after the in-memory container link has been saved.
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), delegate (bool addResult)
                                            {
                                                if (addResult)
                                                {
                                                    baseObject.SaveDataAsEntity();

                                                    //新建用来显示到列表上，新建完成后还要把具体信息添加到设备信息中
                                                    HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                    List<BaseObject> doorObjList = new List<BaseObject>();

                                                    // BHCommDevice is assignable to MJNetDevice, so the
                                                    // device goes through the controller handling: its
                                                    // doors are created in order, Childs is replaced
                                                    // with the created doors, and the device is cached
                                                    // and then announced.
                                                    MJNetDevice tmpMj = baseObject;
                                                    List<BaseObject> childObjList = DeviceServerManager.Single.CreateDoorList(tmpMj, bLInitDeviceInfo);
                                                    // The door list goes to AsynForeachList without a
                                                    // null or count check, so CreateDoorList must return
                                                    // a list here.
                                                    Selnetix.Comm.CommFunction.AsynForeachList(childObjList,
                                                        delegate (BaseObject doorItem, Action nextAction)
                                                        {

                                                            CreateObject(tmpMj.Identity,
                                                                         doorItem,
                                                                         delegate (YKTResultCode resultCode, BaseObject newObject)
                                                                         {
                                                                             if (newObject != null)
                                                                             {
                                                                                 doorObjList.Add(newObject);

                                                                                 identityList.Add(newObject.Identity);
                                                                                 instanceManager.AddCacheItem(newObject.ObjectType, newObject.ID, newObject);
                                                                             }
                                                                             nextAction();
                                                                         });

                                                        },
                                                        delegate ()
                                                        {
                                                            tmpMj.Childs = identityList;
                                                            instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                            YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                            doorObjList.ForEach(c => { YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c); });

                                                            // The caller's OK is sent from AddDevice's
                                                            // completion callback. isOK is not examined, so OK
                                                            // is reported either way.
                                                            DeviceServerManager.Single.AddDevice(tmpMj, isOK =>
                                                            {
                                                                if (resultAction != null)
                                                                {
                                                                    resultAction(YKTResultCode.OK, tmpMj);
                                                                }
                                                            });

                                                        });
                                                }
                                                else
                                                {
                                                    // On a relation failure the inserted record is
                                                    // deleted without waiting, as in CreateObject.
                                                    baseObject.Delete(null);
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            baseObject.Delete(null);
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                            return;
                        }
                        else
                        {
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                            if (resultAction != null)
                            {
                                resultAction(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ServiceError, null);
                        }
                    }

                }
                else
                {

                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);

                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }


        /// <summary>
        /// 创建对象-针对CU5816A设备初始化处理，创建完成后初始化设备，监听设备
        /// </summary>
        /// <param name="containerIdentity"></param>
        /// <param name="baseObject"></param>
        internal void CreateObjectForCU5816ADevice(IdentityGUID containerIdentity, CU5816A baseObject, CU5816InitDeviceInfo cu5816InitDeviceInfo, Action<YKTResultCode, BaseObject> resultAction)
        {

            // Creates a CU5816A device through the same validation, ID, insert and linking chain
            // as CreateObject, but with no door objects. The device is cached with an empty Childs
            // set, announced to its container and returned as OK, and only then registered with
            // DeviceServerManager.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(YKTResultCode.NameIsNull, null);
                }
                return;
            }

            CheckCreateObj(baseObject, delegate (YKTResultCode checkResultCode)
            {
                if (checkResultCode.IsOK())
                {
                    if (BaseObjectManager.TryGetInstanceManager(baseObject.ObjectType, out var instanceManager))
                    {
                        if (ObjectIDManager.Single.TryGetObjectID(baseObject.ObjectType, out int id))
                        {
                            baseObject.ID = id;

                            baseObject.Insert(delegate (bool rlt, string errMsg)
                            {
                                if (rlt)
                                {
                                    AddChildIdentity(containerIdentity, baseObject, delegate (bool addChildResult, BaseObject parentObj)
                                    {
                                        if (addChildResult)
                                        {
                                            AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, 0), delegate (bool addResult)
                                            {
                                                if (addResult)
                                                {
                                                    baseObject.SaveDataAsEntity();

                                                    //新建用来显示到列表上，新建完成后还要把具体信息添加到设备信息中
                                                    HashSet<IdentityGUID> identityList = new HashSet<IdentityGUID>();
                                                    List<BaseObject> doorObjList = new List<BaseObject>();

                                                    MJNetDevice tmpMj = baseObject;
                                                    // The device gets an empty Childs set before
                                                    // caching, so no door identities are recorded for
                                                    // it.
                                                    tmpMj.Childs = identityList;
                                                    instanceManager.AddCacheItem(tmpMj.ObjectType, tmpMj.ID, tmpMj);
                                                    YKTNotificationManager.SingleInstance.NotifyAdded(parentObj, tmpMj);
                                                    doorObjList.ForEach(c => { YKTNotificationManager.SingleInstance.NotifyAdded(tmpMj, c); });

                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.OK, tmpMj);
                                                    }

                                                    // Registration happens after the caller has received
                                                    // OK, as in CreateObject.
                                                    DeviceServerManager.Single.AddDevice(tmpMj);
                                                }
                                                else
                                                {
                                                    baseObject.Delete(null);
                                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                                    if (resultAction != null)
                                                    {
                                                        resultAction(YKTResultCode.DBError, null);
                                                    }
                                                }
                                            });
                                        }
                                        else
                                        {
                                            baseObject.Delete(null);
                                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加子对象失败", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                            if (resultAction != null)
                                            {
                                                resultAction(YKTResultCode.DBError, null);
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                                    if (resultAction != null)
                                    {
                                        resultAction(YKTResultCode.DBError, null);
                                    }
                                }
                            });
                            return;
                        }
                        else
                        {
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                            if (resultAction != null)
                            {
                                resultAction(YKTResultCode.ServiceError, null);
                            }
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器", baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);

                        if (resultAction != null)
                        {
                            resultAction(YKTResultCode.ServiceError, null);
                        }
                    }

                }
                else
                {

                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", baseObject.TypeID, baseObject.ID, baseObject.Name, checkResultCode), LogLevel.Error);

                    if (resultAction != null)
                    {
                        resultAction(checkResultCode, null);
                    }
                }
            });
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="identityGuid"></param>
        internal void GetObject(Operator opt, IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction)
        {
            // Without a callback the request is dropped silently, and without an operator the
            // caller gets NOPrivilege.
            if (resultAction == null)
            {
                return;
            }

            if (opt == null)
            {
                resultAction(YKTResultCode.NOPrivilege, null);
                return;
            }

            // The operator is checked only for presence; the lookup itself is shared with the
            // overload below.
            GetObject(identityGuid, resultAction);
        }

        /// <summary>
        /// 获取对象
        /// </summary>
        /// <param name="identityGuid"></param>
        internal void GetObject(IdentityGUID identityGuid, Action<YKTResultCode, BaseObject> resultAction)
        {
            //先从缓存中获取
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out var instanceManager))
            {
                // Looks the object up only in its type's cache. A hit returns OK with the entity
                // made by SaveDataAsEntity, and a miss returns ObjectNotFound. A type with no
                // instance manager is logged and returns ServiceError. resultAction must not be
                // null.
                instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, delegate (bool result, BaseObject getObject)
                {
                    if (result)
                    {
                        resultAction(YKTResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        resultAction(YKTResultCode.ObjectNotFound, null);
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error);
                resultAction(YKTResultCode.ServiceError, null);
            }
        }

        /// <summary>
        /// 获取container的孩子对象全部信息
        /// </summary>
        /// <param name="containerIdentity"></param>
        public static void GetObjectToChilds(IdentityGUID containerIdentity, HashSet<ObjectType> includeTypeList, Action<YKTResultCode, Dictionary<ObjectType, List<BaseObject>>> resultAction)
        {
            // Loads the full child objects of a container from the database, grouped by child
            // type. It reads the container's Relation rows, groups the child IDs by type, and then
            // runs one query per type, one type at a time, against the table that holds that type,
            // filling a new object for each row. The callback receives OK with the dictionary,
            // which is empty when the container has no children.
            Dictionary<ObjectType, List<BaseObject>> childObjDic = new Dictionary<ObjectType, List<BaseObject>>();

            string typeIds = string.Empty;
            // includeTypeList must not be null. Each type's integer value is followed by a comma
            // and the trailing comma is cut off, so types with values 3 and 9 give "3,9". An empty
            // set means no type filter.
            includeTypeList.ToList().ForEach(c => { typeIds += string.Format("{0},", (int)c); });
            if (!string.IsNullOrWhiteSpace(typeIds))
            {
                typeIds = typeIds.Substring(0, typeIds.Length - 1);
            }

            string sql = string.Empty;
            // The Relation table is queried, with the type filter when one is given. Both queries
            // select the ChildServiceID column, which the row loop below reads.
            if (string.IsNullOrWhiteSpace(typeIds))
            {

                sql = string.Format(@"select 
                        ChildTypeID
                        ,ChildID
                        ,ChildServiceID from Relation 
                        where ParentTypeID = {0} and ParentID = {1} and ParentServiceID = {2}",
                        (int)containerIdentity.TypeID,
                        containerIdentity.ID,
                        containerIdentity.ServiceID);

            }
            else
            {
                sql = string.Format(@"select 
                        ChildTypeID
                        ,ChildID,ChildServiceID from Relation 
                        where ParentTypeID = {0} and ParentID = {1} and ParentServiceID = {2} and ChildTypeID in ({3})"
                                                        , (int)containerIdentity.TypeID
                                                        , containerIdentity.ID
                                                        , containerIdentity.ServiceID
                                                        , typeIds);
            }

            DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
            {
                if (exception == null)
                {
                    if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                    {
                        // Rows are grouped by child type into sets of identities. GetData converts
                        // each column value to the requested type.
                        Dictionary<ObjectType, HashSet<IdentityGUID>> childIdentityGuid = new Dictionary<ObjectType, HashSet<IdentityGUID>>();
                        foreach (DataRow item in dataTable.Rows)
                        {
                            ObjectType childTypeID = item["ChildTypeID"].GetData<ObjectType>();
                            int childID = item["ChildID"].GetData<int>();
                            int childServiceID = item["ChildServiceID"].GetData<int>();
                            if (!childIdentityGuid.ContainsKey(childTypeID))
                            {
                                childIdentityGuid.Add(childTypeID, new HashSet<IdentityGUID>() { new IdentityGUID(childTypeID, childID, childServiceID) });
                            }
                            else
                            {
                                childIdentityGuid[childTypeID].Add(new IdentityGUID(childTypeID, childID, childServiceID));
                            }
                        }

                        // Types are processed one after another: each group's query must call
                        // nextAction before the next group starts, and the final delegate returns
                        // the dictionary.
                        Selnetix.Comm.CommFunction.AsynForeachList(childIdentityGuid.ToList(), (item, nextAction) =>
                        {
                            string sqlOther = string.Empty;
                            string ids = string.Empty;
                            ObjectType currentType = item.Key;
                            item.Value.ToList().ForEach(c => { ids += string.Format("{0},", c.ID); });
                            // Each group was created with at least one identity, so the string is
                            // never empty when the trailing comma is removed. IDs 4, 8 and 15 give
                            // "4,8,15".
                            ids = ids.Substring(0, ids.Length - 1);

                            // The first matching branch picks the table. Personnel lists its
                            // columns explicitly, and cards, network devices, serial-port devices
                            // and doors have their own tables. Any other type with an instance
                            // manager reads ObjectInfo; Group subclasses read ObjectInfo only when
                            // their type has no manager. A type that matches no branch leaves
                            // sqlOther empty and is skipped.
                            if (BaseObject.IsSubclassOf(item.Key, ObjectType.Personnel))
                            {
                                // The service ID of the group's first identity is used for the
                                // whole group, so rows of this type stored under another service
                                // are not found.
                                sqlOther = string.Format(@"SELECT ID,
    ParentType,
    ParentID,
    Name,
    Sex,
    PhoneNumber,
    CredentialsType,
    CredentialsNum,
    Location,
    Email,
    Birthday,
    Nationality,
    NativePlace,
    Nation,
    PoliticalStatus,
    Household,
    RegisteredResidence,
    IssuingAuthority,
    Education,
    AcademicDegree,
    GraduateTime,
    GraduateSchool,
    UseCardPwd,
    UseAttendance,
    Password,
    ClassesID,
    CreateDateTime,
    ModifyDateTime,
    Remark,
    ServiceID,
    UseFaceRecognition,
    FaceID,
    MachineID,
    FeatureType,
    MachinePrivilege,
    PasswordData,
    CardNoData,
    FingerData,
    FaceData,
    PCode,
    ExData
FROM personnel where ID in ({0}) and serviceID = {1}", ids, item.Value.First().ServiceID);
                            }
                            else if (BaseObject.IsSubclassOf(item.Key, ObjectType.Card))
                            {
                                sqlOther = string.Format(@"select * from CardInfo where ID in ({0}) and serviceID = {1}", ids, item.Value.First().ServiceID);
                            }
                            else if (BaseObject.IsSubclassOf(item.Key, ObjectType.MJNetDevice))
                            {
                                // Device and door queries also filter on TypeID, taken from the
                                // group's first identity, which equals the group key.
                                sqlOther = string.Format(@"select * from NetDevice where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                            }
                            else if (BaseObject.IsSubclassOf(item.Key, ObjectType.MJSerialPortDevice))
                            {
                                sqlOther = string.Format(@"select * from SPDevice where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                            }
                            else if (BaseObject.IsSubclassOf(item.Key, ObjectType.Door))
                            {
                                sqlOther = string.Format(@"select * from Door where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                            }
                            else if (BaseObjectManager.TryGetInstanceManager(item.Key, out var manager))
                            {
                                // The manager is used only to check that the type has an instance
                                // manager.
                                if (manager != null)
                                {
                                    sqlOther = string.Format(@"select * from ObjectInfo where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                                }
                            }
                            else if (BaseObject.IsSubclassOf(item.Key,ObjectType.Group))
                            {
                                sqlOther = string.Format(@"select * from ObjectInfo where ID in ({0}) and serviceID = {1} and TypeID = {2}", ids, item.Value.First().ServiceID, (int)item.Value.First().TypeID);
                            }

                            if (!string.IsNullOrWhiteSpace(sqlOther))
                            {
                                // The error result of this query is not examined. A failed or
                                // empty query adds nothing for the type, and the loop moves on.
                                DBHandler.Single.DBService.ExcuteSqlQuery(sqlOther, (dataTable2, exception2) =>
                                {
                                    if (dataTable2 != null && dataTable2.Rows != null && dataTable2.Rows.Count > 0)
                                    {
                                        foreach (DataRow childRow in dataTable2.Rows)
                                        {
                                            // Each row becomes a new object of the relation's
                                            // child type. The object is added under that type only
                                            // if FillObject reports success.
                                            BaseObject newObj = BaseObject.Create(currentType);
                                            newObj.FillObject(childRow, (isOK, errStr) =>
                                            {
                                                if (isOK)
                                                {
                                                    if (!childObjDic.ContainsKey(currentType))
                                                    {
                                                        childObjDic.Add(currentType, new List<BaseObject>() { newObj });
                                                    }
                                                    else
                                                    {
                                                        childObjDic[currentType].Add(newObj);
                                                    }
                                                }
                                            });
                                        }
                                    }

                                    // nextAction is called once every row of the group has been
                                    // handed to FillObject.
                                    nextAction();
                                }, false);
                            }
                            else
                            {
                                nextAction();
                            }
                        }, () => { resultAction(YKTResultCode.OK, childObjDic); });
                    }
                    else
                    {
                        // A container with no children yields Succeed with an empty dictionary.
                        // Only a failed relation query returns DBError.
                        resultAction(YKTResultCode.OK, childObjDic);
                    }
                }
                else
                {
                    // The relation query failed, and the dictionary passed along is still empty.
                    resultAction(YKTResultCode.DBError, childObjDic);
                }
            }, false);
        }

        #endregion
    }
}
