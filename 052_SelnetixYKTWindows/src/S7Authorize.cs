/*
 * Queries, grants and revokes card authorizations on S7 door devices. It works on BaseAuthorize
 * records, BaseViewNode tree nodes and YKTCmdHelper commands. Card or personnel records are paired
 * with doors into CardAuthorize objects and grouped by the IP of each door's device. They are then
 * sent as batches or one at a time, and results come back through resultAction callbacks rather
 * than return values. CurrentNode is shared state: Query sets it, and CreateAuthorizeRecord reads
 * it to stamp door and device identities onto each record, so it must be set before records are
 * built. FastAuthorize on a swipe record makes sure a card and a bound personnel exist, creating
 * them if needed, and then authorizes the swiped door as a one-entry batch. Loops over lists use
 * CommFunction.AsynForeachList, where the next item is started by calling the supplied next action
 * from inside each command callback.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.S7.Struct;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Data;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// S7的授权管理类
    /// </summary>
    public class S7Authorize : BaseAuthorize
    {
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public S7Authorize()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="currentNode"></param>
        public S7Authorize(BaseViewNode currentNode)
        {
            // Kept so CreateAuthorizeRecord can take the door identity and device identity from
            // this node; if it is null, records are built without them.
            this.CurrentNode = currentNode;
        }

        #region 设备类型

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ObjectType DeviceType
        {
            get
            {
                // Also passed to Cmd0x000A and Cmd0x000B as the device type argument, so the batch
                // authorize and revoke commands are tagged with the S7 type.
                return ObjectType.S7;
            }
        }

        /// <summary>
        /// 设备门类型
        /// </summary>
        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.S7Door;
            }
        }
        #endregion

        #region 查询授权信息

        /// <summary>
        /// 查询授权信息
        /// </summary>
        /// <param name="node">节点类</param>
        /// <param name="resultAction">操作后需要执行的委托(结果码，结果列表)</param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            // Declared outside the callback but assigned inside it, so each run of the callback
            // hands resultAction a new list instead of adding to an earlier one.
            List<AuthorizeRecord> authorizeList;
            // Set before the command is sent because CreateAuthorizeRecord, called inside the
            // callback, reads CurrentNode for the door and device identities.
            this.CurrentNode = node;
            S7CommInfo commInfo = new S7CommInfo();
            // CardNo1 gets a fixed value rather than a particular card number; the device the
            // query is addressed to is set on the next line.
            commInfo.CardNo1 = "??????????";
            // The device sent is the parent of the given node, so node.Parent must not be null.
            commInfo.Device = node.Parent.ObjectInfo;

            // This overload drops isFinish; the caller receives only the result code and the
            // converted list.
            YKTCmdHelper.Cmd0xS700005(commInfo, new Action<YKTResultCode, List<CardInfo>, bool>((resultCode, resultInfoList, isFinish) =>
            {
                authorizeList = new List<AuthorizeRecord>();
                // On a failed code, a null list or an empty list, resultAction still runs with the
                // code and an empty list, never null.
                if (resultCode.IsOK() && resultInfoList != null && resultInfoList.Count > 0)
                {
                    resultInfoList.ForEach((c) =>
                    {
                        AuthorizeRecord record = CreateAuthorizeRecord(c);
                        authorizeList.Add(record);
                    });
                }
                resultAction.Invoke(resultCode, authorizeList);
            }));
        }

        /// <summary>
        /// 查询授权信息
        /// </summary>
        /// <param name="node">节点类</param>
        /// <param name="resultAction">操作后需要执行的委托(结果码，结果列表，是否查询全部)</param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction)
        {
            // Same flow as the two-argument overload; only the final invoke differs.
            List<AuthorizeRecord> authorizeList;
            this.CurrentNode = node;
            S7CommInfo commInfo = new S7CommInfo();
            commInfo.CardNo1 = "??????????";
            commInfo.Device = node.Parent.ObjectInfo;

            // Each callback run converts its own batch of CardInfo items independently of earlier
            // runs.
            YKTCmdHelper.Cmd0xS700005(commInfo, new Action<YKTResultCode, List<CardInfo>, bool>((resultCode, resultInfoList, isFinish) =>
            {
                authorizeList = new List<AuthorizeRecord>();
                if (resultCode.IsOK() && resultInfoList != null && resultInfoList.Count > 0)
                {
                    resultInfoList.ForEach((c) =>
                    {
                        AuthorizeRecord record = CreateAuthorizeRecord(c);
                        authorizeList.Add(record);
                    });
                }
                // isFinish is passed through unchanged so the caller can tell which callback
                // carries the last batch.
                resultAction.Invoke(resultCode, authorizeList, isFinish);
            }));
        }
        #endregion

        #region 制作授权信息
        /// <summary>
        /// 制作授权信息
        /// </summary>
        /// <param name="doorRecord">门信息记录类</param>
        /// <param name="cardRecord">卡授权信息记录类</param>
        /// <param name="paramsInfo">S7授权卡参数信息类</param>
        /// <returns></returns>
        public override CardAuthorize CreateCardAuthorize(DoorInfoRecord doorRecord, CardInfoRecord cardRecord, IStructSerializable paramsInfo)
        {
            CardAuthorize authorize = new CardAuthorize();

            // The personnel name is looked up in the personnel tree by the card's PersonnelID; if
            // no node is found, PersonnelName stays unset while Name still comes from the card
            // record.
            BaseViewNode node = PersonnelTreeHelper.Single.GetNode(cardRecord.CardInfo.PersonnelID);
            if (node != null)
            {
                authorize.PersonnelName = node.ObjectInfo.Name;
            }
            // Assigning the interface-typed value copies the reference, so every authorization
            // built from one call shares the same paramsInfo object.
            authorize.AuthorizeParams = paramsInfo;
            authorize.DeviceGuid = doorRecord.DeviceGuid;
            authorize.DoorGuid = doorRecord.DoorGuid;
            authorize.PersonnelID = cardRecord.CardInfo.PersonnelID;
            authorize.CardID = cardRecord.CardInfo.ID;
            authorize.CardNo = cardRecord.CardNo;
            authorize.Name = cardRecord.Name;

            return authorize;
        }

        /// <summary>
        /// 制作授权信息
        /// </summary>
        /// <param name="personnel">人员信息类</param>
        /// <param name="paramsInfo">S7授权卡参数信息类</param>
        /// <returns></returns>
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, IStructSerializable paramsInfo)
        {
            // One CardAuthorize per card bound to the personnel. For example, two bound cards give
            // two entries with the same door and params but different CardID and CardNo.
            List<CardAuthorize> authorizeList = new List<CardAuthorize>();
            var bindingCardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            // Only a null result falls through to the single card-less entry; an empty list
            // returns an empty result.
            if (bindingCardList != null)
            {
                foreach (var bindingCard in bindingCardList)
                {
                    CardAuthorize authorize = new CardAuthorize();
                    authorize.AuthorizeParams = paramsInfo;
                    authorize.PersonnelName = personnel.Name;
                    authorize.DeviceGuid = doorRecord.DeviceGuid;
                    authorize.DoorGuid = doorRecord.DoorGuid;
                    authorize.PersonnelID = personnel.ID;
                    authorize.CardID = bindingCard.ID;
                    authorize.CardNo = bindingCard.CardNo;
                    authorize.Name = personnel.Name;
                    authorizeList.Add(authorize);
                }
            }
            else
            {
                // This entry has no CardNo, so the personnel-based Authorize reports it as
                // LackParamsError instead of sending it to a device.
                CardAuthorize authorize = new CardAuthorize();
                authorize.AuthorizeParams = paramsInfo;
                authorize.PersonnelName = personnel.Name;
                authorize.DeviceGuid = doorRecord.DeviceGuid;
                authorize.DoorGuid = doorRecord.DoorGuid;
                authorize.PersonnelID = personnel.ID;
                authorize.Name = personnel.Name;
                authorizeList.Add(authorize);
            }

            return authorizeList;
        }
        #endregion

        #region 授权功能

        /// <summary>
        /// 授权功能
        /// </summary>
        /// <param name="cardInfoList">需要授权的卡数据集合</param>
        /// <param name="doorInfoList">需要授权的门信息集合</param>
        /// <param name="paramsInfo">S7授权卡参数信息类</param>
        /// <param name="resultAction">操作后需要执行的委托(重试结果信息，是否完成)</param>
        public override void Authorize(List<CardInfoRecord> cardInfoList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Keyed by device IP so that the dictionary overload of Authorize sends one list per
            // device.
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            // Every card is paired with every door. For example, 3 cards and 2 doors give 6
            // authorizations, each placed under the IP of its door's device.
            cardInfoList.ForEach((c) =>
            {
                doorInfoList.ForEach((d) =>
                {
                    var authorize = CreateCardAuthorize(d, c, paramsInfo);
                    var node = DeviceTreeHelper.Single.GetNode(d.DeviceGuid);
                    // A door whose device node is missing, has no object or is not an MJNetDevice
                    // is dropped, and no result record is produced for it.
                    if (node != null && node.ObjectInfo != null && node.ObjectInfo is MJNetDevice)
                    {
                        var device = node.ObjectInfo as MJNetDevice;
                        if (!authorizeDic.ContainsKey(device.IP))
                        {
                            authorizeDic.Add(device.IP, new List<CardAuthorize> { authorize });
                        }
                        else
                        {
                            authorizeDic[device.IP].Add(authorize);
                        }
                    }
                });
            });

            // Results for this overload arrive once, after the whole batch, through the dictionary
            // overload.
            Authorize(authorizeDic, resultAction);
        }

        /// <summary>
        /// 授权功能
        /// </summary>
        /// <param name="personnelList">需要授权的人员数据集合</param>
        /// <param name="doorInfoList">需要授权的门信息集合</param>
        /// <param name="paramsInfo">S7授权卡参数信息类</param>
        /// <param name="resultAction">操作后需要执行的委托(重试结果信息，是否完成)</param>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();

            // Three nested asynchronous loops over personnel, doors and that person's
            // authorizations; each level moves on only when its next action is invoked.
            CommFunction.AsynForeachList(personnelList, (p, nextAction) =>
            {
                CommFunction.AsynForeachList(doorInfoList, (d, nextAction2) =>
                {
                    // When IsStop is set, this callback returns without invoking nextAction2, so
                    // the door loop does not advance from here.
                    if (IsStop)
                    {
                        return;
                    }
                    // Yields one entry per bound card of p for door d, or a single entry with no
                    // card number when none are bound.
                    List<CardAuthorize> m_AuthorizeInfoList = CreateCardAuthorize(d, p, paramsInfo);
                    var node = DeviceTreeHelper.Single.GetNode(d.DeviceGuid);
                    
                    // For a device that is not a network device, the door is skipped and the
                    // door loop moves on.
                    if (node != null && node.ObjectInfo != null && (node.ObjectInfo is MJNetDevice))
                    {
                        var device = node.ObjectInfo as MJNetDevice;
                        CommFunction.AsynForeachList(m_AuthorizeInfoList, (authorize, nextAction3) =>
                        {
                            // An entry without a card number is not sent; it gets LackParamsError
                            // so the caller still receives one result for it.
                            if (!string.IsNullOrWhiteSpace(authorize.CardNo))
                            {
                                // Each authorization goes to the device IP on its own, unlike the
                                // card-based overload, which batches by IP.
                                YKTCmdHelper.Cmd0xS700025(device.IP, authorize, (resultCode) =>
                                {
                                    var record = CreateResultRecord(resultCode, authorize);
                                    // Results stream one record at a time with false; only the
                                    // outermost completion passes true.
                                    resultAction.Invoke(new List<AuthorizeResultRecord> { record }, false);
                                    nextAction3.Invoke();

                                });
                            }
                            else
                            {
                                var record = CreateResultRecord(YKTResultCode.LackParamsError, authorize);
                                resultAction.Invoke(new List<AuthorizeResultRecord> { record }, false);
                                nextAction3.Invoke();
                            }
                        }, () =>
                        {

                            // All of this door's authorizations are done, so the door loop is
                            // advanced.
                            nextAction2.Invoke();
                        });
                    }
                    else
                    {
                        nextAction2.Invoke();
                    }
                    
                }, () =>
                {
                    // All doors for this person are done, so the personnel loop is advanced.
                    nextAction.Invoke();
                });
            }, () =>
            {
                // Completion is signalled with a null list and true, so callers must expect a null
                // list on the final call.
                resultAction.Invoke(null, true);
            });
        }

        /// <summary>
        /// 授权功能
        /// </summary>
        /// <param name="authorizeDic">需要授权的人员数据字典</param>
        /// <param name="resultAction">操作后需要执行的委托(重试结果信息，是否完成)</param>
        public override void Authorize(Dictionary<string, List<CardAuthorize>> authorizeDic, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Stays empty when the command fails, so a failed batch produces an empty list with
            // true.
            List<AuthorizeResultRecord> tmpList = new List<AuthorizeResultRecord>();
            // The whole dictionary is sent in one call; the reply's first MessageData item is read
            // as a per-IP tuple of result code and card list.
            YKTCmdHelper.Cmd0x000A(resultBag =>
            {
                if (resultBag.Head.ResultCode.IsOK())
                {
                    Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>> resultDic = resultBag.MessageData[0] as Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>;
                    // All cards returned in the reply, flattened across every IP.
                    List<CardAuthorize> RecordList = resultDic.Values.SelectMany(c => c.Item2).ToList();
                    // Everything that was sent, flattened in dictionary order, so there is one
                    // result record per sent authorization.
                    List<CardAuthorize> authorizeList = authorizeDic.Values.SelectMany(c => c).ToList();
                    foreach (CardAuthorize item in authorizeList)
                    {
                        // A returned card counts as a match only when card number, device and door
                        // all agree.
                        var num = RecordList.FindIndex(c => c.CardNo == item.CardNo && c.DeviceGuid == item.DeviceGuid && c.DoorGuid == item.DoorGuid);
                        // A sent card that is absent from the returned list is given OK, and one
                        // that is present is given ObjectNotFound. For example, sending A and B
                        // and getting back only B reports A as OK and B as ObjectNotFound.
                        YKTResultCode tmpCode = num == -1 ? YKTResultCode.OK : YKTResultCode.ObjectNotFound;
                        tmpList.Add(CreateResultRecord(tmpCode, item));
                    }
                }
                // Invoked exactly once, with true, whether the command succeeded or not.
                resultAction.Invoke(tmpList, true);
            }, this.DeviceType, new object[] { authorizeDic });
        }

        #endregion

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList">需要授权的人员信息集合</param>
        /// <param name="resultAction">操作后需要执行的委托(结果：卡号|结果码)</param>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Keyed by card number; a blank number or one already present is not added, so the
            // first result for each card is the one kept.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();

            CommFunction.AsynForeachList(authorizeList, (record, nextAction) =>
            {
                // Each record goes through the single-record overload, and nextAction is invoked
                // only from that overload's callback.
                FastAuthorize(record, (resultCardNo, resultCode) =>
                {
                    if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))
                    {
                        resultDic.Add(resultCardNo, resultCode);
                    }

                    nextAction.Invoke();
                });
            }, () =>
            {
                // Runs once after the loop has visited every record.
                resultAction.Invoke(resultDic);
            });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList">需要授权的人员信息集合</param>
        /// <param name="resultAction">操作后需要执行的委托(结果：卡号|结果码)</param>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Same collection rules as the AuthorizeRecord list overload: the first non-blank card
            // number wins.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();

            CommFunction.AsynForeachList(authorizeList, (record, nextAction) =>
            {
                // The single swipe-record overload may create a card and a personnel before
                // authorizing, so each step can take several commands.
                FastAuthorize(record, (resultCardNo, resultCode) =>
                {
                    if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))
                    {
                        resultDic.Add(resultCardNo, resultCode);
                    }

                    nextAction.Invoke();
                });
            }, () =>
            {
                // Invoked once after all swipe records are handled.
                resultAction.Invoke(resultDic);
            });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="record">刷卡记录实体类</param>
        /// <param name="resultAction">操作后需要执行的委托(结果：卡号|结果码)</param>
        public override void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction)
        {
            // A null record or missing device leads to ObjectNotFound with an empty card number,
            // which the list overloads leave out of their dictionary.
            if (record != null && record.MJDevice != null)
            {
                // Captured so every result path reports the swiped number, whether the Card object
                // was found or newly created.
                string resultCardNo = record.CardNo;
                // Chooses the path at the bottom: no card means create and bind one; an existing
                // bound card is authorized at once; an unbound card gets a new personnel first.
                var cardNode = CardHelper.Single.GetCardInfo(record.CardNo);

                #region 创建删除卡号方法
                // Cleanup used after a failed step; Cmd0x0004 receives the given identity, and its
                // failure is only logged and never reported to resultAction.
                Action<IdentityGUID> deleteAction = (identity) =>
                {
                    YKTCmdHelper.Cmd0x0004((resultCode5) =>
                    {
                        if (resultCode5.IsError())
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, new object[] { identity });
                };
                #endregion

                #region 创建授权方法
                // Last step of every successful path. It builds one authorization for the swiped
                // door with fixed S7 params and sends it as a one-entry batch to the swipe
                // device's IP.
                Action<Card, Personnel> authorize = delegate (Card newCardInfo, Personnel newPersonnel)
                {
                    Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                    S7AuthorizeParamsInfo paramsInfo = new S7AuthorizeParamsInfo();
                    paramsInfo.AuthorizeType = (byte)UserCardTypeS7.User;  //授权类型(普通卡)
                    paramsInfo.PermissionLimit = 0;                         //准入卡访问权限(无特权)
                    paramsInfo.HolidayLimit = 49;                           //假日组(有效)
                    paramsInfo.ValidityTime = DateTime.Now.AddYears(30);    //有效期(30年)

                    // The door ID, door type number and card ID are formatted straight into the
                    // SQL text to find an existing authorization row for this door and card.
                    var sql = string.Format("select ID from CardAuthorize where DoorID = {0} and DoorTypeID={1} and CardID={2}", record.DoorGuid.ID, (int)record.DoorGuid.TypeID , newCardInfo.ID);
                    // Cmd0x0008 runs the query, and its callback receives a DataTable that is
                    // checked for null before use.
                    YKTCmdHelper.Cmd0x0008((dataTable) =>
                    {
                        CardAuthorize cardAuthorize = new CardAuthorize();
                        cardAuthorize.AuthorizeParams = paramsInfo;
                        cardAuthorize.PersonnelName = newPersonnel.Name;
                        cardAuthorize.DeviceGuid = record.DeviceGuid;
                        cardAuthorize.DoorGuid = record.DoorGuid;
                        cardAuthorize.PersonnelID = newPersonnel.ID;
                        cardAuthorize.CardID = newCardInfo.ID;
                        cardAuthorize.CardNo = newCardInfo.CardNo;
                        cardAuthorize.Name = newPersonnel.Name;


                        // With a matching row, the first column of the first row becomes the
                        // authorization ID; otherwise ID stays unset. Both branches then send the
                        // same one-entry batch.
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            cardAuthorize.ID = DBHelper.GetData<int>(dataTable.Rows[0][0]);
                            // Keyed by the IP of the device the card was swiped on, so the batch
                            // goes only to that device.
                            cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });
                            // Only the first result record's code is forwarded, giving one result
                            // per swipe.
                            this.Authorize(cardAuthorizeDic, (List<AuthorizeResultRecord> rsultRecordList, bool isFinished) =>
                            {
                                // The per-card result is forwarded when the batch returned at
                                // least one record. On a failed command a failure code is reported.
                                if (rsultRecordList.Count > 0)
                                {
                                    // The swiped card number is passed. FastAuthorize on a list
                                    // keys its result dictionary by this value.
                                    resultAction.Invoke(resultCardNo, rsultRecordList[0].ResultCode);
                                }
                                else
                                {
                                    resultAction.Invoke(resultCardNo, YKTResultCode.Unkown);
                                }
                            });
                        }
                        else
                        {
                            // Same dispatch as the branch above, but the authorization carries no
                            // stored ID.
                            cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });
                            this.Authorize(cardAuthorizeDic, (List<AuthorizeResultRecord> rsultRecordList, bool isFinished) =>
                            {
                                // The dictionary overload returns an empty list on a failed
                                // command, so this branch then reports Unkown.
                                if (rsultRecordList.Count > 0)
                                {
                                    resultAction.Invoke(resultCardNo, rsultRecordList[0].ResultCode);
                                }
                                else
                                {
                                    resultAction.Invoke(resultCardNo, YKTResultCode.Unkown);
                                }
                            });
                        }
                    }, new object[] { sql });
                };
                #endregion

                #region 创建绑定卡号方法
                // Callback for CardHelper.CreateCardObject. On success it finds or creates a
                // personnel for the new card, binds the card to it and then authorizes.
                Action<YKTResultCode, Card> createAciton = delegate (YKTResultCode resultCode, Card newCardInfo)
                {
                    if (resultCode.IsOK())
                    {
                        Personnel newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;

                        // The name is a localized prefix followed by the swiped card number, and
                        // the next line looks up an existing node under this same name before
                        // creating one.
                        newPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo); ;
                        newPersonnel.Nationality = 8;
                        // A default head image is loaded at 200 by 200 and stored as bytes on the
                        // new personnel.
                        newPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as BitmapImage);
                        BaseViewNode perNode = PersonnelTreeHelper.Single.GetNode(newPersonnel.Name);
                        if (perNode == null)
                        {
                            // On success the new card is bound to the created personnel and then
                            // authorized; each failure leads to a different cleanup.
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode2, newPersonnel2) =>
                            {
                                if (resultCode2.IsOK())
                                {
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel2.ID, (resultCode3) =>
                                    {
                                        if (resultCode3.IsOK())
                                        {
                                            authorize.Invoke(newCardInfo, newPersonnel2);
                                        }
                                        else
                                        {
                                            // On a bind failure the new card's identity is handed
                                            // to deleteAction, the failure is logged and the bind
                                            // code is reported.
                                            deleteAction.Invoke(newCardInfo.Identity);

                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                            resultAction.Invoke(resultCardNo, resultCode3);
                                        }
                                    });
                                }
                                else
                                {
                                    // When the personnel cannot be created, the card is saved with
                                    // PersonnelID 0 and CardState 1 through Cmd0x0005, and
                                    // deleteAction runs from that command's callback.
                                    newCardInfo.PersonnelID = 0;
                                    newCardInfo.CardState = 1;
                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                    {
                                        deleteAction.Invoke(newCardInfo.Identity);
                                    }, new object[] { newCardInfo });

                                    // Invoked right after sending Cmd0x0005, not from its
                                    // callback, and it reports the personnel creation code.
                                    resultAction.Invoke(resultCardNo, resultCode2);
                                }
                            }, default(IdentityGUID), true);
                        }
                        else
                        {
                            // A personnel with the generated name already exists, so the new card
                            // is bound to that node's ID instead of creating another personnel.
                            PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, perNode.Identity.ID, (resultCode3) =>
                            {
                                if (resultCode3.IsOK())
                                {
                                    // The personnel passed on is the found node's object, so the
                                    // authorization carries that personnel's name and ID.
                                    authorize.Invoke(newCardInfo, perNode.ObjectInfo as Personnel);
                                }
                                else
                                {
                                    deleteAction.Invoke(newCardInfo.Identity);

                                    Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                    resultAction.Invoke(resultCardNo, resultCode3);
                                }
                            });
                        }
                    }
                    else
                    {
                        // Card creation failed, so nothing else was created; the failure is logged
                        // and the creation code is reported.
                        Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                        resultAction.Invoke(resultCardNo, resultCode);
                    }
                };
                #endregion

                if (cardNode == null)
                {
                    CardHelper.Single.CreateCardObject(record, createAciton);
                }
                else
                {
                    // The binding lookup uses the card number of the stored Card object.
                    var personnelNode = PersonnelTreeHelper.Single.GetBindingPersonnel((cardNode.ObjectInfo as Card).CardNo);
                    if (personnelNode != null)
                    {
                        // The card is already bound, so it goes straight to authorization without
                        // creating anything.
                        authorize.Invoke(cardNode.ObjectInfo as Card, personnelNode.ObjectInfo as Personnel);
                    }
                    else
                    {
                        // The card exists but has no bound personnel. Unlike createAciton, no
                        // lookup by name happens here, so a new personnel is always requested.
                        Card newCardInfo = cardNode.ObjectInfo as Card;

                        Personnel newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;

                        newPersonnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);

                        newPersonnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as BitmapImage);
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel, (resultCode2, newPersonnel2) =>
                        {
                            if (resultCode2.IsOK())
                            {
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel2.ID, (resultCode3) =>
                                {
                                    if (resultCode3.IsOK())
                                    {
                                        authorize.Invoke(newCardInfo, newPersonnel2);
                                    }
                                    else
                                    {
                                        // Here deleteAction receives the new personnel's identity
                                        // rather than the card's identity.
                                        deleteAction.Invoke(newPersonnel2.Identity);

                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction.Invoke(resultCardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                // The card is saved with PersonnelID 0 and CardState 1; the
                                // Cmd0x0005 callback is empty, so no deletion follows on this
                                // path.
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = 1;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                {
                                }, new object[] { newCardInfo });

                                resultAction.Invoke(resultCardNo, resultCode2);
                            }
                        }, default(IdentityGUID), true);
                    }
                }
            }
            else
            {
                resultAction.Invoke(string.Empty, YKTResultCode.ObjectNotFound);
            }
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="record">授权记录实体类</param>
        /// <param name="resultAction">操作后需要执行的委托(结果：卡号|结果码)</param>
        public override void FastAuthorize(AuthorizeRecord record, Action<string, YKTResultCode> resultAction)
        {
        }

        /// <summary>
        /// 撤销授权
        /// </summary>
        /// <param name="authorizeList">需要撤销授权的人员信息集合</param>
        /// <param name="resultAction">操作后需要执行的委托(结果信息集合，是否完成)</param>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, bool> resultAction)
        {
            // Filled only when the command succeeds, so a failed revoke returns an empty list with
            // true.
            List<Tuple<YKTResultCode, AuthorizeRecord>> resultList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();

            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();

            // Only S7AuthorizeRecord entries are grouped, under their device node's IP; other
            // entries get no result.
            authorizeList.ForEach((c) =>
            {
                if (c is S7AuthorizeRecord)
                {
                    var node = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                    if (node != null && node.ObjectInfo != null)
                    {
                        string ip = (node.ObjectInfo as MJNetDevice).IP;
                        if (!authorizeDic.ContainsKey(ip))
                        {
                            // CreateCardAuthorize on the record turns it into the CardAuthorize
                            // form the revoke command takes.
                            authorizeDic.Add(ip, new List<CardAuthorize>() { (c as S7AuthorizeRecord).CreateCardAuthorize() });
                        }
                        else
                        {
                            authorizeDic[ip].Add((c as S7AuthorizeRecord).CreateCardAuthorize());
                        }
                    }
                }
            });

            // The whole dictionary is sent in one Cmd0x000B; the reply's first MessageData item is
            // read as one result code per IP.
            YKTCmdHelper.Cmd0x000B((resultBag) =>
            {
                if (resultBag.Head.ResultCode.IsOK())
                {
                    Dictionary<string, YKTResultCode> resultDic = resultBag.MessageData[0] as Dictionary<string, YKTResultCode>;

                    foreach (var keyPair in resultDic)
                    {
                        // The records are matched to an IP by their device's IP and card number.
                        var itemList = authorizeList.FindAll((c) =>
                        {
                            // Records whose device node is missing, is not an MJNetDevice or has
                            // another IP are excluded for this key.
                            var deviceNode = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                            if (deviceNode == null || !(deviceNode.ObjectInfo is MJNetDevice) || (deviceNode.ObjectInfo as MJNetDevice).IP != keyPair.Key)
                            {
                                return false;
                            }
                            // Every record on this IP whose card number was sent gets the IP's
                            // single code. For example, two records for card 100 on different
                            // doors of one device both receive that device's code.
                            return authorizeDic[keyPair.Key].Find(d =>
                            {
                                return d.CardNo == c.CardNo;
                            }) != null;
                        });

                        if (itemList != null)
                        {
                            itemList.ForEach((c) =>
                            {
                                resultList.Add(new Tuple<YKTResultCode, AuthorizeRecord>(keyPair.Value, c));
                            });
                        }
                    }
                }

                // Invoked exactly once, with true, whether the revoke succeeded or not.
                resultAction.Invoke(resultList, true);
            }, this.DeviceType, new object[] { authorizeDic });
        }


        /// <summary>
        /// 快速删除授权信息
        /// </summary>
        /// <param name="node">节点信息类</param>
        public override void RemoveAuthorize(BaseViewNode node)
        {

        }

        /// <summary>
        /// 创建授权记录
        /// </summary>
        /// <param name="cardInfo">卡信息</param>
        /// <returns></returns>
        public AuthorizeRecord CreateAuthorizeRecord(CardInfo cardInfo)
        {
            // Records are always S7AuthorizeRecord, so RemoveAuthorize accepts records returned by
            // Query. ValidityTime is kept only for User cards, and other types get
            // DateTime.MinValue. NumOfTime 5 is shown as "5", while 0 is shown as "-".
            AuthorizeRecord record = new S7AuthorizeRecord
            {
                AuthorizeType = cardInfo.CardType,
                CardNo = cardInfo.CardNo,
                PermissionLimit = cardInfo.PassAuthority,
                UseHolidayLimit = cardInfo.UseHolidayLimit,
                ValidityTime = cardInfo.CardType == UserCardTypeS7.User ? cardInfo.ValidityTime : DateTime.MinValue,
                NumOfTime = cardInfo.NumOfTime != 0 ? (cardInfo.NumOfTime).ToString() : "-",
                PersonnelName = cardInfo.Name
            };

            // The door identity comes from CurrentNode's object and the device from that object's
            // Parent. CurrentNode.Parent is required to be non-null even though it is not read
            // here.
            if (this.CurrentNode != null && this.CurrentNode.ObjectInfo != null && this.CurrentNode.Parent != null)
            {
                record.DoorGuid = this.CurrentNode.ObjectInfo.Identity;
                record.DeviceGuid = this.CurrentNode.ObjectInfo.Parent;
            }

            return record;
        }
    }
}
