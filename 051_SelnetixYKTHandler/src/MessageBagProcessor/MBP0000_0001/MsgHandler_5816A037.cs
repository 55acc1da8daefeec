/*
 * Writes card authorizations from a client request to access devices, one device ip at a time, and
 * sends progress and result replies back to the client. The request holds a dictionary from ip to
 * the CardAuthorize rows wanted on that device. ProcessMessageBag walks the ips with
 * CommFunction.AsynForeachList, reads each device's capacity, and then either adds the cards to
 * the no-sort area or rebuilds the sort area from stored rows plus new rows. In both paths, stored
 * permissions for the same card are OR-merged into the new record by UpdateAuthorize, and the
 * CardAuthorize table is updated after the device reports completion. Per-ip state lives in
 * captured locals that are reset at the start of each ip, and the next ip is reached through the
 * nextAction callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.Protocol;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.Language;
using Selnetix.Comm.Helper;
using System.Data;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.YKT.DBManager;
using Newtonsoft.Json;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Handler;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Handles one request message ID and answers with a second ID. Every reply for the request
    /// carries the request's Head.OrderID, so the client can match progress and final replies to
    /// the request.
    /// </summary>
    public class MsgHandler_5816A037 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Identifies which incoming message this processor handles; replies use the separate ID
        /// held in rndMsgID.
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x05816037;
            }
        }

        /// <summary>
        /// The description text comes from the language resources, so it follows the configured
        /// language.
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2037);
            }
        }

        /// <summary>
        /// Drives the whole request through nested asynchronous callbacks rather than a linear
        /// sequence. The order is capacity query, database query, device write, database update,
        /// and reply, and each step starts inside the previous step's callback. Work for an ip ends
        /// only where nextAction is called, so a branch that skips it stops the walk over the ips.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With no communicator or message there is nowhere to reply to, so the method returns
            // without sending anything.
            if (communicator == null || messageBag == null) return;

            // Every reply in this method goes out under this ID, whether it reports progress, a
            // per-device result or the final result.
            int rndMsgID = 0x06816037;
            // The first data item must be the ip-to-cards dictionary; an item of another type
            // gives null here.
            Dictionary<string, List<CardAuthorize>> authorizeDic = messageBag.MessageData[0] as Dictionary<string, List<CardAuthorize>>;
            // Shared by every callback below and reset for each ip; it counts the progress replies
            // sent for the current device.
            int orderID = 0;
            // An unauthenticated client gets no reply at all, not even an error.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }
            // Holds the quoted, comma-separated card numbers of the current ip. The same string is
            // used both in the SQL IN list and in the operator log text.
            string cardStr = string.Empty;

            // The dictionary keys are the device ips, so each ip is visited once in key order.
            List<string> ipList = authorizeDic.Select(c=>c.Key).ToList();

            // The first lambda handles one ip and must finish by calling nextAction. The second
            // lambda runs once after the last ip has been handled.
            CommFunction.AsynForeachList<string>(ipList, (ip, 
                nextAction) =>
                {
                    // These captured locals outlive one iteration, so they are cleared here to
                    // stop values from the previous ip leaking into this one.
                    orderID = 0;
                    cardStr = string.Empty;
                    // Gives null when no server handler is registered for the ip. That case is
                    // handled in the DeviceOffline branch below.
                    CU5816AServerHandler handler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(ip);
                    List<AuthorizeCardInfo64> m_authorizeCardInfo = new List<AuthorizeCardInfo64>();
                    List<CardAuthorize> resultList = new List<CardAuthorize>();
                    List<CardAuthorize> tmpErrorList = new List<CardAuthorize>();

                    // Builds the device-side record for each requested row, keeping the order of
                    // the request.
                    authorizeDic[ip].ForEach(c=>
                        {
                            AuthorizeCardInfo64 authorizeCardInfo = ConvertToAuthorizeCardInfo(c);

                            m_authorizeCardInfo.Add(authorizeCardInfo);
                        });

                    // Each card number is wrapped in single quotes, with inner quotes doubled, and
                    // a comma is added after it. For example, cards A1 and B2 give 'A1','B2',
                    // before the trailing comma is cut off below.
                    m_authorizeCardInfo.ForEach(c => { cardStr += string.Format("'{0}',", (c.CardNo ?? string.Empty).Replace("'", "''")); });
                    // An ip with no cards has nothing to write, so it is skipped.
                    if (m_authorizeCardInfo.Count == 0)
                    {
                        nextAction();
                        return;
                    }
                    // The empty check above guarantees at least one trailing comma, so removing
                    // the last character is always possible. For example, 'A1','B2', becomes
                    // 'A1','B2'.
                    cardStr = cardStr.Substring(0, cardStr.Length - 1);
                    // The log entry takes the validity period from the first card only, and it
                    // uses the ip as the name when no handler is registered.
                    operatorLog.DetailContent +=
                        string.Format(LanguageManager.GetString(CommKey.Comm_Key2239),
                    handler != null ? handler.Device.Name : ip,
                    m_authorizeCardInfo[0].TermOfValidity.ToString("yyyy-MM-dd HH:mm:ss"),
                    cardStr.Replace("'", ""));

                    // Only a registered and connected handler is sent device commands; any other
                    // ip gets an offline reply listing all of its cards as failed.
                    if (handler != null && handler.IsConnect)
                    {
                        // Asks the device for its area capacities; the callback receives the
                        // result code and the capacity figures used to choose the write path.
                        handler.Msg0xCU5816032Handler(
                            (resultCode,
                            capacityInfo) =>
                        {
                            // A failed capacity query skips both write paths and answers with the
                            // unknown result code.
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // Takes the no-sort path only when the batch has fewer than 1000
                                // cards and at least 1000 free places would remain afterwards. For
                                // example, capacity 20000, current 18500 and 400 cards give 1100,
                                // so this path is used. With 600 cards the result is 900, so the
                                // sort-area branch is tried instead.
                                if (capacityInfo.NoSortAreaCapacity - capacityInfo.NoSortAreaCurrentCount - m_authorizeCardInfo.Count >= 1000 &&
                                    m_authorizeCardInfo.Count < 1000)
                                {
                                    // Loads the stored authorizations of this device only for the
                                    // cards in the batch, so that their existing permissions can
                                    // be merged into the new records.
                                    string sql =
                                        string.Format("  select * from CardAuthorize " +
                                        "where DeviceID = {1} and DeviceTypeID = {2} and CardNo IN ({0})",
                                        cardStr,
                                        handler.Device.Identity.ID,
                                        (int)handler.Device.Identity.TypeID);

                                    // Groups the stored rows by card number; one card may have
                                    // several rows for the same device.
                                    Dictionary<string, List<QueryDoorTag>> devDic = new Dictionary<string, List<QueryDoorTag>>();

                                    // The callback gets either a table or an exception. On an
                                    // exception the ip is closed with a log entry and no reply.
                                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                                    {
                                        if (exception == null)
                                        {
                                            if (dataTable != null && dataTable.Rows.Count > 0)
                                            {
                                                // Each stored row becomes a CardAuthorize through
                                                // FillObject, paired with the row's device type and
                                                // ID so it can be checked against the handler
                                                // identity below.
                                                foreach (DataRow dev in dataTable.Rows)
                                                {
                                                    int deviceID = DBHelper.GetData<int>(dev["DeviceID"]);
                                                    ObjectType deviceType = DBHelper.GetData<ObjectType>(dev["DeviceTypeID"]);
                                                    string cardNO = DBHelper.GetData<string>(dev["CardNo"]);

                                                    CardAuthorize tmp = new CardAuthorize();
                                                    tmp.FillObject(dev, null);

                                                    // The first row for a card creates its list, and
                                                    // later rows are appended to it.
                                                    if (devDic.ContainsKey(cardNO))
                                                    {
                                                        devDic[cardNO].Add(new QueryDoorTag(tmp, deviceType, deviceID, 0));
                                                    }
                                                    else
                                                    {
                                                        devDic.Add(cardNO, new List<QueryDoorTag>() { new QueryDoorTag(tmp, deviceType, deviceID, 0) });
                                                    }
                                                }
                                            }

                                            // Widens each new record with the permissions already
                                            // stored for the card, so that writing the batch does
                                            // not drop doors the card could open before.
                                            m_authorizeCardInfo.ForEach(c =>
                                            {
                                                if (devDic.ContainsKey(c.CardNo))
                                                {
                                                    List<QueryDoorTag> doorList = devDic[c.CardNo];
                                                    // Keeps only the stored rows whose type and ID, with
                                                    // a zero third part, equal the handler's identity.
                                                    List<QueryDoorTag> tag = doorList.FindAll(e => handler.Device.Identity == new IdentityGUID(e.Type, e.ID, 0));
                                                    if (tag != null)
                                                    {
                                                        tag.ForEach(d =>
                                                        {
                                                            // ORs the stored door bytes into the new record and
                                                            // fills in time intervals that the new record leaves
                                                            // at zero.
                                                            UpdateAuthorize(c, d.Authorize.AuthorizeParams as CU5816AuthorizeParamsInfo);
                                                        });
                                                    }
                                                }
                                            });
                                            // Collects, across all progress callbacks, the
                                            // requested rows that ended up in an error list.
                                            List<CardAuthorize> allErrorList = new List<CardAuthorize>();
                                            // Writes the merged records to the no-sort area. The
                                            // first callback reports a partial result for each
                                            // chunk and never calls nextAction; the second
                                            // callback runs at completion and ends the ip.
                                            handler.Msg0xCU5816036HandlerV2(authorizeDic[ip], m_authorizeCardInfo,
                                            (resultCode1, currentList, errorList) =>
                                                {
                                                    // Numbers this progress reply; the value is at least
                                                    // 1 when it is sent.
                                                    orderID++;
                                                    // Each progress reply reports only its own chunk, so
                                                    // the chunk's result list and error list are rebuilt
                                                    // here.
                                                    resultList = new List<CardAuthorize>();
                                                    tmpErrorList.Clear();
                                                    // A non-null error list means the chunk was handled:
                                                    // the listed cards failed and the cards in
                                                    // currentList succeeded. A null list is treated as
                                                    // the whole batch failing.
                                                    if (errorList != null)
                                                    {
                                                        errorList.ForEach(c =>
                                                        {
                                                            // A card number may appear in more than one
                                                            // requested row, so FindAll adds every matching row
                                                            // to the error lists.
                                                            List<CardAuthorize> tmp = authorizeDic[ip].FindAll(d => d.CardNo == c.CardNo);
                                                            if (tmp != null)
                                                            {
                                                                tmpErrorList.AddRange(tmp);
                                                                allErrorList.AddRange(tmp);
                                                            }
                                                        });
                                                        currentList.ForEach(c =>
                                                        {
                                                            var card = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                            if (card != null)
                                                            {
                                                                resultList.Add(card);
                                                            }
                                                        });
                                                        // Sends a progress reply whose first flag is false,
                                                        // meaning the request is not finished. The order
                                                        // number gets its high bit set, so orderID 1 becomes
                                                        // 2147483649, which is -2147483647 as an int.
                                                        yktClientHandler.SendRespondMessageBag(
                                                            communicator,
                                                            rndMsgID,
                                                            YKTResultCode.OK,
                                                            messageBag.Head.OrderID,
                                                            operatorLog,
                                                            new List<object>() { false, handler.Device.Identity, resultList, tmpErrorList },
                                                            (orderID > 0) ? (int)((long)orderID|2147483648L) : orderID);
                                                    }
                                                    else
                                                    {
                                                        // With no error list, every requested row matching
                                                        // the batch is counted as failed, and the reply
                                                        // sends the accumulated allErrorList.
                                                        m_authorizeCardInfo.ForEach(c =>
                                                        {
                                                            var card = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                            if (card != null)
                                                            {
                                                                allErrorList.Add(card);
                                                            }
                                                        });
                                                        yktClientHandler.SendRespondMessageBag(
                                                            communicator,
                                                            rndMsgID,
                                                            YKTResultCode.OK,
                                                            messageBag.Head.OrderID,
                                                            operatorLog,
                                                            new List<object>() { false, handler.Device.Identity, resultList, allErrorList },
                                                            (orderID > 0) ? (int)((long)orderID | 2147483648L) : orderID);
                                                    }
                                                },
                                                (resultCode2,
                                                errorList) =>
                                                {
                                                    // The completion callback; a non-null error list
                                                    // leads to saving the rows that were not reported in
                                                    // it.
                                                    if (errorList != null)
                                                    {
                                                        errorList.ForEach(c =>
                                                        {
                                                            // The rows matching the reported cards are added to
                                                            // resultList, which is then sent as the third item
                                                            // of the final reply.
                                                            var card = authorizeDic[ip].FindAll(d => d.CardNo == c.CardNo);
                                                            if (card != null)
                                                            {
                                                                resultList.AddRange(card);
                                                            }
                                                        });

                                                        // Saves the requested rows one after another, each
                                                        // save starting only after the previous one has
                                                        // called nextAction2.
                                                        CommFunction.AsynForeachList<CardAuthorize>(authorizeDic[ip],
                                                            (tmpAuthorize,
                                                            nextAction2) =>
                                                            {
                                                                // A row whose card number appears in the device's
                                                                // error list is skipped and not stored.
                                                                var c = errorList.Find(d => d.CardNo == tmpAuthorize.CardNo);
                                                                if (c==null)
                                                                {
                                                                    // A failed save is only logged, and the loop goes on
                                                                    // with the next row, so one database failure does
                                                                    // not stop the rest.
                                                                    CardAuthorize.AddCardAuthorize(tmpAuthorize, (dbOK) =>{
                                                                        if (!dbOK)
                                                                        {
                                                                            Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}", 
                                                                                tmpAuthorize.PersonnelName,tmpAuthorize.CardNo), LogLevel.Error);
                                                                        }
                                                                        nextAction2();
                                                                    });
                                                                }
                                                                else
                                                                {
                                                                    nextAction2();
                                                                }
                                                            }, () =>
                                                            {
                                                                // The final reply for this device sets the flag to
                                                                // true; tmpErrorList still holds the errors of the
                                                                // last progress chunk.
                                                                yktClientHandler.SendRespondMessageBag(
                                                                    communicator,
                                                                    rndMsgID,
                                                                    YKTResultCode.OK,
                                                                    messageBag.Head.OrderID,
                                                                    operatorLog,
                                                                    new List<object>() { true, handler.Device.Identity, resultList,
                                                                    tmpErrorList });
                                                                // Moves the outer walk to the next ip only after all
                                                                // database saves have finished.
                                                                nextAction();
                                                            });
                                                    }
                                                    else
                                                    {
                                                        // With no error list at completion, every requested
                                                        // row matching the batch is put in resultList.
                                                        m_authorizeCardInfo.ForEach(c =>
                                                        {
                                                            var card = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                            if (card != null)
                                                            {
                                                                resultList.Add(card);
                                                            }
                                                        });
                                                        // Unlike the other replies, this one passes the
                                                        // device's completion code through instead of OK.
                                                        yktClientHandler.SendRespondMessageBag(
                                                            communicator,
                                                            rndMsgID,
                                                            resultCode2,
                                                            messageBag.Head.OrderID,
                                                            operatorLog,
                                                            new List<object>() { true, handler.Device.Identity, resultList,
                                                            tmpErrorList });
                                                        nextAction();
                                                    }
                                                });
                                        }
                                        else
                                        {
                                            Log.WriteLog("授权时数据库错误！", LogLevel.Error);
                                            nextAction();
                                        }
                                    }, false);
                                }
                                else if (capacityInfo.SortAreaCapacity - m_authorizeCardInfo.Count >= 0)
                                {
                                    // Sort-area path, reached when the batch alone fits the sort
                                    // area. It reloads every stored row for this device, because
                                    // the sort area is rewritten as a whole.
                                    string sql =
                                        string.Format("  select * from CardAuthorize " +
                                        "where DeviceID = {0} and DeviceTypeID = {1}",
                                        handler.Device.Identity.ID,
                                        (int)handler.Device.Identity.TypeID);
                                    // As in the no-sort path, a query exception closes the ip with
                                    // a log entry and no reply.
                                    DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                                    {
                                        if (exception == null)
                                        {
                                            // The list built from the request alone is discarded;
                                            // it is rebuilt below from the merged set of stored
                                            // and new rows.
                                            m_authorizeCardInfo.Clear();
                                            // Filled at completion with the rows to store again
                                            // after the device write.
                                            List<CardAuthorize> tmpInsertList = new List<CardAuthorize>();
                                            // Holds device-side records that any progress callback
                                            // reported as failed, so that those cards are left out
                                            // of the database.
                                            List<AuthorizeCardInfo64> allErrorList = new List<AuthorizeCardInfo64>();
                                            // Keyed by card number; each list holds every row,
                                            // stored or new, that the card will have on this
                                            // device.
                                            Dictionary<string, List<CardAuthorize>> mergedDic = new Dictionary<string, List<CardAuthorize>>();

                                            // A device with no stored rows leaves mergedDic empty,
                                            // so only the requested rows are written.
                                            if (dataTable != null && dataTable.Rows.Count > 0)
                                            {
                                                foreach (DataRow dev in dataTable.Rows)
                                                {
                                                    int deviceID = DBHelper.GetData<int>(dev["DeviceID"]);
                                                    ObjectType deviceType = DBHelper.GetData<ObjectType>(dev["DeviceTypeID"]);
                                                    string cardNO = DBHelper.GetData<string>(dev["CardNo"]);
                                                    int sdid = DBHelper.GetData<int>(dev["SDID"]);

                                                    CardAuthorize tmp = new CardAuthorize();
                                                    tmp.FillObject(dev, null);

                                                    // Rows without a usable card number can't be keyed,
                                                    // so they are dropped from the rebuild.
                                                    if (string.IsNullOrWhiteSpace(tmp.CardNo))
                                                    {
                                                        continue;
                                                    }

                                                    // Stored rows for the same card number collect in
                                                    // one list.
                                                    if (!mergedDic.ContainsKey(tmp.CardNo))
                                                    {
                                                        mergedDic.Add(tmp.CardNo, new List<CardAuthorize>() { tmp });
                                                    }
                                                    else
                                                    {
                                                        mergedDic[tmp.CardNo].Add(tmp);
                                                    }
                                                }
                                            }

                                            // New rows are merged in after the stored ones, so
                                            // they take priority when their SDID matches a stored
                                            // row.
                                            authorizeDic[ip].ForEach(c =>
                                            {
                                                // A requested row without a card number is silently
                                                // left out of the device write.
                                                if (string.IsNullOrWhiteSpace(c.CardNo))
                                                {
                                                    return;
                                                }

                                                // A card that has nothing stored gets a list holding
                                                // only its new row.
                                                if (!mergedDic.ContainsKey(c.CardNo))
                                                {
                                                    mergedDic.Add(c.CardNo, new List<CardAuthorize>() { c });
                                                }
                                                else
                                                {
                                                    // A stored row and a new row with the same card and
                                                    // the same SDID are treated as duplicates, and the
                                                    // new one replaces the stored one and goes first, so
                                                    // its values lead the device record. Rows with a different
                                                    // SDID are kept side by side and merged into one device
                                                    // record below.
                                                    mergedDic[c.CardNo].RemoveAll(d => d.SDID == c.SDID);
                                                    mergedDic[c.CardNo].Insert(0, c);
                                                }
                                            });

                                            // Produces one device record for each card. The first
                                            // row in the card's list gives the base values, such
                                            // as validity, password and status, and the rest only
                                            // add door bytes and time intervals.
                                            foreach (KeyValuePair<string, List<CardAuthorize>> card in mergedDic)
                                            {
                                                // The first entry is the new row when the card was
                                                // in the request, because the insert above puts it
                                                // at index 0.
                                                AuthorizeCardInfo64 tmpCardInfo = ConvertToAuthorizeCardInfo(card.Value[0]);

                                                // Starts at index 1 because index 0 already gave the
                                                // base record.
                                                for (int i = 1; i < card.Value.Count; i++)
                                                {
                                                    UpdateAuthorize(tmpCardInfo, card.Value[i].AuthorizeParams as CU5816AuthorizeParamsInfo);
                                                }

                                                m_authorizeCardInfo.Add(tmpCardInfo);
                                            }

                                            // Flattens all merged rows. They are used to map
                                            // device results back to rows and, at completion, as
                                            // the set to store again.
                                            List<CardAuthorize> tmpAuthorizeList = mergedDic.SelectMany(c => c.Value).ToList();

                                            // Checked again after merging, because stored cards
                                            // add to the count. For example, with SortAreaCapacity
                                            // 500, a batch of 450 passes the first check, but 80
                                            // extra stored cards make 530 records, which leads to
                                            // the SpaceFull reply.
                                            if (m_authorizeCardInfo.Count <= capacityInfo.SortAreaCapacity)
                                            {
                                                /*操作写入硬件*/
                                                handler.Msg0xCU5816033Handler(AreaType.SortCard,
                                                areaResultCode =>
                                                {
                                                    // The sort-card area call must succeed before any
                                                    // record is written; otherwise the device is
                                                    // answered without a write.
                                                    if (YKTResultCodeHelper.IsOK(areaResultCode))
                                                    {
                                                        
                                                        // Writes the merged records; the first callback
                                                        // reports each chunk and the second runs at
                                                        // completion.
                                                        handler.Msg0xCU5816038Handler(m_authorizeCardInfo,
                                                        (resultCode4, currentList, errorList) =>
                                                        {
                                                            // Each chunk reply lists only that chunk's results
                                                            // and errors.
                                                            tmpErrorList.Clear();
                                                            resultList = new List<CardAuthorize>();

                                                            // Device results are mapped back to the merged rows,
                                                            // so stored cards that were only rewritten also
                                                            // appear in resultList.
                                                            currentList.ForEach(c =>
                                                            {
                                                                CardAuthorize tmp = tmpAuthorizeList.Find(d => d.CardNo == c.CardNo);
                                                                if (tmp != null)
                                                                {
                                                                    resultList.Add(tmp);
                                                                }
                                                            });

                                                            // This branch reads errorList.Count directly, so it
                                                            // expects a non-null list.
                                                            if (errorList.Count > 0)
                                                            {
                                                                errorList.ForEach(c =>
                                                                {
                                                                    List<CardAuthorize> tmp = tmpAuthorizeList.FindAll(d => d.CardNo == c.CardNo);
                                                                    if (tmp != null)
                                                                    {
                                                                        tmpErrorList.AddRange(tmp);
                                                                    }
                                                                    // Keeps the device-side record so that the
                                                                    // completion step can leave this card out of the
                                                                    // database.
                                                                    allErrorList.Add(c);
                                                                });
                                                            }

                                                            // Numbered and flagged with the high bit the same
                                                            // way as the no-sort progress replies.
                                                            orderID++;
                                                            yktClientHandler.SendRespondMessageBag(
                                                                                                communicator,
                                                                                                rndMsgID,
                                                                                                YKTResultCode.OK,
                                                                                                messageBag.Head.OrderID,
                                                                                                operatorLog,
                                                                                                new List<object>() { false, handler.Device.Identity, resultList, tmpErrorList },
                                                                                                (orderID > 0) ? (int)((long)orderID | 2147483648L) : orderID);

                                                        }, 
                                                        resultCode3 =>
                                                        {
                                                            // A successful completion replaces the device's
                                                            // stored rows with the rows that were written
                                                            // without error.
                                                            if (YKTResultCodeHelper.IsOK(resultCode3))
                                                            {
                                                                // Keeps every merged row whose card number was not
                                                                // reported as failed in any chunk.
                                                                tmpAuthorizeList.ForEach(tmp =>
                                                                {
                                                                    if (allErrorList.Find(card => card.CardNo == tmp.CardNo) == null)
                                                                    {
                                                                        tmpInsertList.Add(tmp);
                                                                    }
                                                                });

                                                                // The removal must report success before the insert
                                                                // runs; if it fails, nothing is inserted and the ip
                                                                // still gets a final reply.
                                                                CardAuthorize.RemoveCardAuthorize(handler.Device.Identity, (isOK, errorStr) =>
                                                                {
                                                                    if (isOK)
                                                                    {
                                                                        // A failed batch insert is only logged; the client
                                                                        // still gets an OK reply.
                                                                        CardAuthorize.AddCardAuthorize(tmpInsertList, (isOK2, errorStr2) =>
                                                                        {
                                                                            if (!isOK2)
                                                                            {
                                                                                Log.WriteLog(
                                                                                    string.Format("设备：{0}，标识：{1}，批量插入授权失败 原因：{2}",
                                                                                    handler.Device.Name,
                                                                                    handler.Device.Identity.ToString(),
                                                                                    errorStr2), LogLevel.Error);
                                                                            }

                                                                            // This final reply has null result and error lists,
                                                                            // because the per-chunk replies have already
                                                                            // reported them.
                                                                            yktClientHandler.SendRespondMessageBag(
                                                                                           communicator,
                                                                                           rndMsgID,
                                                                                           YKTResultCode.OK,
                                                                                           messageBag.Head.OrderID,
                                                                                           operatorLog,
                                                                                           new List<object>() { true, handler.Device.Identity, null,
                                                                                           null });
                                                                            // Ends this ip once the database work has finished.
                                                                            nextAction();
                                                                        });
                                                                    }
                                                                    else
                                                                    {
                                                                        // The device now holds the new set, but the table
                                                                        // keeps its previous rows because the removal
                                                                        // failed.
                                                                        Log.WriteLog(
                                                                                    string.Format("设备：{0}，标识：{1}，清理授权失败 原因：{2}",
                                                                                    handler.Device.Name,
                                                                                    handler.Device.Identity.ToString(),
                                                                                    errorStr), LogLevel.Error);

                                                                        // The reply is OK, with null lists, just like the
                                                                        // success path.
                                                                        yktClientHandler.SendRespondMessageBag(
                                                                                           communicator,
                                                                                           rndMsgID,
                                                                                           YKTResultCode.OK,
                                                                                           messageBag.Head.OrderID,
                                                                                           operatorLog,
                                                                                           new List<object>() { true, handler.Device.Identity, null,
                                                                                           null });
                                                                        nextAction();
                                                                    }
                                                                });
                                                                // Returning here keeps the fallback below for a
                                                                // failed completion only.
                                                                return;
                                                            }
                                                            // resultList may still hold the rows of the last
                                                            // chunk; the requested rows matching the merged
                                                            // records are added after them.
                                                            m_authorizeCardInfo.ForEach(c =>{
                                                                var card = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                                                if (card!=null)
                                                                {
                                                                    resultList.Add(card);
                                                                }
                                                            });
                                                            // Final reply for a failed completion. Like the
                                                            // other final replies, it sets the flag to true and
                                                            // sends OK.
                                                            yktClientHandler.SendRespondMessageBag(
                                                                communicator,
                                                                rndMsgID,
                                                                YKTResultCode.OK,
                                                                messageBag.Head.OrderID,
                                                                operatorLog,
                                                                new List<object>() { true, handler.Device.Identity, resultList,
                                                                tmpErrorList });
                                                            nextAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        // The sort-card area call failed, so nothing was
                                                        // written; resultList and tmpErrorList are still the
                                                        // empty lists created for this ip.
                                                        yktClientHandler.SendRespondMessageBag(
                                                           communicator,
                                                           rndMsgID,
                                                           YKTResultCode.OK,
                                                           messageBag.Head.OrderID,
                                                           operatorLog,
                                                           new List<object>() { true, handler.Device.Identity, resultList,
                                                           tmpErrorList });
                                                        nextAction();
                                                    }
                                                });
                                            }
                                            else
                                            {
                                                // The merged set exceeds the sort area, so every
                                                // requested row is returned as failed with SpaceFull
                                                // and the device is not touched.
                                                yktClientHandler.SendRespondMessageBag(
                                                                communicator,
                                                                rndMsgID,
                                                                YKTResultCode.SpaceFull,
                                                                messageBag.Head.OrderID,
                                                                operatorLog,
                                                                new List<object>() { true, handler.Device.Identity, null,
                                                                authorizeDic[ip] });                 
                                                nextAction();
                                            }
                                        }
                                        else
                                        {
                                            // The ip is closed without a reply when the stored
                                            // rows can't be read.
                                            Log.WriteLog("授权时数据库错误！",LogLevel.Error);
                                            nextAction();
                                        }
                                    }, false);                               
                                }
                                else
                                {
                                    // Neither area has room. For example, with 600 cards and a
                                    // SortAreaCapacity of 500, both conditions fail and all rows
                                    // are returned as failed.
                                    yktClientHandler.SendRespondMessageBag(
                                                                communicator,
                                                                rndMsgID,
                                                                YKTResultCode.SpaceFull,
                                                                messageBag.Head.OrderID,
                                                                operatorLog,
                                                                new List<object>() { true, handler.Device.Identity, null,
                                                                authorizeDic[ip] });

                                    nextAction();
                                }
                            }
                            else
                            {
                                // A failed capacity query is answered with the Unkown code, and
                                // all requested rows are returned as failed.
                                yktClientHandler.SendRespondMessageBag(
                                                communicator,
                                                rndMsgID,
                                                YKTResultCode.Unkown,
                                                messageBag.Head.OrderID,
                                                operatorLog,
                                                new List<object>() { true, handler.Device.Identity, null,
                                                authorizeDic[ip] });

                                nextAction();
                            }
                        });
                    }
                    else
                    {
                        // The controller is not found or not connected (65550). An unknown
                        // controller is reported with an empty identity.
                        yktClientHandler.SendRespondMessageBag(
                                        communicator,
                                        rndMsgID,
                                        YKTResultCode.DeviceOffline,
                                        messageBag.Head.OrderID,
                                        operatorLog,
                                        new List<object>() { true, handler != null ? handler.Device.Identity : IdentityGUID.Empty, null,
                                        authorizeDic[ip] });

                        // The offline case moves on at once, so the other devices are still
                        // handled.
                        nextAction();
                    }
                }, () => 
                    {
                        // Sent once after the last ip has been handled, with an empty identity and
                        // null lists, to mark the end of the whole request.
                        yktClientHandler.SendRespondMessageBag(
                                        communicator,
                                        rndMsgID,
                                        YKTResultCode.OK,
                                        messageBag.Head.OrderID,
                                        operatorLog,
                                        new List<object>() { true, IdentityGUID.Empty,
                                        null, null });
                    });
        }

        /// <summary>
        /// Maps a stored or requested authorization to the device record. AuthorizeParams must hold
        /// a CU5816AuthorizeParamsInfo; with any other type the cast gives null and the field reads
        /// throw.
        /// </summary>
        private AuthorizeCardInfo64 ConvertToAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            CU5816AuthorizeParamsInfo authorizeParams = cardAuthorize.AuthorizeParams as CU5816AuthorizeParamsInfo;
            AuthorizeCardInfo64 authorizeCardInfo = new AuthorizeCardInfo64();

            authorizeCardInfo.CardNo = cardAuthorize.CardNo;
            authorizeCardInfo.Password = cardAuthorize.Password;
            authorizeCardInfo.TermOfValidity = authorizeParams.ValidityTime;
            // The open count is narrowed to 16 bits, so 70000 would be written as 4464.
            authorizeCardInfo.Frequency = (ushort)authorizeParams.OpenDoorCount;
            authorizeCardInfo.AuthorizeList = authorizeParams.Authorize;
            authorizeCardInfo.Privilege = (AuthorizePrivilege)authorizeParams.Privilege;
            authorizeCardInfo.Status = (AuthorizeStatus)authorizeParams.Status;
            authorizeCardInfo.HolidayLimit = authorizeParams.HolidayLimit;

            // Each dictionary key is used as an index into the record's interval array, and each
            // value is narrowed to a byte, so 300 would be stored as 44.
            foreach (KeyValuePair<int, int> pair in authorizeParams.OpenDoorTimeIntervalDic)
            {
                authorizeCardInfo.OpenDoorTimeInterval[pair.Key] = (byte)pair.Value;
            }
            return authorizeCardInfo;
        }

        /// <summary>
        /// Maps an SDID to door flags: 255 means all four doors, 1 to 4 each mean one door, and any
        /// other value means no door.
        /// </summary>
        private OpenDoorAuthorize ConverToOpenDoorAuthorize(int sdid)
        {
            OpenDoorAuthorize result = OpenDoorAuthorize.None;

            // Handled before the switch, because 255 is not a single door number.
            if (sdid == 255)
            {
                result = OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
                return result;
            }

            // Values such as 0 or 5 reach the default branch and keep None.
            switch (sdid)
            {
                case 1: result = OpenDoorAuthorize.Door1;
                    break;
                case 2: result = OpenDoorAuthorize.Door2;
                    break;
                case 3: result = OpenDoorAuthorize.Door3;
                    break;
                case 4: result = OpenDoorAuthorize.Door4;
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// Merges an existing authorization into the record about to be written, by widening door
        /// access and filling in missing time intervals. The record's own validity, password and
        /// status are never changed here.
        /// </summary>
        public void UpdateAuthorize(AuthorizeCardInfo64 currentAuthorize64, CU5816AuthorizeParamsInfo oldParamsInfo)
        {
            // With either side missing there is nothing to merge, and the record stays as it is.
            if (currentAuthorize64 == null ||
                oldParamsInfo == null)
            {
                return;
            }

            List<byte> currentList = currentAuthorize64.AuthorizeList;
            List<byte> tmpAuthorizeList = oldParamsInfo.Authorize;
            // The door bytes are combined only when both lists have the same length; otherwise the
            // record keeps its own bytes.
            if (currentList.Count == tmpAuthorizeList.Count)
            {
                for (int i = 0; i < currentList.Count; i++)
                {
                    // ORs the bytes position by position. For example, current 0x01 and stored
                    // 0x04 give 0x05, so the card keeps both permissions.
                    currentList[i] = (byte)(currentList[i] | tmpAuthorizeList[i]);
                }
            }

            // A stored interval fills only a slot that is zero in the record. For example, a
            // record with 0 in slot 1 takes the stored 3, while a record with 5 in slot 2 keeps
            // its 5 even when 7 is stored.
            foreach (KeyValuePair<int, int> pair in oldParamsInfo.OpenDoorTimeIntervalDic)
            {
                if (pair.Value != 0 &&
                    currentAuthorize64.OpenDoorTimeInterval[pair.Key] == 0)
                {
                    currentAuthorize64.OpenDoorTimeInterval[pair.Key] = (byte)pair.Value;
                }
            }
        }
    }
}
