/*
 * Manages one cloud connection: it records who logged in on it, sends message bags and
 * multi-packet replies through the communicator, and creates, reads, changes and deletes objects
 * in the database and object cache. Storage work runs through nested callbacks, so a result is
 * reported only when the innermost step calls back. Two parallel families exist. The plain methods
 * link objects in the Relation table by type, ID and ServiceID. The Cloud variants use
 * RelationCloud with type and ID only, and raise added, modified and deleted notifications.
 * Creation inserts the object before linking it, and deletion removes the object before unlinking
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;

using Selnetix.Cloud.Comm;
using Selnetix.Cloud.DBManager;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Handler.MessageBagProcessor;

namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// Results are reported through callbacks, not return values. Some methods null-check the
    /// callback, but AddChildIdentity, RemoveChildIdentity and the identity-only GetObject
    /// overloads call it directly, so it must not be null there.
    /// </summary>
    public class YKTServiceHandler : CommunicationHandler
    {
        public YKTServiceHandler(CloudCommunication maxCommunicator)
            : base(maxCommunicator)
        {
            // Every handler starts as Unknown; only code in this assembly can change it, because
            // the setter is internal.
            this.LoginType = CloudLoginType.Unknown;
            // The handler subscribes here so that it can detach itself when this connection
            // closes.
            maxCommunicator.Closed += new EventHandler<EventArgs>(maxCommunicator_Closed);
        }

        void maxCommunicator_Closed(object sender, EventArgs e)
        {
            var comm = sender as CloudCommunication;
            // Removing the handler drops the delegate the communicator's event holds on this
            // handler, so a later Closed raise will not call it again.
            comm.Closed -= maxCommunicator_Closed;
        }

        public string UserName
        {
            get
            {
                // A logged-in service takes priority: when both LoginService and LoginOperator are
                // set, the service's Name is returned.
                if (this.LoginService != null)
                {
                    return this.LoginService.Name;
                }
                if (this.LoginOperator != null)
                {
                    return this.LoginOperator.Name;
                }
                return string.Empty;
            }
        }

        public bool HasLogin
        {
            get
            {
                // Derived only from UserName, so a login whose Name is null or empty counts as not
                // logged in.
                return !string.IsNullOrEmpty(this.UserName);
            }
        }

        public CloudLoginType LoginType { get; internal set; }
        /// <summary>
        /// Either this or LoginOperator, set with a non-empty Name, makes HasLogin true; the
        /// setters are public, so login code outside this class fills them.
        /// </summary>
        public YKTService LoginService { get; set; }
        public Operator LoginOperator { get; set; }

        protected override void RegisterMsgHandler()
        {
            // Each processor returned by AssemblyHelper.Reflex is registered under its own MsgID,
            // so adding a BaseMessageBagProcessor subclass that Reflex finds is enough to handle a
            // new message ID.
            var msgBagProcessorList = AssemblyHelper.Reflex<BaseMessageBagProcessor>();
            msgBagProcessorList.ForEach(c => this.RegisterMessageBagProcessor(c.MsgID, c));
        }

        /// <summary>
        /// 保持连接
        /// </summary>
        public void KeepAlive()
        {
            var keepAliveBag = new CloudMessageBag(CloudMessageID.Cloud_0x00000018);
            var communicator = this.Communicator;
            if (communicator != null)
            {
                if (communicator != null && communicator.IsOpen)
                {
                    // Only a Timeout result in the callback acts; any other result code the peer
                    // sends back is left alone.
                    communicator.SendMessageBag(keepAliveBag, (comm, msgRnd, msgRst) =>
                        {
                            if (msgRnd.Head.ResultCode == CloudResultCode.Timeout)
                            {
                                // An unanswered keep-alive closes the connection. The error log
                                // includes ServiceGuid only when a service, rather than an
                                // operator or nobody, is logged in.
                                this.Communicator.Close();
                                if (this.LoginService != null)
                                {
                                    Log.WriteLog(string.Format("发送心跳包 客户端未回应 强制关闭该连接！服务标识：{0}", this.LoginService.ServiceGuid), LogLevel.Error);
                                }
                                else
                                {
                                    Log.WriteLog(string.Format("发送心跳包 客户端未回应 强制关闭该连接！"), LogLevel.Error);
                                }
                            }
                        }, 100000);
                }
            }
        }
        /// <summary>
        /// Returns the communicator's own result, or 0 when there is no communicator. The callback
        /// variant passes the same 100000 wait value that KeepAlive uses.
        /// </summary>
        public int SendMessageBag(CloudMessageBag bag, SendBagCallback callback)
        {
            int operateFlag = 0;
            var communicator = this.Communicator;
            if (communicator != null)
            {
                operateFlag = communicator.SendMessageBag(bag, callback, 100000);
            }
            return operateFlag;
        }

        /// <summary>
        /// This variant passes no callback and no wait value. Like the callback overload, it
        /// returns 0 when the communicator is null.
        /// </summary>
        public int SendMessageBag(CloudMessageBag bag)
        {
            int operateFlag = 0;
            var communicator = this.Communicator;
            if (communicator != null)
            {
                operateFlag = communicator.SendMessageBag(bag);
            }
            return operateFlag;
        }

        /// <summary>
        /// Builds the reply with the request's message ID, sets the result code, payload and order
        /// number on it, and sends it bound to orderID. A null communicator sends nothing and logs
        /// nothing. The localized result text goes to log only when the bag reports no following
        /// message, so log must be non-null in that case.
        /// </summary>
        internal void SendRespondMessageBag(CloudCommunication communicator, int rndMsgID, CloudResultCode resultCode,
                                            int orderID, OperatorLog log,
                                            List<object> messageData = null,
                                            int msgOrderNO = 0)
        {
            if (communicator != null)
            {
                var rstMsgBag = new CloudMessageBag(rndMsgID);
                rstMsgBag.Head.ResultCode = resultCode;
                rstMsgBag.MessageData = messageData;
                rstMsgBag.Head.MsgOrder = msgOrderNO;
                communicator.SendResponseMessageBag(rstMsgBag, orderID);
                if (!rstMsgBag.HasFollowMsg)
                {
                    log.WriteLog(LanguageManager.GetString(resultCode));
                }
            }
        }

        /// <summary>
        /// Sends several payloads as one numbered series under the same orderID. Nothing is sent
        /// when the communicator is null or the list is null or empty.
        /// </summary>
        internal void SendRespondMessageBag(CloudCommunication communicator, int rndMsgID, CloudResultCode maxResultCode,
                                            int orderID, OperatorLog operatorLog,
                                            List<List<object>> messageDataList, bool hasFollow = false, int initMsgOrderNO = 0)
        {
            if (communicator != null && messageDataList != null && messageDataList.Count > 0)
            {
                var msgOrder = initMsgOrderNO;
                for (int i = 0; i < messageDataList.Count; i++)
                {
                    // Orders start one above initMsgOrderNO. With initMsgOrderNO 0 and three
                    // payloads, the orders are 1, 2 and 3.
                    msgOrder = msgOrder + 1;

                    var msgOrderNO = msgOrder;
                    var messageData = messageDataList[i];
                    // The sign bit marks that more packets follow. Three payloads give 1|MinValue,
                    // 2|MinValue and 3. With hasFollow true, all three carry the bit, and a later
                    // call can go on from initMsgOrderNO 3.
                    if (hasFollow || i < messageDataList.Count - 1)
                    {
                        msgOrderNO = msgOrderNO | Int32.MinValue;
                    }
                    this.SendRespondMessageBag(communicator, rndMsgID, maxResultCode, orderID,operatorLog,
                                                messageData, msgOrderNO);

                    if (i < messageDataList.Count - 1)
                    {
                        // This blocks the calling thread for 100 ms between packets but not after
                        // the last one, so three packets add 200 ms.
                        System.Threading.Thread.Sleep(100);
                    }
                }
            }
        }

        /// <summary>
        /// Splits a list into chunks of at most subListItemCount items, in the original order. With
        /// 45 items and the default 20, the result is chunks of 20, 20 and 5.
        /// </summary>
        private List<List<TItem>> SplitListIntoMulList<TItem>(List<TItem> list, int subListItemCount = 20)
        {
            var retListList = new List<List<TItem>>();
            if (list != null)
            {
                // A list no longer than the chunk size, or a chunk size of zero or less, is not
                // split. Then the result holds the input list itself as its only element.
                if (subListItemCount > 0 && list.Count > subListItemCount)
                {
                    List<TItem> tmpList = null;
                    foreach (var item in list)
                    {
                        if (tmpList == null)
                        {
                            tmpList = new List<TItem>();
                        }

                        tmpList.Add(item);
                        if (tmpList.Count >= subListItemCount)
                        {
                            retListList.Add(tmpList);
                            // Resetting to null makes the next item start a fresh chunk. It also
                            // means no empty trailing chunk is added when the count divides
                            // evenly, for example 40 items giving exactly two chunks.
                            tmpList = null;
                        }
                    }

                    if (tmpList != null)
                    {
                        retListList.Add(tmpList);
                    }
                }
                else
                {
                    retListList.Add(list);
                }
            }
            else
            {
                // A null input still yields one empty chunk, so callers always get at least one
                // element to iterate.
                retListList.Add(new List<TItem>());
            }
            return retListList;
        }
        /// <summary>
        /// Sends a query result as 0x10008 replies. A table of up to 50 rows goes as a single
        /// packet with order 0. Larger tables go as 50-row sub-tables numbered from 1, with the
        /// sign bit set on every packet except the last. Example: 120 rows gives packets of
        /// 50|MinValue, 50|MinValue, then 20 with order 3. Nothing is sent when orderID is 0.
        /// </summary>
        internal void RespondSqlQueryResult(CloudCommunication communicator, System.Data.DataTable dataTable,
                                            int orderID, OperatorLog operatorLog)
        {
            // orderID 0 is treated as "no reply expected", and a null communicator or table also
            // sends nothing.
            if (communicator != null && dataTable != null && orderID != 0)
            {
                int rspMsgID = CloudMessageID.Cloud_0x00010008;
                var resultCode = CloudResultCode.OK;


                var maxRowsCount = 50;
                var subDataTableList = new List<System.Data.DataTable>();
                var rowCount = dataTable.Rows.Count;
                if (rowCount > maxRowsCount)
                {
                    // The source table's schema is written once into memory and then read back for
                    // every sub-table, so each 50-row packet carries the same columns as the
                    // original.
                    var tableStream = new System.IO.MemoryStream();
                    dataTable.WriteXmlSchema(tableStream, true);
                    System.Data.DataTable subTable = null;
                    int readSubCount = 0;
                    var msgOrder = 0;
                    for (int index = 0; index < rowCount; index++)
                    {
                        if (readSubCount == 0)
                        {
                            //强行清零 用于重新读数据
                            tableStream.Seek(0, System.IO.SeekOrigin.Begin);

                            subTable = new System.Data.DataTable();
                            // Reading the schema gives the fresh sub-table matching columns, which
                            // ImportRow needs to copy the row's values across.
                            subTable.ReadXmlSchema(tableStream);
                        }
                        if (subTable != null)
                        {
                            // ImportRow copies the row's values into the sub-table and leaves the
                            // source table unchanged.
                            subTable.ImportRow(dataTable.Rows[index]);
                        }

                        readSubCount++;
                        // A full sub-table is sent as soon as its 50th row is added, so at most
                        // one sub-table is held in memory at a time.
                        if (readSubCount >= maxRowsCount)
                        {
                            msgOrder++;
                            var allDataObjList = new List<object>();
                            allDataObjList.Add(subTable);
                            //表示这不是这个请求的最后一包
                            if (index < rowCount - 1)
                            {
                                //递交第1位10000表示这不是最后一包数据；递交剩余10000表示这是第N包数据
                                this.SendRespondMessageBag(communicator, rspMsgID, resultCode, orderID, operatorLog,
                                                            allDataObjList, (msgOrder | Int32.MinValue));
                            }
                            else
                            {
                                // When the final row exactly fills a sub-table, that packet goes
                                // out without the sign bit. For 100 rows, the packets are
                                // 1|MinValue and then 2, and the trailing block below sends
                                // nothing.
                                this.SendRespondMessageBag(communicator, rspMsgID, resultCode, orderID, operatorLog,
                                                            allDataObjList, msgOrder);
                            }

                            readSubCount = 0;
                            // Setting the table to null tells the trailing block that no rows are
                            // left over.
                            subTable = null;
                        }
                    }

                    // Rows left after the last full sub-table always make up the final packet, so
                    // it has no sign bit. For 51 rows, the packets are 50 rows as 1|MinValue and
                    // then 1 row as 2.
                    if (subTable != null)
                    {
                        msgOrder++;
                        var allDataObjList = new List<object>();
                        allDataObjList.Add(subTable);
                        //递交10000表示这是第N包数据
                        this.SendRespondMessageBag(communicator, rspMsgID, resultCode, orderID, operatorLog,
                                                allDataObjList, msgOrder);
                    }
                }
                else
                {
                    var allDataObjList = new List<object>();
                    allDataObjList.Add(dataTable);
                    // Order 0 marks a reply that fits in one packet, which keeps it apart from
                    // numbered series that start at 1.
                    this.SendRespondMessageBag(communicator, rspMsgID, resultCode, orderID, operatorLog,
                                                allDataObjList, 0);
                }
            }
        }

        public void AddRelation(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            var sqlString = string.Empty;
            // A negative parent TypeID counts as success, and nothing is written. CreateObject
            // relies on this when the container identity does not map to a stored type.
            if (parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            var currentDBType = DBHandler.Single.CurrentDBType;
            switch (currentDBType)
            {
                case DataBaseType.SqlServer:
                    // On SQL Server the insert sits behind an existence check on all six columns,
                    // so adding the same link twice leaves one row. Placeholder {5} is the table
                    // name and {6} the child's ServiceID, which is why the arguments are not in
                    // column order.
                    sqlString = string.Format(@"
                        if not exists (select 1 from {5} where ParentTypeID={0} and ParentID={1} and ParentServiceID={2} and ChildTypeID={3} and ChildID={4} and ChildServiceID={6})
                        begin
                        INSERT INTO [{5}]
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
                        ,{6})
                        end"
                        , (int)parentGuid.TypeID
                        , parentGuid.ID
                        , parentGuid.ServiceID
                        , (int)childGuid.TypeID
                        , childGuid.ID
                        , "Relation"
                        , childGuid.ServiceID);
                    break;
                case DataBaseType.MySql:
                    // The MySQL text inserts without any existence check. SQL Server and MySQL are
                    // the only cases that build a statement here.
                    sqlString = string.Format(@"
                        INSERT INTO `{5}`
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
                        ,{6})"
                        , (int)parentGuid.TypeID
                        , parentGuid.ID
                        , parentGuid.ServiceID
                        , (int)childGuid.TypeID
                        , childGuid.ID
                        , "Relation"
                        , childGuid.ServiceID);
                    break;
            }
            // The callback gets true when the statement raised no exception. Otherwise the
            // exception message is logged and the callback gets false; the erc value is not
            // examined.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlString, (erc, exception) =>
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


        public void RemoveRelation(IdentityGUID childGuid, Action<bool> resultAction)
        {
            // The identity is matched on parent and child sides alike, so a negative TypeID counts
            // as success with nothing deleted.
            if (childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // Every row naming this identity as parent or as child is deleted, so both its own
            // children's links and its link to its container go. DeleteObject calls this for that
            // reason.
            var sqlString =
      string.Format(
      @"DELETE FROM {0}
      WHERE (ParentTypeID = {1} and ParentID = {2} and ParentServiceID={3})
      or (ChildTypeID = {1} and ChildID = {2} and ChildServiceID={3})"
      , "Relation", (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlString, (erc, exception) =>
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

        public void RemoveRelation(IdentityGUID parentGuid,IdentityGUID childGuid, Action<bool> resultAction)
        {
            // If either TypeID is negative, the call counts as success and no statement runs.
            if (childGuid.TypeID < 0 || parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // Only the one row that matches all six parent and child columns is deleted, and other
            // links of either object stay.
            var sqlString =
      string.Format(
      @"
            DELETE FROM {0}
            WHERE (ParentTypeID = {1} 
            and ParentID = {2}
            and ParentServiceID = {3})
            and (ChildTypeID = {4} 
            and ChildID = {5}
            and ChildServiceID = {6})"
      , "Relation"
      , (int)parentGuid.TypeID, parentGuid.ID, parentGuid.ServiceID
      , (int)childGuid.TypeID, childGuid.ID, childGuid.ServiceID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlString, (erc, exception) =>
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

        public void AddChildIdentity(IdentityGUID parentGuid, BaseObject childObject, Action<bool, BaseObject> resultAction)
        {
            BaseObjectManagerCloud instanceManager;
            // The parent must be a Container subtype with a registered instance manager. Otherwise
            // the callback gets false and null, and no storage is touched.
            if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) && BaseObjectManagerCloud.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
            {
                // The parent is fetched by TypeID and ID only, so its ServiceID plays no part in
                // this lookup.
                instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, (result, getParentObj) =>
                {
                    if (result && getParentObj != null)
                    {
                        (getParentObj as Container).Childs.Add(childObject.Identity);
                        childObject.Parent = getParentObj.Identity;

                        // The parent is saved before the child. If the child's Update then fails,
                        // the parent's saved list already includes the child while the callback
                        // reports false.
                        getParentObj.Update((updateResult, errorStr) =>
                        {
                            if (updateResult)
                            {
                                // The snapshot is taken after the parent is saved. On full success
                                // it is what the caller receives, not the child.
                                var tmpContainer = getParentObj.SaveDataAsEntity();
                                childObject.Update((updateResult2, errorStr2) =>
                                {
                                    if (updateResult2)
                                    {
                                        resultAction(updateResult2, tmpContainer);
                                    }
                                    else
                                    {
                                        resultAction(updateResult2, null);
                                    }
                                });
                            }
                            else
                            {
                                resultAction(updateResult, null);
                            }
                        });
                    }
                    else
                    {
                        resultAction(false, null);
                    }
                });
            }
            else
            {
                resultAction(false, null);
            }
        }


        public void RemoveChildIdentity(BaseObject removeObj, Action<bool, BaseObject> resultAction)
        {
            // A null object, or one whose Parent is IdentityGUID.Empty, gives false with no
            // lookup.
            if (removeObj != null && removeObj.Parent != IdentityGUID.Empty)
            {
                var parentGuid = removeObj.Parent;
                BaseObjectManagerCloud instanceManager;
                if (BaseObject.IsSubclassOf(parentGuid.TypeID, ObjectType.Container) && BaseObjectManagerCloud.TryGetInstanceManager(parentGuid.TypeID, out instanceManager))
                {
                    instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, (result, getObj) =>
                    {
                        if (result && getObj != null)
                        {
                            var childCollection = (getObj as Container).Childs;
                            // A child missing from the parent's list needs no change, so the call
                            // reports true and passes back the unchanged object.
                            if (childCollection != null && childCollection.Contains(removeObj.Identity))
                            {
                                childCollection.Remove(removeObj.Identity);

                                // Only the parent is saved here. The removed object's own Parent
                                // value is not cleared by this method.
                                getObj.Update((updateResult, errorMsg) =>
                                {
                                    if (!updateResult)
                                    {
                                        Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：{0}", errorMsg), LogLevel.Error);
                                        resultAction(updateResult, removeObj);
                                        return;
                                    }

                                    // Success is reported inside a second fetch of the parent,
                                    // whose result flags are not examined. The caller receives a
                                    // SaveDataAsEntity snapshot of the removed object, not the
                                    // parent.
                                    instanceManager.TryGetCacheItem(parentGuid.TypeID, parentGuid.ID, (result2, getObj2) =>
                                    {
                                        var removeEntity = removeObj.SaveDataAsEntity();

                                        resultAction(updateResult, removeEntity);
                                    });
                                });
                            }
                            else
                            {
                                resultAction(true, removeObj);
                            }
                        }
                        else
                        {
                            Log.WriteLog(string.Format("删除对象时 清除父容器中的子对象失败 原因：未获取到父对象"), LogLevel.Error);
                            resultAction(false, removeObj);
                        }
                    });
                }
                else
                {
                    resultAction(false, removeObj);
                }
            }
            else
            {
                resultAction(false, removeObj);
            }
        }
        private void CheckCreateObj(BaseObject baseObject, Action<CloudResultCode> resultAction)
        {
            //20 人员管理功能模块 下不允许同名
            if (BaseObject.IsSubclassOf(baseObject.ObjectType, ObjectType.Operator))
            {
                string typeIDStrList = string.Empty;
                HashSet<ObjectType> childEntityTypeList = null;
                // The IN list covers every child entity type of Operator, so a name already used
                // by any of them blocks creation. If two child types have values 3 and 7, the list
                // is "3,7".
                if (BaseObject.TryGetChildEntityID(ObjectType.Operator, out childEntityTypeList))
                {
                    foreach (var tmpType in childEntityTypeList)
                    {
                        if (!string.IsNullOrEmpty(typeIDStrList))
                        {
                            typeIDStrList += ",";
                        }
                        typeIDStrList += ((int)tmpType).ToString();
                    }
                }
                else
                {
                    // Without registered child types, only the Operator type's own value goes into
                    // the IN list.
                    typeIDStrList = ((int)ObjectType.Operator).ToString();
                }
               
                // Single quotes in the name are doubled so the name stays inside the SQL literal;
                // for example a'b becomes a''b. A null name is compared as an empty string.
                var getSameNameSql = string.Format("select count(*) from {2} where TypeID in ({0}) and Name = '{1}'", typeIDStrList, (baseObject.Name ?? string.Empty).Replace("'", "''"),"ObjectInfo");
                DBHandler.Single.DBService.ExcuteSqlQuery(getSameNameSql,
                   (table, seleceExc) =>
                   {
                       if (seleceExc == null)
                       {
                           var count = 0;
                           // The count is read only when exactly one row comes back; any other
                           // shape leaves it at 0, which yields OK.
                           if (table != null && table.Rows.Count == 1)
                           {
                               count = DBHelper.GetData<Int32>(table.Rows[0][0]);
                           }
                           // Any positive count rejects the name with OperatorNameExist. A failed
                           // query gives DBError and never OK.
                           resultAction(count > 0 ? CloudResultCode.OperatorNameExist : CloudResultCode.OK);
                       }
                       else
                       {
                           resultAction(CloudResultCode.DBError);
                       }
                   }, false);                
            }
            else
            {
                resultAction(CloudResultCode.OK);
            }
        }

        /// <summary>
        /// Deletes the object first, then all of its relation rows. If removing the relations
        /// fails, the object is already deleted even though DBError is reported.
        /// </summary>
        internal void DeleteObject(BaseObject baseObj, Action<CloudResultCode> resultAction, int messageID)
        {
            baseObj.Delete((rlt, errMsg) =>
            {
                if (rlt)
                {
                    var identityGuid = baseObj.Identity;
                    // The single-identity RemoveRelation is used, so links where the deleted
                    // object is the parent are removed as well as its link to its own container.
                    this.RemoveRelation(identityGuid, deleteResult =>
                    {
                        if (!deleteResult)
                        {
                            Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                            resultAction(CloudResultCode.DBError);
                        }
                        else
                        {
                            resultAction(CloudResultCode.OK);
                        }
                    });
                }
                else
                {
                    resultAction(CloudResultCode.DBError);
                }
            });
        }

        /// <summary>
        /// Saves an existing object's changes. A null object gives ObjectNotFound, and an empty name
        /// gives NameIsNull, both without touching storage. On success the same instance is
        /// passed as both the old and the new object.
        /// </summary>
        internal void ModifyObject(BaseObject obj, Action<CloudResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {
            if (obj == null)
            {
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.ObjectNotFound, null, null);
                }
                return;
            }
            if (string.IsNullOrEmpty(obj.Name))
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.NameIsNull, null, null);
                }
                return;
            }

            // Update runs on the passed object itself. On failure, its error text is logged with
            // the type, ID and name before DBError is reported.
            obj.Update((result2, errMsg2) =>
            {
                if (result2)
                {
                    if (resultAction != null)
                    {
                        resultAction(CloudResultCode.OK, obj, obj);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", obj.TypeID, obj.ID, obj.Name, errMsg2), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(CloudResultCode.DBError, null, null);
                    }
                }
            });
        }

        /// <summary>
        /// Inserts the object, then links it under containerIdentity. If the link can't be written,
        /// the just-inserted object is deleted again without waiting for the result, and DBError
        /// is reported. The object must already carry its ID.
        /// </summary>
        internal void CreateObject(IdentityGUID containerIdentity, BaseObject baseObject, Action<CloudResultCode, BaseObject> resultAction)
        {
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.NameIsNull, null);
                }
                return;
            }

            baseObject.Insert((rlt, errMsg) =>
            {
                if (rlt)
                {
                    // The link's child identity is built from ObjectType, ID and ServiceID, so the
                    // ID must already be set before the call, as the summary states.
                    this.AddRelation(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, baseObject.ServiceID), addResult =>
                    {
                        if (addResult)
                        {
                            // This success path calls resultAction without a null check, unlike
                            // the failure paths.
                            resultAction(CloudResultCode.OK, baseObject);
                        }
                        else
                        {
                            // Passing null means nobody is told whether removing the half-created
                            // object worked.
                            baseObject.Delete(null);
                            Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败",
                                                        baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                            if (resultAction != null)
                            {
                                resultAction(CloudResultCode.DBError, null);
                            }
                        }
                    });
                }
                else
                {
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}",
                                                baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(CloudResultCode.DBError, null);
                    }
                }
            });
        }

        /// <summary>
        /// Same as the identity-only overload, but rejects the request with HasNotLogin when no
        /// operator is logged in. A null callback ends the call silently.
        /// </summary>
        internal void GetObject(Operator opt,
                                IdentityGUID identityGuid, Action<CloudResultCode, BaseObject> resultAction)
        {
            // With no callback there is nobody to report to, so nothing is looked up.
            if (resultAction == null)
            {
                return;
            }
            if (opt == null)
            {
                resultAction(CloudResultCode.HasNotLogin, null);
                return;
            }
            this.GetObject(identityGuid, resultAction);
        }

        /// <summary>
        /// Looks up the object by type, ID and ServiceID. The caller receives the result of
        /// SaveDataAsEntity on the cached item, not the cached item itself.
        /// </summary>
        internal void GetObject(IdentityGUID identityGuid, Action<CloudResultCode, BaseObject> resultAction)
        {
            BaseObjectManagerCloud instanceManager;
            if (BaseObjectManagerCloud.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                // Unlike GetObjectCloud, this lookup passes ServiceID, so objects with the same
                // type and ID but another service are not matched.
                instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, identityGuid.ServiceID, (result, getObject) =>
                {
                    if (result)
                    {
                        resultAction(CloudResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        resultAction(CloudResultCode.ObjectNotFound, null);
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error);
                resultAction(CloudResultCode.ObjectNotFound, null);
            }
        }

        /// <summary>
        /// Matches by type and ID only, with no ServiceID. It returns a SaveDataAsEntity snapshot,
        /// and a type without an instance manager is logged and reported as ObjectNotFound.
        /// </summary>
        internal void GetObjectCloud(IdentityGUID identityGuid, Action<CloudResultCode, BaseObject> resultAction)
        {
            BaseObjectManagerCloud instanceManager;
            if (BaseObjectManagerCloud.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, (result, getObject) =>
                {
                    if (result)
                    {
                        resultAction(CloudResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        resultAction(CloudResultCode.ObjectNotFound, null);
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error);
                resultAction(CloudResultCode.ObjectNotFound, null);
            }
        }

        /// <summary>
        /// 创建服务对象
        /// </summary>
        /// <param name="baseObject"></param>
        /// <param name="resultAction"></param>
        internal void CreateServiceObject(BaseObject baseObject, Action<CloudResultCode, BaseObject> resultAction)
        {
            // The checks run in this order: name, then instance manager, then ID allocation. Each
            // failure reports before any insert is tried.
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", 
                    baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.NameIsNull, null);
                }
                return;
            }
            BaseObjectManagerCloud instanceManager;
            if (!BaseObjectManagerCloud.TryGetInstanceManager(baseObject.ObjectType, out instanceManager))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器",
                    baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.ObjectNotFound, null);
                }
                return;
            }
            int tmpId = 0;
            // A failed ID allocation is reported as ObjectNotFound, the same code as a missing
            // manager, so the caller cannot tell the two apart from the code.
            if (!ObjectIDManagerCloud.Single.TryGetObjectID(baseObject.ObjectType, out tmpId))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 无法为对象分配id",
                    baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.ObjectNotFound, null);
                }
                return;
            }
            // The allocated ID replaces whatever ID the object carried before.
            baseObject.ID =tmpId;
            baseObject.Insert((rlt, errMsg) =>
            {
                if (rlt)
                {
                    // The snapshot is taken right after the insert, so the caller gets the
                    // inserted state whatever the address step does.
                    var newObj = baseObject.SaveDataAsEntity();
                    // If the object is not a YKTService, the cast gives null and
                    // CreateServiceAddress reports ObjectDataInvalid. The code it passes is never
                    // used: OK is reported once it calls back, even on a DBError.
                    this.CreateServiceAddress(baseObject as YKTService, (resultCode) =>
                    {
                        resultAction(CloudResultCode.OK, newObj);
                    });
                }
                else
                {
                    Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", 
                        baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                    if (resultAction != null)
                    {
                        resultAction(CloudResultCode.DBError, null);
                    }
                }
            });
        }

        /// <summary>
        /// 创建区域地址
        /// </summary>
        /// <param name="service"></param>
        /// <param name="resultAction"></param>
        internal void CreateServiceAddress(YKTService service, Action<CloudResultCode> resultAction)
        {
            // Builds the chain of Group containers under the root (Root, 1) from a dotted Address
            // and a matching dotted AddressCode. Both need the same number of non-empty parts;
            // otherwise the result is ObjectDataInvalid. Levels that already exist are reused, and only
            // missing levels are created.
            if (service != null && !string.IsNullOrWhiteSpace(service.Address) && !string.IsNullOrWhiteSpace(service.AddressCode))
            {
                // The walk starts at the root container. Each level that is found or created
                // becomes the parent for the next level down.
                IdentityGUID containerIdentity = new IdentityGUID(ObjectType.CloudService, 1, 0);
                // index moves in step with the element AsynForeachList is handling. The address
                // part and cumulative code for the current level are both read through it.
                int index = 0;  //当前处理的编码和名字的索引
                string tmpAddress = string.Empty;//存储拼接的地址
                string tmpExtCode = string.Empty;
                List<string> extCodeList = new List<string>();
                // Empty parts are dropped before counting. For example, "A..B" has two parts, and
                // it then needs a code with exactly two parts.
                var splitStr = service.Address.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries).ToList();
                var splitCodeStr = service.AddressCode.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries).ToList();
                if (splitStr != null && splitStr.Count > 0 && splitCodeStr != null && splitCodeStr.Count > 0 && splitCodeStr.Count == splitStr.Count)
                {
                    // Each level's key is the cumulative code of every part up to it. The code
                    // "11.22.33" gives the keys "11", "11.22" and "11.22.33".
                    for (int i = 0; i < splitStr.Count; i++)
                    {
                        //拼接code
                        if (string.IsNullOrEmpty(tmpExtCode))
                        {
                            tmpExtCode = splitCodeStr[0];
                        }
                        else
                        {
                            tmpExtCode += string.Format("." + "{0}", splitCodeStr[i]);
                        }
                        extCodeList.Add(tmpExtCode);
                    }
                    // Each step calls nextAction only after its level is resolved. A failing step
                    // reports its error code and never calls nextAction, so this call builds no
                    // deeper level.
                    extCodeList.AsynForeachList((extCode, nextAction) =>
                    {
                        // A cumulative code already recorded under the Address key identifies an
                        // existing Group. That Group is reused as the container, and nothing is
                        // created for this level.
                        IdentityGUID extIdentity = ExtraInfoHelper.Single.GetIdentity(ExtraInfoKey.Address, extCode);
                        if (extIdentity != IdentityGUID.Empty)
                        {
                            containerIdentity = extIdentity;
                            index++;
                            nextAction();
                        }
                        else
                        {
                            // 地址编码找不到对应节点 拼接出相应的地址创建节点
                            Group tmpContainer = BaseObject.Create(ObjectType.Group) as Group;
                            tmpContainer.Name = splitStr[index];
                            tmpContainer.AddressCode = extCodeList[index];
                            tmpAddress = extCodeList[index];
                            //调用创建容器接口
                            this.CreateObjectToCloud(containerIdentity, tmpContainer,
                            (resultCode2, newObject) =>
                            {
                                //成功 则保存容器对象的扩展数据
                                if (CloudResultCodeHelper.IsOK(resultCode2))
                                {
                                    // Recording code-to-identity lets later calls with the same
                                    // code prefix find and reuse this Group instead of creating a
                                    // duplicate.
                                    ExtraInfoHelper.ExtraInfoRecord addressInfo = new ExtraInfoHelper.ExtraInfoRecord();
                                    addressInfo.Key = ExtraInfoKey.Address;
                                    addressInfo.Value = extCodeList[index];
                                    addressInfo.Identity = newObject.Identity;
                                    ExtraInfoHelper.Single.Insert(addressInfo, (isOK, errorStr) =>
                                     {
                                         if (isOK)
                                         {
                                             // The new Group becomes the container only after its
                                             // address record is stored. A failed insert leaves
                                             // the Group created but unrecorded, and the walk
                                             // stops there with DBError.
                                             containerIdentity = newObject.Identity;
                                             index++;
                                             nextAction();
                                         }
                                         else
                                         {
                                             Log.WriteLog(string.Format("插入地址扩展数据失败 原因：{0}", errorStr), LogLevel.Error);
                                             resultAction(CloudResultCode.DBError);
                                         }
                                     });
                                }
                                else
                                {
                                    // The creation error code is passed straight to the caller,
                                    // and the remaining levels are skipped.
                                    resultAction(resultCode2);
                                }
                            });
                        }
                    }, () =>
                    {
                        // OK is reported only after every level has been either found or created
                        // and recorded.
                        resultAction(CloudResultCode.OK);
                    });
                }
                else
                {
                    // Parts that are missing or unequal in number, such as "P.C" against "11", are
                    // rejected before anything is looked up or created.
                    resultAction(CloudResultCode.ObjectDataInvalid);
                }
            }
            else
            {
                resultAction(CloudResultCode.ObjectDataInvalid);
            }
        }

        internal void CreateObjectToCloud(IdentityGUID containerIdentity, BaseObject baseObject, Action<CloudResultCode, BaseObject> resultAction)
        {
            if (string.IsNullOrEmpty(baseObject.Name))
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", baseObject.TypeID, baseObject.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.NameIsNull, null);
                }
                return;
            }
            BaseObjectManagerCloud instanceManager;
            int tmpId = 0;
            // Both a registered instance manager and a freshly allocated ID are required. Failing
            // either one is reported as ObjectNotFound.
            if (BaseObjectManagerCloud.TryGetInstanceManager(baseObject.ObjectType, out instanceManager)
                && ObjectIDManagerCloud.Single.TryGetObjectID(baseObject.ObjectType, out tmpId))
            {
                // Unlike CreateObject, this method assigns the ID itself and overwrites any ID the
                // object already had.
                baseObject.ID = tmpId;
                baseObject.InsertCloud((rlt, errMsg) =>
                {
                    if (rlt)
                    {
                        // The link goes into RelationCloud, where only type and ID are stored. The
                        // ServiceID in this identity does not reach the table.
                        this.AddRelationToCloud(containerIdentity, new IdentityGUID(baseObject.ObjectType, baseObject.ID, baseObject.ServiceID), addResult =>
                        {
                            if (addResult)
                            {
                                // Listeners are told about the new object only once both the
                                // insert and the link have succeeded.
                                LKNotificationManager.SingleInstance.NotifyAdded(containerIdentity, baseObject);

                                resultAction(CloudResultCode.OK, baseObject);
                            }
                            else
                            {
                                // Delete runs with a null callback, so the outcome of removing the
                                // unlinked object is not awaited or reported.
                                baseObject.Delete(null);
                                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 添加容器关系数据库失败",
                                                            baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                                if (resultAction != null)
                                {
                                    resultAction(CloudResultCode.DBError, null);
                                }
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}",
                                                    baseObject.TypeID, baseObject.ID, baseObject.Name, errMsg), LogLevel.Error);
                        if (resultAction != null)
                        {
                            resultAction(CloudResultCode.DBError, null);
                        }
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("创建对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: 没找到对象实例管理器或无法为对象分配id",
                    baseObject.TypeID, baseObject.ID, baseObject.Name), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.ObjectNotFound, null);
                }
            }
        }


        public void AddRelationToCloud(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            var sqlString = string.Empty;
            // A negative parent TypeID counts as success, and no row is written.
            if (parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            var currentDBType = DBHandler.Single.CurrentDBType;
            switch (currentDBType)
            {
                case DataBaseType.SqlServer:
                    // Only the SQL Server case builds a statement here. The existence check covers
                    // the four stored columns, so repeating the same link leaves one row.
                    sqlString = string.Format(@"
                        if not exists (select 1 from RelationCloud where ParentTypeID={0} and ParentID={1} and ChildTypeID={2} and ChildID={3})
                        begin
                        INSERT INTO [RelationCloud]
                        ([ParentTypeID]
                        ,[ParentID]
                        ,[ChildTypeID]
                        ,[ChildID])
                        VALUES
                        ({0}
                        ,{1}
                        ,{2}
                        ,{3})
                        end"
                        , (int)parentGuid.TypeID
                        , parentGuid.ID
                        , (int)childGuid.TypeID
                        , childGuid.ID);
                    break;
            }
            // The callback gets true when no exception was raised. Otherwise the message is logged
            // and the callback gets false.
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlString, (erc, exception) =>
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


        public void RemoveRelationToCloud(IdentityGUID childGuid, Action<bool> resultAction)
        {
            if (childGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // ServiceID is not part of the match, so every RelationCloud row naming this type and
            // ID as parent or as child is deleted.
            var sqlString =
      string.Format(
      @"DELETE FROM {0}
      WHERE (ParentTypeID = {1} and ParentID = {2})
      or (ChildTypeID = {1} and ChildID = {2})"
      , "RelationCloud", (int)childGuid.TypeID, childGuid.ID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlString, (erc, exception) =>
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

        public void RemoveRelationToCloud(IdentityGUID parentGuid, IdentityGUID childGuid, Action<bool> resultAction)
        {
            if (childGuid.TypeID < 0 || parentGuid.TypeID < 0)
            {
                if (resultAction != null)
                {
                    resultAction(true);
                }
                return;
            }
            // Only the single row that matches both the parent and child type and ID is deleted.
            var sqlString =
      string.Format(
      @"
            DELETE FROM {0}
            WHERE (ParentTypeID = {1} 
            and ParentID = {2})
            and (ChildTypeID = {3} 
            and ChildID = {4})"
      , "RelationCloud"
      , (int)parentGuid.TypeID, parentGuid.ID
      , (int)childGuid.TypeID, childGuid.ID);
            DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlString, (erc, exception) =>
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

        internal void DeleteObjectToCloud(BaseObject baseObj, Action<CloudResultCode> resultAction, int messageID)
        {
            // The object is removed first. If unlinking then fails, it is already gone while the
            // caller sees DBError.
            baseObj.DeleteCloud((rlt, errMsg) =>
            {
                if (rlt)
                {
                    var identityGuid = baseObj.Identity;
                    this.RemoveRelationToCloud(identityGuid, deleteResult =>
                    {
                        if (!deleteResult)
                        {
                            Log.WriteLog(string.Format("删除对象(类型: {0}; id: {1})数据库中的容器关系失败", identityGuid.TypeID, identityGuid.ID), LogLevel.Error);
                            resultAction(CloudResultCode.DBError);
                        }
                        else
                        {
                            // The deleted notification goes out only when both the delete and the
                            // unlink succeeded, never on a partial failure.
                            LKNotificationManager.SingleInstance.NotifyDeleted(identityGuid);

                            resultAction(CloudResultCode.OK);
                        }
                    });
                }
                else
                {
                    resultAction(CloudResultCode.DBError);
                }
            });
        }

        internal void ModifyObjectToCloud(BaseObject obj, Action<CloudResultCode, BaseObject, BaseObject> resultAction, byte[] entityData = null)
        {
            if (obj == null)
            {
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.ObjectNotFound, null, null);
                }
                return;
            }
            if (string.IsNullOrEmpty(obj.Name))
            {
                Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1})失败, 原因: 对象名称为空", obj.TypeID, obj.ID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.NameIsNull, null, null);
                }
                return;
            }
            BaseObjectManagerCloud instanceManager;
            if (BaseObjectManagerCloud.TryGetInstanceManager(obj.ObjectType, out instanceManager))
            {
                // The cached object is fetched by type and ID before saving, and it is passed to
                // NotifyModified as the old state. An object missing from the cache is never saved
                // and gives ObjectNotFound.
                instanceManager.TryGetCacheItem(obj.ObjectType, obj.ID, (result, oldObject) =>
                    {
                        if (result)
                        {
                            BaseObject objCopy = obj;
                            objCopy.UpdateCloud((result2, errMsg2) =>
                             {
                                 if (result2)
                                 {
                                     // The snapshot and NotifyModified sit inside the callback
                                     // null check. A call without a callback still saves the
                                     // object but sends no modified notification.
                                     if (resultAction != null)
                                     {
                                         BaseObject newObj = objCopy.SaveDataAsEntity();
                                         LKNotificationManager.SingleInstance.NotifyModified(oldObject, newObj);

                                         // The caller receives the passed object twice. The
                                         // snapshot taken just above goes only to the
                                         // notification.
                                         resultAction(CloudResultCode.OK, obj, obj);
                                     }
                                 }
                                 else
                                 {
                                     Log.WriteLog(string.Format("设置对象(类型: {0}; id: {1}; 名称: {2})失败, 原因: {3}", objCopy.TypeID, objCopy.ID, objCopy.Name, errMsg2), LogLevel.Error);
                                     if (resultAction != null)
                                     {
                                         resultAction(CloudResultCode.DBError, null, null);
                                     }
                                 }
                             });
                        }
                        else
                        {
                            if (resultAction != null)
                            {
                                resultAction(CloudResultCode.ObjectNotFound, null, null);
                            }
                        }
                    });
            }
            else
            {
                Log.WriteLog(string.Format("设置对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", obj.TypeID), LogLevel.Error);
                if (resultAction != null)
                {
                    resultAction(CloudResultCode.ObjectNotFound, null, null);
                }
            }
        }

        internal void GetObjectToCloud(Operator opt,
                                IdentityGUID identityGuid, Action<CloudResultCode, BaseObject> resultAction)
        {
            if (resultAction == null)
            {
                return;
            }
            if (opt == null)
            {
                resultAction(CloudResultCode.HasNotLogin, null);
                return;
            }
            // A null callback or a missing operator stops the call before this lookup; otherwise
            // it behaves like the identity-only overload.
            this.GetObjectToCloud(identityGuid, resultAction);
        }

        /// <summary>
        /// Looks up by type, ID and ServiceID, and returns a SaveDataAsEntity snapshot rather than
        /// the cached instance.
        /// </summary>
        internal void GetObjectToCloud(IdentityGUID identityGuid, Action<CloudResultCode, BaseObject> resultAction)
        {
            BaseObjectManagerCloud instanceManager;
            if (BaseObjectManagerCloud.TryGetInstanceManager(identityGuid.TypeID, out instanceManager))
            {
                instanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, identityGuid.ServiceID, (result, getObject) =>
                {
                    if (result)
                    {
                        resultAction(CloudResultCode.OK, getObject.SaveDataAsEntity());
                    }
                    else
                    {
                        resultAction(CloudResultCode.ObjectNotFound, null);
                    }
                });
            }
            else
            {
                Log.WriteLog(string.Format("获取对象失败, 原因: 没有找到对象类型为({0})的对象实例管理器", identityGuid.TypeID), LogLevel.Error);
                resultAction(CloudResultCode.ObjectNotFound, null);
            }
        }
    }
}
