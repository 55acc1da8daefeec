/*
 * Manages card authorization on CU5816A access controllers: reading a controller's stored
 * authorizations, pushing card-door authorizations, fast authorization from a single card record,
 * and removal. The card and personnel Authorize overloads cross their inputs with doors and group
 * the CardAuthorize entries by controller IP. They hand that dictionary to the dictionary
 * overload, which works through controllers one at a time. It reports each controller's results in
 * callbacks flagged false, then makes a final callback flagged true. FastAuthorize first makes
 * sure a card and a bound person exist, creating or rolling back objects as needed, then uses the
 * same overload. CurrentNode feeds CreateAuthorizeRecord, and IsStop is checked before each
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// CU5816授权类 用于授权相关操作 
    /// </summary>
    public class CU5816Authorize : BaseAuthorize
    {
        #region 内部类
        #region 用于查询门禁授权信息的tag
        /// <summary>
        /// 用于查询门禁授权信息的tag
        /// </summary>
        public class QueryDoorTag
        {
            /// <summary>
            /// 构造函数
            /// </summary>
            /// <param name="type">门信息类型</param>
            /// <param name="id">门信息编号</param>
            /// <param name="sdid">门子设备号</param>
            public QueryDoorTag(ObjectType type, int id, int sdid)
            {
                // Stores the door type, door number and door sub-device number exactly as passed;
                // nothing is validated.
                Type = type;
                ID = id;
                SDID = sdid;
            }

            /// <summary>
            /// 门信息类型
            /// </summary>
            public ObjectType Type { get; set; }

            /// <summary>
            /// 门编号
            /// </summary>
            public int ID { get; set; }

            /// <summary>
            /// 门子设备号
            /// </summary>
            public int SDID { get; set; }
        }
        #endregion
        #endregion
        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public CU5816Authorize()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentNode">授权相关的节点</param>
        public CU5816Authorize(BaseViewNode currentNode)
        {
            // CreateAuthorizeRecord reads CurrentNode to fill door and device identities, and
            // fills a record at all only when CurrentNode and its ObjectInfo are set, so this
            // constructor is the one to use before converting controller data.
            CurrentNode = currentNode;
        }

        #endregion

        #region 重写基类的属性和方法
        #region 属性
        /// <summary>
        /// 授权用的控制器类型
        /// </summary>
        public override ObjectType DeviceType { get { return ObjectType.CU5816A; } }

        /// <summary>
        ///  授权用的门类型
        /// </summary>
        public override ObjectType DoorType { get { return ObjectType.Door; } }
        #endregion

        #region 方法

        /// <summary>
        /// 查询指定节点已授权的门信息列表 查询命令的结果使用回调返回
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="resultAction">授权返回 授权结果码 授权成功门记录列表 结果标志 </param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            if (node != null)
            {
                // CurrentNode must be set before the callback runs, because CreateAuthorizeRecord
                // uses it to attach door and device identities to each record.
                CurrentNode = node;
                var authorizeList = new List<AuthorizeRecord>();
                // Cmd0x000C queries the controller for DeviceType using the node's object and
                // AreaType.All; the result arrives in the callback, not before this method
                // returns.
                YKTCmdHelper.Cmd0x000C(resultBag =>
                {
                    // On a failing code the list stays empty, and the callback still receives the
                    // failing code together with that empty list.
                    if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode))
                    {
                        // MessageData[0] is expected to hold List<AuthorizeCardInfo64>; any other
                        // type gives null here and yields an empty result list rather than an
                        // exception.
                        var m_AuthorizeCardInfoList = resultBag.MessageData[0] as List<AuthorizeCardInfo64>;
                        if (m_AuthorizeCardInfoList != null && m_AuthorizeCardInfoList.Count > 0)
                        {
                            m_AuthorizeCardInfoList.ForEach(c =>
                            {
                                // Each controller entry becomes one CU5816AuthorizeRecord, which
                                // is enriched with the personnel name and head portrait when the
                                // card is bound.
                                authorizeList.Add(CreateAuthorizeRecord(c));
                            });
                        }
                    }
                    // Invoked from inside the command callback, carrying the controller's result
                    // code whether or not it succeeded.
                    resultAction.Invoke(resultBag.Head.ResultCode, authorizeList);
                }, DeviceType, node.ObjectInfo, AreaType.All);
                // Returning here keeps the ParamsError report below from also firing for a valid
                // node.
                return;
            }
            // Reached only for a null node, which reports ParamsError with a null list, so callers
            // must null-check the list on failure.
            resultAction.Invoke(YKTResultCode.ParamsError, null);
        }

        /// <summary>
        /// 查询指定节点已授权的门信息列表 查询命令的结果使用回调返回
        /// </summary>
        /// <param name="node">节点</param>
        /// <param name="resultAction">授权返回 授权结果码 授权成功门记录列表 结果标志 </param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction)
        {
        }

        /// <summary>
        /// 创建授权卡号实体类
        /// </summary>
        /// <param name="doorRecord">门记录 用于创建授权信息</param>
        /// <param name="personnel">人信息 用于创建授权信息</param>
        /// <param name="paramsInfo">授权参数信息 用于创建授权信息</param>
        /// <returns>已创建的授权卡号实体对象列表</returns>       
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, IStructSerializable paramsInfo)
        {
            // Returns a new list on every call, never null. It holds one entry per bound card, or
            // a single card-less entry when the person has no cards.
            List<CardAuthorize> m_CardAuthorize = null;
            m_CardAuthorize = new List<CardAuthorize>();
            //卡列表
            List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            uint pwd = 0;
            // TryParse leaves pwd at 0 when the stored password is null, empty, non-numeric,
            // negative or above uint.MaxValue; for example "123456" gives 123456 and "abc" gives
            // 0.
            uint.TryParse(personnel.Password, out pwd);
            // A null card list and an empty one are treated alike and both fall to the card-less
            // branch.
            if (cardList != null && cardList.Count > 0)
            {
                foreach (var item in cardList)
                {
                    CardAuthorize cardAuthorize = new CardAuthorize();
                    // Every entry built here shares the same paramsInfo reference, so later
                    // changes to that object show in all of them.
                    cardAuthorize.AuthorizeParams = paramsInfo;
                    cardAuthorize.PersonnelName = personnel.Name;
                    cardAuthorize.DeviceGuid = doorRecord.DeviceGuid;
                    cardAuthorize.DoorGuid = doorRecord.DoorGuid;
                    cardAuthorize.PersonnelID = personnel.ID;
                    cardAuthorize.CardID = item.ID;
                    cardAuthorize.CardNo = item.CardNo;
                    // When cards exist, the password comes from the personnel record rather than
                    // from paramsInfo.
                    cardAuthorize.Password = pwd;
                    // SDID is copied from the door record, which ties the authorization to that
                    // door's sub-device on the controller.
                    cardAuthorize.SDID = doorRecord.SDID;
                    m_CardAuthorize.Add(cardAuthorize);
                }
            }
            else
            {
                CardAuthorize cardAuthorize = new CardAuthorize();
                cardAuthorize.AuthorizeParams = paramsInfo;
                cardAuthorize.PersonnelName = personnel.Name;
                cardAuthorize.DeviceGuid = doorRecord.DeviceGuid;
                cardAuthorize.DoorGuid = doorRecord.DoorGuid;
                cardAuthorize.PersonnelID = personnel.ID;
                // CardID 0 and an empty CardNo mark this entry as card-less. The dictionary
                // Authorize overload reports such entries as LackParamsError and never sends them
                // to the controller.
                cardAuthorize.CardID = 0;
                cardAuthorize.CardNo = "";
                // Here the password comes from paramsInfo, which must be a
                // CU5816AuthorizeParamsInfo. Any other type makes the as-cast null, and reading
                // Password then throws NullReferenceException.
                cardAuthorize.Password = (uint)(paramsInfo as CU5816AuthorizeParamsInfo).Password;
                cardAuthorize.SDID = doorRecord.SDID;
                m_CardAuthorize.Add(cardAuthorize);
            }
            return m_CardAuthorize;
        }

        /// <summary>
        /// 将卡号和门进行组合授权操作 授权结果以回调方式返回
        /// </summary>
        /// <param name="cardInfoList">卡记录列表 用于进行授权操作</param>
        /// <param name="doorInfoList">门记录列表 用于进行授权操作</param>
        /// <param name="paramsInfo">参数 用于进行授权操作</param>
        /// <param name="resultAction">授权操作回调 授权结果记录列表 授权操作是否完成</param>
        public override void Authorize(List<CardInfoRecord> cardInfoList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Maps controller IP to the authorizations meant for it, so each controller later
            // receives a single batch.
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            // Every card is paired with every door: 3 cards and 2 doors give 6 entries, spread
            // over the doors' controllers.
            cardInfoList.ForEach(c =>
            {
                doorInfoList.ForEach(d =>
                {
                    // Builds one CardAuthorize for this card-door pair.
                    CardAuthorize m_CardAuthorizeInfo = CreateCardAuthorize(d, c, paramsInfo);
                    // The controller is found from the door's DeviceGuid in the device tree. Pairs
                    // whose device is missing or is not an MJNetDevice are dropped, and no result
                    // is reported for them.
                    var deviceNode = DeviceTreeHelper.Single.GetNode(d.DeviceGuid);
                    if (deviceNode != null && deviceNode.ObjectInfo != null && deviceNode.ObjectInfo is MJNetDevice)
                    {
                        var dev = deviceNode.ObjectInfo as MJNetDevice;
                        // Batches are keyed by IP, so two device records that share an IP end up
                        // in one batch.
                        if (!authorizeDic.ContainsKey(dev.IP))
                        {
                            authorizeDic.Add(dev.IP, new List<CardAuthorize>() { m_CardAuthorizeInfo });
                        }
                        else
                        {
                            authorizeDic[dev.IP].Add(m_CardAuthorizeInfo);
                        }
                    }
                });
            });
            // All controller communication and every result report happen in the dictionary
            // overload; this method only prepares the batches.
            Authorize(authorizeDic, resultAction);
        }

        /// <summary>
        /// 将人信息和门进行组合授权操作 授权结果以回调方式返回
        /// </summary>
        /// <param name="personnelList">人记录列表 用于进行授权操作</param>
        /// <param name="doorInfoList">门记录列表 用于进行授权操作</param>
        /// <param name="paramsInfo">参数 用于进行授权操作</param>
        /// <param name="resultAction">授权操作回调 授权结果记录列表 授权操作是否完成</param>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Groups authorizations by controller IP, the same way the card-based overload does.
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            // Each person is crossed with each door. A person with 2 bound cards and 3 doors
            // contributes 6 entries; a person with no cards and 3 doors contributes 3 card-less
            // entries.
            personnelList.ForEach(c =>
            {
                doorInfoList.ForEach(d =>
                {
                    // Yields one entry per bound card, or one card-less entry that the dictionary
                    // overload later reports as LackParamsError.
                    List<CardAuthorize> m_CardAuthorizeInfoList = CreateCardAuthorize(d, c, paramsInfo);
                    if (m_CardAuthorizeInfoList != null)
                    {
                        // Door entries whose controller cannot be found, or is not an MJNetDevice,
                        // are dropped and no result is reported for them.
                        var deviceNode = DeviceTreeHelper.Single.GetNode(d.DeviceGuid);
                        if (deviceNode != null && deviceNode.ObjectInfo != null && deviceNode.ObjectInfo is MJNetDevice)
                        {
                            var dev = deviceNode.ObjectInfo as MJNetDevice;
                            if (!authorizeDic.ContainsKey(dev.IP))
                            {
                                // A new key first gets an empty list, so both branches then append
                                // in the same way.
                                authorizeDic.Add(dev.IP, new List<CardAuthorize>());
                                authorizeDic[dev.IP].AddRange(m_CardAuthorizeInfoList);
                            }
                            else
                            {
                                authorizeDic[dev.IP].AddRange(m_CardAuthorizeInfoList);
                            }
                        }
                    }
                });
            });
            // Hands the grouped batches to the dictionary overload, which reports results through
            // resultAction.
            Authorize(authorizeDic, resultAction);
        }

        /// <summary>
        /// 将卡号和门进行组合授权操作 授权结果以回调方式返回
        /// </summary>
        /// <param name="authorizeDic">授权组合后卡号和门的信息</param>
        /// <param name="resultAction">授权操作回调 授权结果记录列表 授权操作是否完成</param>
        public override void Authorize(Dictionary<string, List<CardAuthorize>> authorizeDic, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Shared across all controller iterations: it is reassigned at the start of each one
            // and handed to resultAction, then cleared after most reports. Callers that keep
            // results must copy the list.
            List<AuthorizeResultRecord> tmpList = null;
            // AsynForeachList visits the controller entries. Each entry hands control to the next
            // only by invoking nextAction2, and the second lambda is the completion step.
            CommFunction.AsynForeachList(authorizeDic.ToList(), (authorizeItem, nextAction2) =>
            {
                // When IsStop is set, this entry returns without reporting anything or calling
                // nextAction2, so no later controller is reached from here.
                if (IsStop)
                {
                    return;
                }
                // A fresh list per controller keeps one controller's results apart from the next
                // one's.
                tmpList = new List<AuthorizeResultRecord>();
                var successList = new List<CardAuthorize>();
                var errorList = new List<AuthorizeResultRecord>();

                foreach (var cardAuthorize in authorizeItem.Value)
                {
                    // Entries with no card number or with CardID 0, such as the card-less entries
                    // from CreateCardAuthorize, are rejected locally as LackParamsError and never
                    // sent.
                    if (string.IsNullOrWhiteSpace(cardAuthorize.CardNo) || cardAuthorize.CardID == 0)
                    {
                        errorList.Add(CreateResultRecord(YKTResultCode.LackParamsError, cardAuthorize));
                    }
                    else
                    {
                        successList.Add(cardAuthorize);
                    }
                }
                // Defaults to true so that a controller with nothing to send, or one that returns
                // no MessageData, still advances to the next controller.
                bool isFinished = true;
                // Local rejections come first in the report, ahead of the controller's own
                // results.
                tmpList.AddRange(errorList);
                // Cmd0x000A takes the same IP-keyed dictionary shape, so the valid batch for this
                // controller is wrapped again under its IP.
                Dictionary<string, List<CardAuthorize>> tmpDic = new Dictionary<string, List<CardAuthorize>>();
                tmpDic.Add(authorizeItem.Key, successList);
                // With no valid entries the controller is not contacted at all, and only the local
                // errors are reported.
                if (successList.Count > 0)
                {
                    // Sends the valid batch to the controller for DeviceType. Everything below
                    // runs later, inside the command callback.
                    YKTCmdHelper.Cmd0x000A(resultBag =>
                    {
                        // Empty MessageData means there is no result payload, so only the local
                        // errors are reported for this controller.
                        if (resultBag.MessageData.Count > 0)
                        {
                            // The payload is read as: [0] whether the command has finished, [2]
                            // the entries the controller accepted, [3] the entries that failed.
                            // Index [1] is not read.
                            isFinished = (bool)resultBag.MessageData[0];
                            var normalList = resultBag.MessageData[2] as List<CardAuthorize>;
                            var errorAuthorizeList = resultBag.MessageData[3] as List<CardAuthorize>;
                            List<CardAuthorize> resultList = new List<CardAuthorize>();
                            if (resultBag.Head.IsSucceeded)
                            {
                                // Keeps the submitted entries that appear in normalList, matched
                                // on CardNo and DeviceGuid only. Because the door is not compared,
                                // one accepted entry marks every door of that card on this device.
                                resultList = successList.ToList().FindAll(c => normalList.FindIndex(d => c.CardNo == d.CardNo && c.DeviceGuid == d.DeviceGuid) != -1);
                                //授权失败的信息列表
                                foreach (var item in resultList)
                                {
                                    // Within the accepted set, an entry that also appears in
                                    // errorAuthorizeList, matched this time on CardNo, DeviceGuid
                                    // and DoorGuid, is reported as ParamsError; the rest are
                                    // reported as OK.
                                    var tmpErrorCardAuthorize = errorAuthorizeList.Find(c => c.CardNo == item.CardNo && c.DeviceGuid == item.DeviceGuid && c.DoorGuid == item.DoorGuid);
                                    YKTResultCode tmpCode = tmpErrorCardAuthorize == null ? YKTResultCode.OK : YKTResultCode.ParamsError;
                                    tmpList.Add(CreateResultRecord(tmpCode, item));
                                }
                            }
                            else
                            {
                                // When the command fails, every entry in this controller's input
                                // list receives the command's result code.
                                foreach (var item in authorizeItem.Value)
                                {
                                    tmpList.Add(CreateResultRecord(resultBag.Head.ResultCode, item));
                                }
                            }
                            //修改卡片信息
                            List<Card> modifyCardList = new List<Card>();
                            // resultList is empty after a failed command, so card states are
                            // changed only after a successful one.
                            var tmpOK = resultList.Select(d => d.CardID).Distinct().ToList();
                            var tmpError = errorAuthorizeList.Select(c => c.CardID).Distinct().ToList();
                            // A card with any failed entry is excluded even if other entries for
                            // it succeeded: accepted IDs {5, 7} minus failed IDs {7} leaves {5}.
                            tmpOK = tmpOK.Except(tmpError).ToList();
                            tmpOK.ForEach(c =>
                            {
                                // Looks up the card by its ID; cards that are no longer in the
                                // tree are skipped.
                                var card = CardHelper.Single.GetCardInfo(c);
                                if (card != null)
                                {
                                    //已经挂失的或者禁用的用户
                                    if (((Card)card.ObjectInfo).CardState == (int)CardState.Loss ||
                                        ((Card)card.ObjectInfo).CardState == (int)CardState.Blacklist)
                                    {
                                        // Only lost or blacklisted cards are collected; cards in
                                        // any other state are left unchanged.
                                        modifyCardList.Add((Card)card.ObjectInfo);
                                    }
                                }
                            });

                            if (modifyCardList.Count > 0)
                            {
                                // Saves the changed cards one by one. Each save's callback moves
                                // on to the next card, whatever its result code.
                                CommFunction.AsynForeachList(modifyCardList,
                                    (fao, nextAction) =>
                                    {
                                        // The state is changed on the in-memory Card object before
                                        // Cmd0x0005 is sent, so it stays changed even if the save
                                        // fails.
                                        fao.CardState = (int)CardState.Used;
                                        YKTCmdHelper.Cmd0x0005(
                                            (newObj, resultCode) => { nextAction.Invoke(); }, fao);
                                    }
                                    , () =>
                                    {
                                        // This report waits until every card save has called back,
                                        // so callers see the results only after the state changes
                                        // have been sent.
                                        resultAction.Invoke(tmpList, false);
                                        tmpList.Clear();
                                        // The next controller starts only after the saves, so
                                        // tmpList still holds this one's results.
                                        if (isFinished)
                                        {
                                            nextAction2.Invoke();
                                        }
                                    });
                                // Returning keeps the reporting and advancing code below from
                                // running a second time for this controller.
                                return;
                            }
                            else
                            {
                                // No card needed a state change, so results are reported at once
                                // and the list is cleared for reuse.
                                resultAction.Invoke(tmpList, false);
                                tmpList.Clear(); ;
                            }
                        }
                        else
                        {
                            // tmpList is not cleared on this path; it holds only local rejections
                            // and is replaced when the next controller starts.
                            resultAction.Invoke(tmpList, false);
                        }
                        // When the controller reports that it has not finished, this callback does
                        // not advance to the next controller.
                        if (isFinished)
                        {
                            nextAction2.Invoke();
                        }
                    }, DeviceType, tmpDic);
                }
                else
                {
                    // Only local LackParamsError results exist for this controller, or none at all
                    // if its batch was empty.
                    resultAction.Invoke(tmpList, false);
                    if (isFinished)
                    {
                        nextAction2.Invoke();
                    }
                }
            }, () =>
                {
                    // tmpList is null here only if no controller entry ever started, for example
                    // when authorizeDic is empty.
                    if (tmpList != null)
                    {
                        tmpList.Clear();
                    }
                    // The final call always carries true with an emptied or null list; the actual
                    // results were delivered in the earlier calls flagged false.
                    resultAction.Invoke(tmpList, true);
                });
        }

        /// <summary>
        /// 快速授权  根据卡号快速创建授权记录并授权 卡号使用回调返回授权结果
        /// </summary>
        /// <param name="authorizeList">授权信息列表</param>
        /// <param name="resultAction">授权结果回调 key为卡号</param>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {

        }

        /// <summary>
        /// 快速授权  根据卡号快速创建授权记录并授权 卡号使用回调返回授权结果
        /// </summary>
        /// <param name="authorizeList">授权信息列表</param>
        /// <param name="resultAction">授权结果回调 key为卡号</param>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Collects one code per card number across all records, and is delivered once at the
            // end.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            // Records are processed strictly one after another: the next record starts only when
            // the single-record FastAuthorize invokes its callback.
            CommFunction.AsynForeachList(authorizeList, (record, nextAction) =>
            {
                FastAuthorize(record, (resultCardNo, resultCode) =>
                {
                    // Results are keyed by card number, and the first result for a card number
                    // wins.
                    if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))
                    {
                        resultDic.Add(resultCardNo, resultCode);
                    }
                    nextAction.Invoke();
                });
            }, () =>
            {
                // Receives the collected dictionary; records that report a blank card number add
                // nothing to it.
                resultAction.Invoke(resultDic);
            });
        }

        /// <summary>
        /// 快速授权  根据卡号快速创建授权记录并授权 卡号使用回调返回授权结果
        /// </summary>
        /// <param name="record">授权信息对象</param>
        /// <param name="resultAction">授权结果回调 key为卡号</param>
        public override void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction)
        {
            if (record != null)
            {
                //授权
                Action<Card, Personnel> authorize = (newCardInfo, newPersonnel) =>
                {
                    var cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                    // Fast authorization uses default parameters rather than values supplied by
                    // the caller.
                    var paramsInfo = new CU5816AuthorizeParamsInfo();
                    paramsInfo.InitDefaultValue();
                    // Selects the ID and SDID of the existing CardAuthorize rows for this device
                    // and person. The numeric IDs are formatted directly into the SQL text.
                    string strSql = string.Format("select ID,SDID from CardAuthorize where DeviceID = {0} and DeviceTypeID={1} and PersonnelID = {2}", record.DeviceGuid.ID, (int)record.DeviceGuid.TypeID, newPersonnel.ID);
                    // Cmd0x0008 runs the query and passes a DataTable to the callback, where all
                    // the remaining work continues.
                    YKTCmdHelper.Cmd0x0008(dataTable =>
                    {
                        // Base entry for the swiped door, using the record's SDID and password 0.
                        var cardAuthorize = new CardAuthorize();
                        cardAuthorize.AuthorizeParams = paramsInfo;
                        cardAuthorize.PersonnelName = newPersonnel.Name;
                        cardAuthorize.DeviceGuid = record.DeviceGuid;
                        cardAuthorize.DoorGuid = record.DoorGuid;
                        cardAuthorize.PersonnelID = newPersonnel.ID;
                        cardAuthorize.CardID = newCardInfo.ID;
                        cardAuthorize.CardNo = newCardInfo.CardNo;
                        cardAuthorize.Password = 0;
                        cardAuthorize.SDID = record.SDID;
                        // When rows exist, the card is also pushed to every door the person
                        // already had on this device.
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            // The batch key is the IP of record.MJDevice, and the as-cast assumes
                            // that device is an MJNetDevice.
                            var tmpIP = (record.MJDevice as MJNetDevice).IP;
                            cardAuthorizeDic.Add(tmpIP, new List<CardAuthorize>() { cardAuthorize });
                            foreach (DataRow dr in dataTable.Rows)
                            {
                                cardAuthorize = new CardAuthorize();
                                cardAuthorize.AuthorizeParams = paramsInfo;
                                cardAuthorize.PersonnelName = newPersonnel.Name;
                                cardAuthorize.DeviceGuid = record.DeviceGuid;
                                cardAuthorize.DoorGuid = record.DoorGuid;
                                cardAuthorize.PersonnelID = newPersonnel.ID;
                                cardAuthorize.CardID = newCardInfo.ID;
                                cardAuthorize.CardNo = newCardInfo.CardNo;
                                cardAuthorize.Password = 0;
                                // Each copy carries the stored row's ID and SDID, so it targets
                                // that existing authorization's door sub-device.
                                cardAuthorize.ID = DBHelper.GetData<int>(dr["ID"]);
                                cardAuthorize.SDID = DBHelper.GetData<int>(dr["SDID"]);
                                // The key was added just above, so inside this loop only the
                                // append branch is taken.
                                if (!cardAuthorizeDic.ContainsKey(tmpIP))
                                {
                                    cardAuthorizeDic.Add(tmpIP, new List<CardAuthorize>() { cardAuthorize });
                                }
                                else
                                {
                                    cardAuthorizeDic[tmpIP].Add(cardAuthorize);
                                }
                            }
                            // The Count check skips the final completion call from Authorize,
                            // whose list has already been emptied.
                            Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                            {
                                if (rsultRecordList.Count > 0)
                                {
                                    // The callback carries the card number and the code of the first
                                    // result record only.
                                    resultAction.Invoke(record.CardNo, rsultRecordList[0].ResultCode);
                                }
                            });
                        }
                        else
                        {
                            // Without existing rows only the swiped door is authorized. If
                            // MJDevice is missing, a dialog is shown instead and resultAction is
                            // not called.
                            if (record.MJDevice != null)
                            {
                                cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });
                                Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                                {
                                    if (rsultRecordList.Count > 0)
                                    {
                                        resultAction.Invoke(record.CardNo, rsultRecordList[0].ResultCode);
                                    }
                                });
                            }
                            else
                            {
                                // The message text comes from the language resources, and no
                                // result code is reported on this path.
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key999));
                            }                           
                        }

                    }, strSql);
                };
                //删除
                Action<IdentityGUID> deleteAction = identity =>
                {
                    // Deletes the object with this identity through Cmd0x0004 as a rollback step.
                    // Failures are only logged; nothing is reported to the caller.
                    YKTCmdHelper.Cmd0x0004(resultCode5 =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, identity);
                };

                // Captured so that every failure path reports the same card number the swipe
                // carried.
                var cardNo = record.CardNo;
                // Looks up the card by number; null means the card is unknown and must be created
                // first.
                BaseViewNode item = CardHelper.Single.GetCardInfo(record.CardNo);
                if (item == null)
                {
                    // Creates the card from the swipe record. Success continues to personnel
                    // setup; failure is logged and reported with its code.
                    CardHelper.Single.CreateCardObject(record, (resultCode, newCardInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // The placeholder person is named with a localized prefix followed by
                            // the card number.
                            Personnel tmpPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                            tmpPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                            tmpPersonnel.Nationality = 8;
                            // The head portrait is the default personnel icon at 200 by 200.
                            tmpPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                            // Looking the person up by name reuses a placeholder left by an
                            // earlier swipe of the same card number instead of creating a second
                            // one.
                            var perNode = PersonnelTreeHelper.Single.GetNode(tmpPersonnel.Name);
                            if (perNode == null)
                            {
                                // Creates an unassigned person, then binds the new card to that
                                // person and authorizes.
                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(tmpPersonnel, (resultCode2, newPersonnel) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                    {
                                        //绑定
                                        PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode3))
                                            {
                                                // Only a card that is fully bound reaches controller
                                                // authorization.
                                                authorize.Invoke(newCardInfo, newPersonnel);
                                            }
                                            else
                                            {
                                                // Rolls back by deleting the card created above,
                                                // then logs the binding code and reports it.
                                                deleteAction.Invoke(newCardInfo.Identity);
                                                Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                                resultAction.Invoke(cardNo, resultCode3);
                                            }
                                        });

                                    }
                                    else
                                    {
                                        //修改卡状态
                                        newCardInfo.PersonnelID = 0;
                                        // Person creation failed, so the new card is unlinked, set
                                        // to NoUse and saved, and is deleted only in the save
                                        // callback. The caller receives the creation code right
                                        // away without waiting for that.
                                        newCardInfo.CardState = (int)CardState.NoUse;
                                        YKTCmdHelper.Cmd0x0005((newObject, resultCode6) => { deleteAction.Invoke(newCardInfo.Identity); }, newCardInfo);
                                        resultAction.Invoke(cardNo, resultCode2);
                                    }
                                }, new IdentityGUID(), true);
                            }
                            else
                            {
                                //绑定
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, perNode.Identity.ID, resultCode3 =>
                                {
                                    // Binding to the existing placeholder reuses its Personnel
                                    // object for authorization.
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize.Invoke(newCardInfo, perNode.ObjectInfo as Personnel);
                                    }
                                    else
                                    {
                                        deleteAction.Invoke(newCardInfo.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(cardNo, resultCode3);
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Card creation failed, so nothing was created and there is nothing to
                            // roll back.
                            Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            resultAction.Invoke(cardNo, resultCode);
                        }
                    });
                }
                else
                {
                    // The card exists, so the person it is bound to is looked up by card number.
                    var boundPerNode = PersonnelTreeHelper.Single.GetBindingPersonnel((item.ObjectInfo as Card).CardNo);
                    if (boundPerNode != null)
                    {
                        // The card is already bound, so authorization runs directly and no objects
                        // are created.
                        authorize.Invoke(item.ObjectInfo as Card, boundPerNode.ObjectInfo as Personnel);
                    }
                    else
                    {
                        // For an unbound existing card, a placeholder person is always created,
                        // here with attendance enabled.
                        var newCardInfo = item.ObjectInfo as Card;
                        //创建人员
                        var tmpPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        tmpPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        tmpPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                        tmpPersonnel.UseAttendance = true;
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(tmpPersonnel, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                //绑定
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize.Invoke(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        // The card existed before this call, so the rollback
                                        // deletes the newly created person instead of the card.
                                        deleteAction.Invoke(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(cardNo, resultCode3);
                                    }
                                });

                            }
                            else
                            {
                                //修改卡状态
                                newCardInfo.PersonnelID = 0;
                                // The pre-existing card is unlinked and marked NoUse but kept; the
                                // result of the save is ignored.
                                newCardInfo.CardState = (int)CardState.NoUse;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) => { }, newCardInfo);
                                resultAction.Invoke(cardNo, resultCode2);
                            }

                        }, new IdentityGUID(), true);
                    }
                }
            }
            else
            {
                // A null record reports ParamsError with an empty card number.
                resultAction.Invoke(string.Empty, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// 快速授权  根据卡号快速创建授权记录并授权 卡号使用回调返回授权结果
        /// </summary>
        /// <param name="record">授权信息对象</param>
        /// <param name="resultAction">授权结果回调 key为卡号</param>
        public override void FastAuthorize(AuthorizeRecord record, Action<string, YKTResultCode> resultAction)
        {
            if (record != null)
            {
                //授权
                Action<Card, Personnel> authorize = (newCardInfo, newPersonnel) =>
                {
                    // Unlike the swipe overload, this authorizes only the single door in the
                    // record, with default parameters and no lookup of stored rows.
                    var cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                    var paramsInfo = new CU5816AuthorizeParamsInfo();
                    paramsInfo.InitDefaultValue();
                    var tmpAuthorizeInfo = new CardAuthorize();
                    tmpAuthorizeInfo.AuthorizeParams = paramsInfo;
                    tmpAuthorizeInfo.PersonnelName = newPersonnel.Name;
                    tmpAuthorizeInfo.DeviceGuid = record.DeviceGuid;
                    tmpAuthorizeInfo.DoorGuid = record.DoorGuid;
                    tmpAuthorizeInfo.PersonnelID = newPersonnel.ID;
                    tmpAuthorizeInfo.CardID = newCardInfo.ID;
                    tmpAuthorizeInfo.CardNo = newCardInfo.CardNo;
                    tmpAuthorizeInfo.Password = 0;
                    tmpAuthorizeInfo.SDID = 255;//默认授权之所以设置为255 是因为可能不同的门禁需要匹配正确的授权 所以处理取默认授权
                    // The controller is resolved from the device tree. If the node is missing,
                    // nothing is sent and resultAction is never called.
                    var deviceNode = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                    if (deviceNode != null && deviceNode.ObjectInfo != null)
                    {
                        // The as-cast assumes the device is an MJNetDevice, and its IP becomes the
                        // batch key.
                        var dev = deviceNode.ObjectInfo as MJNetDevice;
                        cardAuthorizeDic.Add(dev.IP, new List<CardAuthorize>() { tmpAuthorizeInfo });
                        Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                        {
                            // Null and empty lists are skipped, which also ignores the final empty
                            // report from Authorize.
                            if (rsultRecordList != null && rsultRecordList.Count > 0)
                            {
                                resultAction.Invoke(record.CardNo, rsultRecordList[0].ResultCode);
                            }
                        });
                    }

                };
                //删除
                Action<IdentityGUID> deleteAction = identity =>
                {
                    YKTCmdHelper.Cmd0x0004(resultCode5 =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, identity);
                };

                var cardNo = record.CardNo;
                // Looks up the card by number; an unknown card is created from the record before
                // any person is made.
                BaseViewNode item = CardHelper.Single.GetCardInfo((record.CardNo));
                if (item == null)
                {
                    // Follows the same create, bind and authorize chain as the swipe overload,
                    // except that a new placeholder person is always created and never reused by
                    // name.
                    CardHelper.Single.CreateCardObject(record, (resultCode, newCardInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            //创建人员
                            var tmpPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                            tmpPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                            tmpPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(tmpPersonnel, (resultCode2, newPersonnel) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    //绑定
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            authorize.Invoke(newCardInfo, newPersonnel);
                                        }
                                        else
                                        {
                                            // When binding fails, the rollback deletes the newly
                                            // created card.
                                            deleteAction.Invoke(newCardInfo.Identity);
                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                            resultAction.Invoke(cardNo, resultCode3);
                                        }
                                    });

                                }
                                else
                                {
                                    //修改卡状态
                                    newCardInfo.PersonnelID = 0;
                                    newCardInfo.CardState = (int)CardState.NoUse;
                                    // The card is unlinked and set to NoUse, then deleted once the
                                    // save completes.
                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode6) => { deleteAction.Invoke(newCardInfo.Identity); }, newCardInfo);
                                    resultAction.Invoke(cardNo, resultCode2);
                                }

                            }, new IdentityGUID(), true);
                        }
                        else
                        {
                            Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            resultAction.Invoke(cardNo, resultCode);
                        }
                    });
                }
                else
                {
                    // An existing card that is already bound is authorized directly for that
                    // person.
                    var boundPerNode = PersonnelTreeHelper.Single.GetBindingPersonnel((item.ObjectInfo as Card).CardNo);
                    if (boundPerNode != null)
                    {
                        authorize.Invoke(item.ObjectInfo as Card, boundPerNode.ObjectInfo as Personnel);
                    }
                    else
                    {
                        var newCardInfo = item.ObjectInfo as Card;
                        //创建人员
                        var tmpPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        tmpPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        tmpPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(tmpPersonnel, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                //绑定
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize.Invoke(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        // The card existed before this call, so binding failure
                                        // deletes only the new person.
                                        deleteAction.Invoke(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(cardNo, resultCode3);
                                    }
                                });

                            }
                            else
                            {
                                //修改卡状态
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = (int)CardState.NoUse;
                                // The existing card is kept, only unlinked and set to NoUse; the
                                // result of the save is ignored.
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) => { }, newCardInfo);
                                resultAction.Invoke(cardNo, resultCode2);
                            }
                        }, new IdentityGUID(), true);
                    }
                }
            }
            else
            {
                // A null record reports ParamsError with an empty card number.
                resultAction.Invoke(string.Empty, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// 移除授权  根据授权记录删除授权 使用回调返回结果
        /// </summary>
        /// <param name="authorizeList">授权信息列表</param>
        /// <param name="resultAction">授权结果回调 记录列表 结果</param>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, bool> resultAction)
        {
            // Filled only from the controller's reply, and delivered in a single callback flagged
            // true.
            List<Tuple<YKTResultCode, AuthorizeRecord>> resultList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
            var authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            authorizeList.ForEach(c =>
            {
                // Only CU5816AuthorizeRecord entries can be turned back into CardAuthorize; other
                // record types are skipped and get no result tuple.
                if (c is CU5816AuthorizeRecord)
                {
                    // Removals are grouped by controller IP, found through the device tree;
                    // records whose device node is missing are dropped.
                    var deviceNode = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                    if (deviceNode != null && deviceNode.ObjectInfo != null)
                    {
                        var ip = (deviceNode.ObjectInfo as MJNetDevice).IP;
                        if (!authorizeDic.ContainsKey(ip))
                        {
                            authorizeDic.Add(ip, new List<CardAuthorize>() { (c as CU5816AuthorizeRecord).CreateCardAuthorize() });
                        }
                        else
                        {
                            authorizeDic[ip].Add((c as CU5816AuthorizeRecord).CreateCardAuthorize());
                        }
                    }
                }
            });
            // Cmd0x000B sends each IP's batch for removal, and its reply is handled in the
            // callback.
            YKTCmdHelper.Cmd0x000B(resultBag =>
            {
                // On a failing code no tuples are added, so the caller receives an empty list.
                if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode))
                {
                    //授权命令得到设备返回的结果
                    var tmpAuthorizeResult = resultBag.MessageData[0] as Dictionary<string, YKTResultCode>;
                    //授权命令的结果与提交的授权列表相匹配取得结果信息
                    foreach (var item in tmpAuthorizeResult)
                    {
                        // The reply holds one code per controller IP. Every input record whose
                        // CardNo appears in that IP's batch gets that code, matched on card number
                        // alone, so a card removed from two controllers receives one tuple from
                        // each.
                        var authorizeRecord = authorizeList.FindAll(c => authorizeDic[item.Key].Find(d => d.CardNo == c.CardNo) != null);
                        if (authorizeRecord != null)
                        {
                            authorizeRecord.ForEach(c => resultList.Add(new Tuple<YKTResultCode, AuthorizeRecord>(item.Value, c)));
                        }
                    }
                }
                // Called once with true, whether or not the command succeeded.
                resultAction.Invoke(resultList, true);
            }, DeviceType, authorizeDic);
        }

        /// <summary>
        /// 清空授权
        /// </summary>
        /// <param name="node">节点</param>
        public override void RemoveAuthorize(BaseViewNode node)
        {

        }

        #endregion
        #endregion

        #region 业务逻辑类
        /// <summary>
        /// 用于 CU5816 控制器通讯相关的数据类型转换
        /// </summary>
        /// <param name="cardAuthorize">授权信息实体类</param>
        /// <returns></returns>
        public AuthorizeCardInfo64 ConvertAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            // AuthorizeParams must hold a CU5816AuthorizeParamsInfo; otherwise paramsInfo is null
            // and reading its fields throws.
            CU5816AuthorizeParamsInfo paramsInfo = cardAuthorize.AuthorizeParams as CU5816AuthorizeParamsInfo;
            // Maps one CardAuthorize to the controller's AuthorizeCardInfo64. OpenDoorCount is
            // narrowed to ushort, so it must lie within 0 to 65535 to arrive unchanged, and Status
            // is always Normal.
            return new AuthorizeCardInfo64()
            {
                CardNo = cardAuthorize.CardNo,
                Password = cardAuthorize.Password,
                TermOfValidity = paramsInfo.ValidityTime,
                Frequency = (ushort)paramsInfo.OpenDoorCount,
                Privilege = (AuthorizePrivilege)paramsInfo.Privilege,
                Status = AuthorizeStatus.Normal,
                HolidayLimit = paramsInfo.HolidayLimit
            };
        }
        /// <summary>
        /// 根据控制器返回的授权卡进行授权信息转换
        /// </summary>
        /// <param name="m_AuthorizeCardInfo">授权命令的结果</param>
        /// <returns>授权记录</returns>
        public AuthorizeRecord CreateAuthorizeRecord(AuthorizeCardInfo64 m_AuthorizeCardInfo)
        {
            // Always returns a record; when CurrentNode or its ObjectInfo is missing, the record
            // comes back with default fields.
            CU5816AuthorizeRecord record = new CU5816AuthorizeRecord();
            if (CurrentNode != null && CurrentNode.ObjectInfo != null)
            {
                record.CardNo = m_AuthorizeCardInfo.CardNo;
                record.Password = m_AuthorizeCardInfo.Password;
                record.OpenDoorCount = m_AuthorizeCardInfo.Frequency;
                record.Privilege = m_AuthorizeCardInfo.Privilege;
                record.HolidayLimit = m_AuthorizeCardInfo.HolidayLimit;
                record.DoorIndexList = m_AuthorizeCardInfo.ConvertToByteArray64();
                record.ValidityTime = m_AuthorizeCardInfo.TermOfValidity;
                // Door and device identities are set only when CurrentNode has a parent: the
                // node's object is taken as the door, and its Parent identity as the device.
                if (CurrentNode.Parent != null)
                {
                    record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                    record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
                }
                // Personnel details come from the local card and personnel trees, not from the
                // controller.
                var cardNode = CardHelper.Single.GetCardInfo(m_AuthorizeCardInfo.CardNo);
                if (cardNode != null)
                {
                    var cardInfo = cardNode.ObjectInfo as Card;
                    Dictionary<int, BaseViewNode> tmpDic;
                    // Requires a positive PersonnelID and a Personnel entry in AllNodeDic under
                    // that ID; otherwise the name and portrait stay unset.
                    if (cardInfo.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out tmpDic) && tmpDic.ContainsKey(cardInfo.PersonnelID))
                    {
                        var personnelInfo = tmpDic[cardInfo.PersonnelID].ObjectInfo as Personnel;
                        // The head portrait is turned from the stored byte buffer into an image
                        // for display.
                        record.HeadPortrait = ImageHelper.GetBitmapImage(personnelInfo.HeadPortraitBuff);
                        record.PersonnelName = personnelInfo.Name;
                    }
                }
            }
            return record;
        }
        #endregion
    }
}
