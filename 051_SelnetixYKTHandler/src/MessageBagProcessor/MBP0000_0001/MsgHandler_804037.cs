/*
 * Handles an authorization message that carries card authorization rows grouped by controller IP
 * address, and pushes them to each controller one IP at a time. For each IP it groups rows by card
 * number, folds each card's per-door rows into one AuthorizeCardInfo, and then asks the controller
 * for its capacity figures. Depending on free space, it either merges the request with the
 * device's stored rows for the same cards and writes them with Msg0xBL804060HandlerV2, or merges
 * it with every stored row of the device and writes the SortCard area with Msg0xBL804057Handler
 * and Msg0xBL804062Handler. Each written batch gets a partial reply to the client, and a
 * successful write then replaces the stored CardAuthorize rows before a final reply. orderID and
 * cardStr are declared outside the per-IP body and reset at its start, so they rely on the IPs
 * being walked one after another through nextAction.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 消息体ID:8405047
    /// 授权数据
    /// </summary>
    public class MsgHandler_804037 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Message body ID used to route incoming message bags to this processor.
        /// </summary>
        public override int MsgID
        {
            get { return 8405047; }
        }

        /// <summary>
        /// Localized text describing this processor, looked up by key on each read.
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2037); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Without a communicator or a message bag nothing is sent at all, not even the closing
            // reply.
            if (communicator != null && messageBag != null)
            {
                // Message ID stamped on every reply this handler sends, partial or final.
                int rndMsgID = 9453623;

                // Expected payload: card authorization rows keyed by controller IP address; any
                // other type in MessageData[0] makes the as cast give null.
                Dictionary<string, List<CardAuthorize>> authorizeDic = messageBag.MessageData[0] as Dictionary<string, List<CardAuthorize>>;

                // Counter of partial replies sent for the current IP, reset at the start of each
                // IP's turn.
                int orderID = 0;

                // A client that has not logged in gets no reply of any kind.
                if (yktClientHandler.HasLogin)
                {
                    // Quoted, comma-separated card list for the current IP, used in the SQL IN
                    // clause and, with its quotes removed, in the operator log.
                    string cardStr = string.Empty;
                    List<string> ips = authorizeDic.Select(c => c.Key).ToList();
                    // The first delegate handles one IP and calls nextAction when that IP is done;
                    // the second delegate sends the closing reply with an empty identity.
                    ips.AsynForeachList((ip, nextAction) =>
                    {
                        // Reset the shared values so the batch numbering and the card list start
                        // fresh for this IP.
                        orderID = 0;
                        cardStr = string.Empty;

                        // The handler gives the device name for the log line. An IP address with
                        // no registered handler is logged under the IP address itself.
                        var getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);

                        // One AuthorizeCardInfo per distinct card number, each folding all the
                        // door rows for that card.
                        List<AuthorizeCardInfo> m_authorizeCardInfo = new List<AuthorizeCardInfo>();

                        // Incoming rows the controller accepted in the latest batch; replaced by a
                        // new list for each batch reply.
                        List<CardAuthorize> resultList = new List<CardAuthorize>();
                        // Incoming rows that failed in the latest batch; cleared, not replaced, at
                        // each batch.
                        List<CardAuthorize> tmpErrorList = new List<CardAuthorize>();

                        // Groups this IP's rows by card number, keeping their order within each
                        // card.
                        Dictionary<string, List<CardAuthorize>> tmpDic = new Dictionary<string, List<CardAuthorize>>();

                        // Rows with a blank card number are dropped here, so they never reach the
                        // controller, the log line or the SQL query.
                        authorizeDic[ip].ForEach(c =>
                            {
                                if (!string.IsNullOrWhiteSpace(c.CardNo))
                                {
                                    if (!tmpDic.ContainsKey(c.CardNo))
                                    {
                                        tmpDic.Add(c.CardNo, new List<CardAuthorize> { c });
                                    }
                                    else
                                    {
                                        tmpDic[c.CardNo].Add(c);
                                    }
                                }
                            });

                        foreach (var item in tmpDic)
                        {
                            // Fold every row of a card into the converted form of its first row.
                            // Example: rows with SDID 1 and 3 give Authorize = Door1 | Door3, and
                            // slots 0 and 2 of OpenDoorTimeInterval carry each row's own interval;
                            // all other fields come from the first row only.
                            var resultAuthorize = ConvertToAuthorizeCardInfo(item.Value[0]);

                            for (int i = 1; i < item.Value.Count; i++)
                            {
                                var nextAuthorize = ConvertToAuthorizeCardInfo(item.Value[i]);
                                resultAuthorize.Authorize |= nextAuthorize.Authorize;
                                // SDID - 1 turns the 1-based door number into the array slot, so
                                // only the later row's own door slot is copied.
                                resultAuthorize.OpenDoorTimeInterval[item.Value[i].SDID-1] = nextAuthorize.OpenDoorTimeInterval[item.Value[i].SDID-1];
                            }

                            m_authorizeCardInfo.Add(resultAuthorize);
                        }

                        m_authorizeCardInfo.ForEach(c =>
                        {
                            // Single quotes in card numbers are doubled for the SQL literal.
                            // Example: cards A1 and O'B give 'A1','O''B', with a trailing comma.
                            cardStr += string.Format("'{0}',", c.CardNo.Replace("'", "''"));
                        });

                        // Drops the trailing comma, leaving 'A1','O''B'.
                        cardStr = cardStr.Substring(0, cardStr.Length - 1);

                        // The log line names the device, or the IP when no handler is found, shows
                        // the validity time of the first folded card only, and lists the cards
                        // without quotes.
                        operatorLog.DetailContent += string.Format(
                            LanguageManager.GetString(CommKey.Comm_Key2239), getHandler != null ? getHandler.Device.Name : ip, m_authorizeCardInfo[0].TermOfValidity.ToString("yyyy-MM-dd HH:mm:ss"), cardStr.Replace("\'", ""));

                        // Only a registered and connected controller is written to; the final else
                        // branch answers for the rest.
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            #region V2

                            // Asks the controller for its capacity figures first; the reply
                            // decides which write path runs.
                            getHandler.Msg0xBL804056Handler((capacityResultCode, capacityInfo) =>
                            {
                                // A failed capacity query skips both paths and goes to the Unkown
                                // reply at the end.
                                if (YKTResultCodeHelper.IsOK(capacityResultCode))
                                {
                                    //原可保存授权数
                                    if ((long)(capacityInfo.NoSortAreaCapacity - capacityInfo.NoSortAreaCurrentCount) - m_authorizeCardInfo.Count >= 1000 && m_authorizeCardInfo.Count < 1000)
                                    {
                                        // First path: fewer than 1000 distinct cards, and at least
                                        // 1000 slots stay free in the area counted by
                                        // NoSortAreaCapacity after adding them. Example: capacity
                                        // 30000, 25000 used and 200 cards leave 4800 spare, so
                                        // this path runs. Only stored rows for the request's cards
                                        // are read back.
                                        string tmpSql = string.Format("  select * from CardAuthorize where DeviceID = {1} and DeviceTypeID = {2} and CardNo IN ({0})", cardStr, getHandler.Device.Identity.ID, (int)getHandler.Device.Identity.TypeID);
                                        // Card number to all rows for that card: the stored rows
                                        // first, then the request's rows merged in.
                                        Dictionary<string, List<CardAuthorize>> mergedDic= new Dictionary<string, List<CardAuthorize>>();

                                        // The query result arrives in this callback; everything
                                        // after it, down to nextAction, runs inside it.
                                        DBHandler.Single.DBService.ExcuteSqlQuery(tmpSql, (dataTable, exception) =>
                                            {
                                                if (exception == null)
                                                {
                                                    // An empty result only means there are no stored
                                                    // rows, and the request alone is merged below.
                                                    if (dataTable != null && dataTable.Rows.Count > 0)
                                                    {
                                                        foreach (DataRow dr in dataTable.Rows)
                                                        {
                                                            var deviceid = DBHelper.GetData<int>(dr["DeviceID"]);

                                                            var deviceType = DBHelper.GetData<ObjectType>(dr["DeviceTypeID"]);

                                                            var cardNo = DBHelper.GetData<string>(dr["CardNo"]);

                                                            var sdid = DBHelper.GetData<int>(dr["SDID"]);
                                                            var cardAuthorize = new CardAuthorize();
                                                            // Each stored row becomes a CardAuthorize through
                                                            // FillObject, and rows with a blank card number are
                                                            // skipped.
                                                            cardAuthorize.FillObject(dr, null);
                                                            if (!string.IsNullOrWhiteSpace(cardAuthorize.CardNo))
                                                            {
                                                                if (!mergedDic.ContainsKey(cardAuthorize.CardNo))
                                                                {
                                                                    mergedDic.Add(cardAuthorize.CardNo, new List<CardAuthorize> { cardAuthorize });
                                                                }
                                                                else
                                                                {
                                                                    mergedDic[cardAuthorize.CardNo].Add(cardAuthorize);
                                                                }
                                                            }
                                                        }
                                                    }

                                                    // Merge the request into the stored rows. A new card
                                                    // gets its own entry. For a known card, every stored
                                                    // row takes the incoming AuthorizeParams, and the
                                                    // incoming row is added only when no row for that
                                                    // card has its SDID, so a stored row for the same
                                                    // door stays and carries the new parameters.
                                                    authorizeDic[ip].ForEach(c =>
                                                    {
                                                        if (!string.IsNullOrWhiteSpace(c.CardNo))
                                                        {
                                                            if (!mergedDic.ContainsKey(c.CardNo))
                                                            {
                                                                mergedDic.Add(c.CardNo, new List<CardAuthorize> { c });
                                                            }
                                                            else
                                                            {
                                                                mergedDic[c.CardNo].ForEach(d => { d.AuthorizeParams = c.AuthorizeParams; });
                                                                if (mergedDic[c.CardNo].Find(d => d.SDID == c.SDID) == null)
                                                                {
                                                                    mergedDic[c.CardNo].Add(c);
                                                                }
                                                            }
                                                        }
                                                    });

                                                    // Rebuild the folded list from the merged rows, so
                                                    // each card sent to the controller carries both its
                                                    // stored doors and the requested ones.
                                                    m_authorizeCardInfo.Clear();

                                                    // Same fold as for the request alone, now over
                                                    // stored and incoming rows.
                                                    foreach (var item in mergedDic)
                                                    {
                                                        var resultAuthorize = ConvertToAuthorizeCardInfo(item.Value[0]);

                                                        for (int i = 1; i < item.Value.Count; i++)
                                                        {
                                                            var nextAuthorize = ConvertToAuthorizeCardInfo(item.Value[i]);
                                                            resultAuthorize.Authorize |= nextAuthorize.Authorize;
                                                            resultAuthorize.OpenDoorTimeInterval[item.Value[i].SDID - 1] = nextAuthorize.OpenDoorTimeInterval[item.Value[i].SDID - 1];
                                                        }

                                                        m_authorizeCardInfo.Add(resultAuthorize);
                                                    }

                                                    // Flat list of all merged rows; this is what gets
                                                    // stored once the write ends.
                                                    var tmpAuthorizeList = mergedDic.SelectMany(c => c.Value).ToList();

                                                    // Incoming rows of every card that failed in any
                                                    // batch; the completion callback uses it to keep
                                                    // failed cards out of the database.
                                                    List<CardAuthorize> allErrorList = new List<CardAuthorize>();
                                                    // Writes the folded cards to the controller. The
                                                    // first callback runs for each batch and sends a
                                                    // partial reply; the second runs once at the end and
                                                    // finishes this IP.
                                                    getHandler.Msg0xBL804060HandlerV2(authorizeDic[ip], m_authorizeCardInfo, (resultCode, currentList, errorList) =>
                                                    {
                                                        // Partial replies carry orderID with its top bit set
                                                        // as their sequence value. Example: the first batch
                                                        // gives (int)(1 | 0x80000000), which is -2147483647.
                                                        orderID++;

                                                        // Each batch reply starts from fresh lists, so it
                                                        // names only that batch's rows.
                                                        resultList = new List<CardAuthorize>();
                                                        tmpErrorList.Clear();

                                                        // With an error list, each failed card's incoming
                                                        // rows go into both this batch's list and the
                                                        // running list, and each accepted card maps back to
                                                        // its first incoming row.
                                                        if (errorList != null)
                                                        {
                                                            errorList.ForEach(c =>
                                                            {
                                                                var r = authorizeDic[ip].FindAll(d => d.CardNo == c.CardNo);
                                                                if (r != null)
                                                                {
                                                                    tmpErrorList.AddRange(r);
                                                                    allErrorList.AddRange(r);
                                                                }
                                                            });

                                                            currentList.ForEach(c =>
                                                            {
                                                                var r = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                                if (r != null) resultList.Add(r);
                                                            });

                                                            // Partial reply: false marks it as not final,
                                                            // followed by the device identity, the accepted rows
                                                            // and the failed rows.
                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                            new List<object>() { false, getHandler.Device.Identity, resultList, tmpErrorList }, orderID > 0 ? (int)(orderID | 0X80000000) : orderID);
                                                        }
                                                        else
                                                        {
                                                            // A null error list marks every folded card of this
                                                            // IP as failed, not only this batch, and the reply
                                                            // carries an empty accepted list.
                                                            m_authorizeCardInfo.ForEach(c =>
                                                            {
                                                                var r = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                                if (r != null) allErrorList.Add(r);
                                                            });

                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                            new List<object>() { false, getHandler.Device.Identity, resultList, allErrorList }, orderID > 0 ? (int)(orderID | 0X80000000) : orderID);
                                                        }
                                                    }, (resultCode2, allError) =>
                                                    {
                                                        // After a successful write, rows whose card never
                                                        // failed are kept for storage; a card that failed in
                                                        // any batch keeps none of its rows, for any door.
                                                        if (YKTResultCodeHelper.IsOK(resultCode2))
                                                        {
                                                            List<CardAuthorize> tmpInsertList = new List<CardAuthorize>();
                                                            foreach (var item in tmpAuthorizeList)
                                                            {
                                                                var errorItem = allErrorList.Find(d => d.CardNo == item.CardNo);

                                                                //如果没有发生失败则意味着成功，需要入库
                                                                if (errorItem == null)
                                                                {
                                                                    tmpInsertList.Add(item);
                                                                }
                                                            }

                                                            // The stored rows for these cards are removed before
                                                            // the new set is inserted, so a card ends up with
                                                            // only its merged rows; if the removal fails,
                                                            // nothing is inserted.
                                                            CardAuthorize.RemoveCardAuthorize(getHandler.Device.Identity, tmpInsertList, (isOK, errorStr) =>
                                                            {
                                                                if (isOK)
                                                                {
                                                                    CardAuthorize.AddCardAuthorize(tmpInsertList, (isOK2, errorStr2) =>
                                                                    {
                                                                        // A failed insert is only logged; the client still
                                                                        // gets the final reply below.
                                                                        if (!isOK2)
                                                                        {
                                                                            Log.WriteLog(string.Format("设备：{0}，标识：{1}，批量插入授权失败 原因：{2}",
                                                                                getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr2), LogLevel.Error);
                                                                        }

                                                                        // Final reply for this IP: true, the device identity
                                                                        // and no row lists.
                                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                          new List<object>() { true, getHandler.Device.Identity, null, null });

                                                                        // Hands control back so the next IP is processed.
                                                                        nextAction();
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    // Removal failed: the database keeps its old rows
                                                                    // although the controller already holds the new set.
                                                                    Log.WriteLog(string.Format("设备：{0}，标识：{1}，清理授权失败 原因：{2}",
                                                                                     getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr), LogLevel.Error);

                                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                      new List<object>() { true, getHandler.Device.Identity, null, null });

                                                                    nextAction();
                                                                }
                                                            });
                                                        }
                                                        else
                                                        {
                                                            // Write failed: the incoming rows of all folded
                                                            // cards are added to the current resultList and
                                                            // sent, marked false, with the last batch's
                                                            // failures.
                                                            m_authorizeCardInfo.ForEach(c =>
                                                            {
                                                                var r = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                                if (r != null) resultList.Add(r);
                                                            });

                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                    new List<object>() { false, getHandler.Device.Identity, resultList, tmpErrorList });

                                                            nextAction();
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    //数据库错误
                                                    Log.WriteLog("授权时数据库错误！", LogLevel.Error);
                                                    // On a query error the client gets no reply for this
                                                    // IP, and the walk moves on.
                                                    nextAction();
                                                }
                                            }, false);
                                    }
                                    else if ((long)capacityInfo.SortAreaCapacity - m_authorizeCardInfo.Count >= 0)
                                    {
                                        // Second path, taken when the first one is not and the
                                        // request's distinct card count fits SortAreaCapacity:
                                        // every stored row of the device is read, not only the
                                        // request's cards.
                                        string tmpSql = string.Format("  select * from CardAuthorize where DeviceID = {0} and DeviceTypeID = {1}",
                                                      getHandler.Device.Identity.ID, (int)getHandler.Device.Identity.TypeID);

                                        DBHandler.Single.DBService.ExcuteSqlQuery(tmpSql, (dataTable, exception) =>
                                        {
                                            if (exception == null)
                                            {
                                                // Rows to store after the write, filled in by the
                                                // completion callback.
                                                List<CardAuthorize> tmpInsertList = new List<CardAuthorize>();
                                                // Here failed cards are kept as AuthorizeCardInfo
                                                // entries and compared by card number at the end.
                                                List<AuthorizeCardInfo> allErrorList = new List<AuthorizeCardInfo>();
                                                Dictionary<string, List<CardAuthorize>> mergedDic = new Dictionary<string, List<CardAuthorize>>();

                                                // An empty result means the folded list holds only
                                                // the request's cards.
                                                if (dataTable != null && dataTable.Rows.Count > 0)
                                                {
                                                    foreach (DataRow dr in dataTable.Rows)
                                                    {
                                                        var deviceid = DBHelper.GetData<int>(dr["DeviceID"]);

                                                        var deviceType = DBHelper.GetData<ObjectType>(dr["DeviceTypeID"]);

                                                        var cardNo = DBHelper.GetData<string>(dr["CardNo"]);

                                                        var sdid = DBHelper.GetData<int>(dr["SDID"]);

                                                        var cardAuthorize = new CardAuthorize();
                                                        cardAuthorize.FillObject(dr, null);
                                                        if (!string.IsNullOrWhiteSpace(cardAuthorize.CardNo))
                                                        {
                                                            if (!mergedDic.ContainsKey(cardAuthorize.CardNo))
                                                            {
                                                                mergedDic.Add(cardAuthorize.CardNo, new List<CardAuthorize> { cardAuthorize });
                                                            }
                                                            else
                                                            {
                                                                mergedDic[cardAuthorize.CardNo].Add(cardAuthorize);
                                                            }
                                                        }
                                                    }
                                                }

                                                // Same merge rule as the first path: incoming
                                                // parameters overwrite every stored row of the card,
                                                // and an incoming row is added only if its door is
                                                // absent.
                                                authorizeDic[ip].ForEach(c =>
                                                {
                                                    if (!string.IsNullOrWhiteSpace(c.CardNo))
                                                    {
                                                        if (!mergedDic.ContainsKey(c.CardNo))
                                                        {
                                                            mergedDic.Add(c.CardNo, new List<CardAuthorize> { c });
                                                        }
                                                        else
                                                        {
                                                            mergedDic[c.CardNo].ForEach(d => { d.AuthorizeParams = c.AuthorizeParams; });
                                                            if (mergedDic[c.CardNo].Find(d => d.SDID == c.SDID) == null)
                                                            {
                                                                mergedDic[c.CardNo].Add(c);
                                                            }
                                                        }
                                                    }
                                                });

                                                // The folded list now covers every card stored for
                                                // the device plus the new ones, so its count can
                                                // exceed the one checked before the query.
                                                m_authorizeCardInfo.Clear();

                                                foreach (var item in mergedDic)
                                                {
                                                    var resultAuthorize = ConvertToAuthorizeCardInfo(item.Value[0]);

                                                    for (int i = 1; i < item.Value.Count; i++)
                                                    {
                                                        var nextAuthorize = ConvertToAuthorizeCardInfo(item.Value[i]);
                                                        resultAuthorize.Authorize |= nextAuthorize.Authorize;
                                                        resultAuthorize.OpenDoorTimeInterval[item.Value[i].SDID - 1] = nextAuthorize.OpenDoorTimeInterval[item.Value[i].SDID - 1];
                                                    }

                                                    m_authorizeCardInfo.Add(resultAuthorize);
                                                }

                                                var tmpAuthorizeList = mergedDic.SelectMany(c => c.Value).ToList();

                                                // Re-checks capacity against the merged total.
                                                // Example: SortAreaCapacity 5000, 1200 new cards and
                                                // 3900 other stored cards give 5100, so the request
                                                // is answered with SpaceFull.
                                                if (m_authorizeCardInfo.Count <= (long)capacityInfo.SortAreaCapacity)
                                                {
                                                    // The SortCard area call must succeed before any
                                                    // card is written.
                                                    getHandler.Msg0xBL804057Handler(AreaType.SortCard, (areaResultCode) =>
                                                    {
                                                        if (YKTResultCodeHelper.IsOK(areaResultCode))
                                                        {
                                                            // Writes all folded cards; the first callback runs
                                                            // for each batch, the second once at the end.
                                                            getHandler.Msg0xBL804062Handler(m_authorizeCardInfo, (resultCode7, currentList, errorList) =>
                                                            {
                                                                // A batch the controller refused failed as a whole, as one with no reply does.
                                                                if (YKTResultCodeHelper.IsError(resultCode7)) errorList = currentList;
                                                                // Reset for each batch so every partial reply lists
                                                                // only that batch's rows.
                                                                tmpErrorList.Clear();
                                                                resultList = new List<CardAuthorize>();

                                                                // Accepted cards map to their first merged row,
                                                                // which may be a stored row rather than an incoming
                                                                // one.
                                                                currentList.ForEach(c =>
                                                                {
                                                                    var r = tmpAuthorizeList.Find(d => d.CardNo == c.CardNo);
                                                                    if (r != null) resultList.Add(r);
                                                                });

                                                                // Each failed card adds all its merged rows to this
                                                                // batch's failures and its controller entry to the
                                                                // running list.
                                                                if (errorList.Count > 0)
                                                                {
                                                                    errorList.ForEach(c =>
                                                                    {
                                                                        var r = tmpAuthorizeList.FindAll(d => d.CardNo == c.CardNo);
                                                                        if (r != null) tmpErrorList.AddRange(r);
                                                                        allErrorList.Add(c);
                                                                    });
                                                                }

                                                                // Counted after the failures are collected; the
                                                                // sequence value is built as in the first path.
                                                                orderID++;

                                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                new List<object>() { false, getHandler.Device.Identity, resultList, tmpErrorList }, orderID > 0 ? (int)(orderID | 0X80000000) : orderID);
                                                            }, (resultCode) =>
                                                            {
                                                                if (YKTResultCodeHelper.IsOK(resultCode))
                                                                {
                                                                    // Keeps every merged row whose card never failed,
                                                                    // including rows that were only read back from the
                                                                    // database.
                                                                    foreach (var item in tmpAuthorizeList)
                                                                    {
                                                                        var errorItem = allErrorList.Find(d => d.CardNo == item.CardNo);

                                                                        //如果没有发生失败则意味着成功，需要入库
                                                                        if (errorItem == null)
                                                                        {
                                                                            tmpInsertList.Add(item);
                                                                        }
                                                                    }

                                                                    // This call gets only the device identity, not a
                                                                    // card list, and the insert runs only after it
                                                                    // succeeds.
                                                                    CardAuthorize.RemoveCardAuthorize(getHandler.Device.Identity, (isOK, errorStr) =>
                                                                    {
                                                                        if (isOK)
                                                                        {
                                                                            CardAuthorize.AddCardAuthorize(tmpInsertList, (isOK2, errorStr2) =>
                                                                            {
                                                                                if (!isOK2)
                                                                                {
                                                                                    Log.WriteLog(string.Format("设备：{0}，标识：{1}，批量插入授权失败 原因：{2}",
                                                                                        getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr2), LogLevel.Error);
                                                                                }

                                                                                // Final reply, the same shape as in the first path.
                                                                                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                                  new List<object>() { true, getHandler.Device.Identity, null, null });

                                                                                nextAction();
                                                                            });
                                                                        }
                                                                        else
                                                                        {
                                                                            Log.WriteLog(string.Format("设备：{0}，标识：{1}，清理授权失败 原因：{2}",
                                                                                             getHandler.Device.Name, getHandler.Device.Identity.ToString(), errorStr), LogLevel.Error);

                                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                              new List<object>() { true, getHandler.Device.Identity, null, null });

                                                                            nextAction();
                                                                        }
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    // Write failed: the incoming rows of all folded
                                                                    // cards are added to the current resultList, and the
                                                                    // reply is marked true.
                                                                    m_authorizeCardInfo.ForEach(c =>
                                                                    {
                                                                        var tmpResultItem = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                                        if (tmpResultItem != null) resultList.Add(tmpResultItem);
                                                                    });

                                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                            new List<object>() { true, getHandler.Device.Identity, resultList, tmpErrorList });

                                                                    nextAction();
                                                                }
                                                            });
                                                        }
                                                        else
                                                        {
                                                            // The SortCard area call failed before any batch, so
                                                            // the final reply carries lists that are still
                                                            // empty.
                                                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                                    new List<object>() { true, getHandler.Device.Identity, resultList, tmpErrorList });

                                                            nextAction();
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    // Merged total too large: SpaceFull, with this IP's
                                                    // incoming rows returned as the failed list.
                                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.SpaceFull, messageBag.Head.OrderID, operatorLog,
                                                                            new List<object>() { true, getHandler.Device.Identity, null, authorizeDic[ip] });

                                                    nextAction();
                                                }
                                            }
                                            else
                                            {
                                                //数据库错误
                                                Log.WriteLog("授权时数据库错误！", LogLevel.Error);
                                                nextAction();
                                            }
                                        }, false);
                                    }
                                    else
                                    {
                                        // Neither path fits: SpaceFull, with the incoming rows
                                        // returned.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.SpaceFull, messageBag.Head.OrderID, operatorLog,
                                                                    new List<object>() { true, getHandler.Device.Identity, null, authorizeDic[ip] });

                                        nextAction();
                                    }
                                }
                                else
                                {
                                    // Capacity query failed: Unkown, with the incoming rows, and
                                    // no write is tried.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.Unkown, messageBag.Head.OrderID, operatorLog,
                                                                  new List<object>() { true, getHandler.Device.Identity, null, authorizeDic[ip] });

                                    nextAction();
                                }
                            });

                            #endregion V2
                        }
                        else
                        {
                            // A controller that is not connected is reported as a platform
                            // failure, and its rows are returned unchanged. An unknown controller
                            // is reported with an empty identity.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.Unkown, messageBag.Head.OrderID, operatorLog,
                                                        new List<object>() { true, getHandler != null ? getHandler.Device.Identity : IdentityGUID.Empty, null, authorizeDic[ip] });
                            // Moves on to the next IP.
                            nextAction();
                        }
                    }, () =>
                    {
                        // Closing reply after the IPs: true, an empty identity and no rows.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                            new List<object>() { true, IdentityGUID.Empty, null, null });
                    });
                }
            }
        }

        /// <summary>
        /// Converts one row into the controller's card format. SDID 1 to 4 selects one door flag,
        /// 255 selects all four, and any other value leaves None. AuthorizeParams must be a
        /// BLAuthorizeParamsInfo; otherwise the as cast gives null and the first read of tmpParam
        /// throws.
        /// </summary>
        AuthorizeCardInfo ConvertToAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            var tmpParam = cardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo;
            OpenDoorAuthorize od = OpenDoorAuthorize.None;
            if (cardAuthorize.SDID != 255)
            {
                switch (cardAuthorize.SDID)
                {
                    case 1:
                        od = OpenDoorAuthorize.Door1;
                        break;

                    case 2:
                        od = OpenDoorAuthorize.Door2;
                        break;

                    case 3:
                        od = OpenDoorAuthorize.Door3;
                        break;

                    case 4:
                        od = OpenDoorAuthorize.Door4;
                        break;
                }
            }
            else
            {
                od = OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
            }
            // Validity, open count, privilege, status and holiday limit come from the parameters;
            // the ushort cast keeps only the low 16 bits of OpenDoorCount.
            var authorizeCardInfo = new AuthorizeCardInfo()
            {
                CardNo = cardAuthorize.CardNo,
                Password = cardAuthorize.Password,
                TermOfValidity = tmpParam.ValidityTime,
                Frequency = (ushort)tmpParam.OpenDoorCount,
                Authorize = od,
                Privilege = (AuthorizePrivilege)tmpParam.Privilege,
                Status = (AuthorizeStatus)tmpParam.Status,
                HolidayLimit = tmpParam.HolidayLimit,
                SDID = cardAuthorize.SDID,
            };

            if (cardAuthorize.SDID == 255)
            {
                authorizeCardInfo.OpenDoorTimeInterval.ForEach(c => { c = 1; });
            }
            else
            {
                // Only the slot for this row's door is set. Example: SDID 3 with interval 2 sets
                // slot 2 to 2.
                authorizeCardInfo.OpenDoorTimeInterval[cardAuthorize.SDID - 1] = (byte)tmpParam.OpenDoorTimeInterval;
            }

            return authorizeCardInfo;
        }

        /// <summary>
        /// Maps an SDID to door flags by the same rule as ConvertToAuthorizeCardInfo: 1 to 4 pick
        /// one door, 255 picks all four, and anything else gives None.
        /// </summary>
        OpenDoorAuthorize ConverToOpenDoorAuthorize(int sdid)
        {
            OpenDoorAuthorize od = OpenDoorAuthorize.None;
            if (sdid != 255)
            {
                switch (sdid)
                {
                    case 1:
                        od = OpenDoorAuthorize.Door1;
                        break;

                    case 2:
                        od = OpenDoorAuthorize.Door2;
                        break;

                    case 3:
                        od = OpenDoorAuthorize.Door3;
                        break;

                    case 4:
                        od = OpenDoorAuthorize.Door4;
                        break;
                }
            }
            else
            {
                od = OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
            }

            return od;
        }

        /// <summary>
        /// Copies the interval for the row's own door into the info, only when both are given, the
        /// SDIDs differ and the stored value differs. Example: info for SDID 1 and a row for SDID 2
        /// with interval 5 set slot 1 to 5.
        /// </summary>
        void UpdateOpenDoorTimeInterval(AuthorizeCardInfo m_AuthorizeCardInfo, CardAuthorize m_CardAuthorize)
        {
            // The as cast requires AuthorizeParams to be a BLAuthorizeParamsInfo, or reading
            // OpenDoorTimeInterval throws.
            if (m_AuthorizeCardInfo != null && m_CardAuthorize != null &&
                m_AuthorizeCardInfo.SDID != m_CardAuthorize.SDID &&
                m_AuthorizeCardInfo.OpenDoorTimeInterval[m_CardAuthorize.SDID - 1] != (m_CardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo).OpenDoorTimeInterval)
            {
                m_AuthorizeCardInfo.OpenDoorTimeInterval[m_CardAuthorize.SDID - 1] = (byte)(m_CardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo).OpenDoorTimeInterval;
            }
        }
    }
}
