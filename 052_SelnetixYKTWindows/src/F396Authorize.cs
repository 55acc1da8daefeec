/*
 * Grants and removes door access on F396 devices. Each step is asynchronous, and each callback
 * starts the next step. Authorize sends one command per person and door pair to the door's device
 * IP. FastAuthorize for a swiped card first makes sure a card and a bound holder exist, creating,
 * binding and rolling back as needed, then grants through the base Authorize keyed by device IP.
 * RemoveAuthorize groups records by device IP and sends one removal per person, matching each
 * reply by machine ID. CurrentNode is set by a constructor or Query and read by
 * CreateAuthorizeRecord; IsStop is read between doors in Authorize.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F396.Struct;
using Selnetix.HCC;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.FC8800.Struct;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 综合机旧设备授权类
    /// </summary>
    public class F396Authorize : BaseAuthorize
    {
        /// <summary>
        /// Sets no node, so CreateAuthorizeRecord leaves door and device identities unfilled unless
        /// CurrentNode is assigned some other way.
        /// </summary>
        public F396Authorize()
        {

        }

        /// <summary>
        /// The node kept here is what CreateAuthorizeRecord later reads the door and device
        /// identities from.
        /// </summary>
        public F396Authorize(BaseViewNode currentNode)
        {
            this.CurrentNode = currentNode;
        }

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ObjectType DeviceType
        {
            get
            {
                // RemoveAuthorize passes this value to the removal command to name the device
                // family.
                return ObjectType.F396Device;
            }
        }

        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.F396Door;
            }
        }

        /// <summary>
        /// 废弃
        /// </summary>
        /// <param name="node"></param>
        /// <param name="resultAction"></param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            // Only records the node for later use; resultAction is not invoked.
            this.CurrentNode = node;
        }

        /// <summary>
        /// 废弃
        /// </summary>
        /// <param name="node"></param>
        /// <param name="resultAction"></param>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, Boolean> resultAction)
        {
            this.CurrentNode = node;
        }

        /// <summary>
        /// 循环遍历门禁
        /// 在把卡写到对应的门禁上去
        /// </summary>
        /// <param name="doorRecord"></param>
        /// <param name="personnel"></param>
        /// <param name="paramsInfo"></param>
        /// <returns></returns>
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, IStructSerializable paramsInfo)
        {
            // Always returns exactly one entry for the given door and person; Authorize relies on
            // this by reading index 0.
            CardAuthorize authorizeInfo = new CardAuthorize();
            authorizeInfo.PersonnelName = personnel.Name;
            authorizeInfo.DeviceGuid = doorRecord.DeviceGuid;
            authorizeInfo.DoorGuid = doorRecord.DoorGuid;
            authorizeInfo.PersonnelID = personnel.ID;
            authorizeInfo.Name = personnel.Name;
            // The "as" cast gives null when paramsInfo is not F396AuthorizeParamsInfo, and that
            // null is what gets handed to Copy.
            F396AuthorizeParamsInfo tmpParamsInfo = F396AuthorizeParamsInfo.Copy(paramsInfo as F396AuthorizeParamsInfo);
            authorizeInfo.AuthorizeParams = tmpParamsInfo;
            return new List<CardAuthorize>() { authorizeInfo };
        }

        /// <summary>
        /// 授权 
        /// </summary>
        /// <param name="personnelList"></param>
        /// <param name="doorInfoList"></param>
        /// <param name="paramsInfo"></param>
        /// <param name="resultAction"></param>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, Boolean> resultAction)
        {
            Dictionary<string, List<CardAuthorize>> cardInfoDic = new Dictionary<string, List<CardAuthorize>>();
            // Shared by every pair in the walk; each personnel record below is built from it.
            F396AuthorizeParamsInfo tmpInfo = paramsInfo as F396AuthorizeParamsInfo;
            // Persons form the outer walk and doors the inner one. With 2 people and 3 doors the
            // order is P1D1, P1D2, P1D3, P2D1, P2D2, P2D3, giving up to six device commands, one
            // at a time.
            CommFunction.AsynForeachList<Personnel>(personnelList, delegate(Personnel item, Action nextAction)
            {
                CommFunction.AsynForeachList<DoorInfoRecord>(doorInfoList, delegate(DoorInfoRecord door, Action nextAction2)
                {
                    // Returning without calling nextAction2 ends the walk here. No further door is
                    // visited, and the final (null, true) callback does not run.
                    if (IsStop)
                        return;
                    // The node is looked up by the door's DeviceGuid, so the device owning the
                    // door supplies the IP. A door whose device is missing or is not an
                    // MJNetDevice is skipped with no result reported.
                    var doorNode = DeviceTreeHelper.Single.GetNode(door.DeviceGuid);
                    if (doorNode != null && doorNode.ObjectInfo != null && doorNode.ObjectInfo is MJNetDevice)
                    {
                        PersonnelRecordF396 personnelRecord = null;
                        // Rebuilt for every door, even though it depends only on the person and
                        // the shared parameters.
                        personnelRecord = MachinePersonnelRecordF396.Create(item, tmpInfo);
                        List<CardAuthorize> m_AuthorizeInfoList = CreateCardAuthorize(door, item, paramsInfo);

                        // The next door is started only inside this reply callback, so at most one
                        // command per walk is in flight.
                        YKTCmdHelper.Cmd0xF3960014(((MJNetDevice)doorNode.ObjectInfo).IP, personnelRecord, m_AuthorizeInfoList[0], delegate(YKTResultCode resultCode)
                        {
                            AuthorizeResultRecord resultInfo = CreateResultRecord(resultCode, m_AuthorizeInfoList[0]);
                            // Each pair is reported on its own with isFinished false; callers must
                            // collect these until the final call.
                            resultAction(new List<AuthorizeResultRecord>() { resultInfo }, false);
                            nextAction2();
                        });
                    }
                    else
                        nextAction2();
                }, delegate
                {
                    nextAction();
                });
            }, delegate
            {
                // Runs once after every person has been walked. The null list with true marks the
                // end of the batch.
                resultAction(null, true);
            });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="resultAction"></param>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Filled across the asynchronous callbacks and handed to resultAction only once, after
            // the last record.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            CommFunction.AsynForeachList<AuthorizeRecord>(authorizeList, delegate(AuthorizeRecord record, Action nextAction)
            {
                FastAuthorize(record, delegate(string resultCardNo, YKTResultCode resultCode)
                {
                    // For example, if two records for card "A" return OK and then an error, the
                    // dictionary keeps OK.
                    if (!resultDic.ContainsKey(resultCardNo) && !String.IsNullOrWhiteSpace(resultCardNo))
                        resultDic.Add(resultCardNo, resultCode);
                    nextAction();
                });
            }, delegate
            {
                resultAction(resultDic);
            });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="resultAction"></param>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Same collection rule as the list of AuthorizeRecord: first result per key wins, and
            // blank keys are skipped. On the authorize path the single-record call reports the
            // card number, so each card keeps its own entry.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            CommFunction.AsynForeachList<SwingCardRecord>(authorizeList, delegate(SwingCardRecord record, Action nextAction)
            {
                FastAuthorize(record, delegate(string resultCardNo, YKTResultCode resultCode)
                {
                    if (!resultDic.ContainsKey(resultCardNo) && !String.IsNullOrWhiteSpace(resultCardNo))
                        resultDic.Add(resultCardNo, resultCode);
                    nextAction();
                });
            }, delegate
            {
                resultAction(resultDic);
            });
        }

        /// <summary>
        /// Grants a swiped card access to the swiped door. If the card is unknown it is created,
        /// and a holder is found or created and bound before the grant. A record without a device
        /// is answered with NullCard and an empty key.
        /// </summary>
        public override void FastAuthorize(SwingCardRecord record, Action<String, YKTResultCode> resultAction)
        {
            if (record != null && record.MJDevice != null)
            {
                // The final step of every path below. It runs only after a card and a holder bound
                // to it are both known.
                Action<Card, Personnel> authorize = delegate(Card newCardInfo, Personnel newPersonnel)
                {
                    Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();

                    // Fixed grant: counted-use type, no permission limit, holiday limit on, valid
                    // for 30 years from the moment the swipe is handled.
                    S7AuthorizeParamsInfo paramsInfo = new S7AuthorizeParamsInfo();
                    // 授权类型
                    paramsInfo.AuthorizeType = (UInt16)UserCardTypeS7.NumOfTime;
                    // 权限限制
                    paramsInfo.PermissionLimit = 0;
                    // 节假日限制
                    paramsInfo.HolidayLimit = (UInt16)UseType.Yes;
                    // 有效时间
                    paramsInfo.ValidityTime = DateTime.Now.AddYears(30);

                    // Looks for an existing grant of this card on this door. Both IDs are numbers
                    // formatted straight into the SQL text.
                    String sql = String.Format("select ID from CardAuthorize where DoorID = {0} and DoorTypeID={1} and CardID={2}"
                        , record.DoorGuid.ID, (Int32)record.DoorGuid.TypeID, newCardInfo.ID);
                    YKTCmdHelper.Cmd0x0008(delegate(DataTable dataTable)
                    {
                        CardAuthorize authorizeInfo = new CardAuthorize();
                        authorizeInfo.AuthorizeParams = paramsInfo;
                        authorizeInfo.PersonnelName = newPersonnel.Name;
                        authorizeInfo.DeviceGuid = record.DeviceGuid;
                        authorizeInfo.DoorGuid = record.DoorGuid;
                        authorizeInfo.PersonnelID = newPersonnel.ID;
                        authorizeInfo.CardID = newCardInfo.ID;
                        authorizeInfo.CardNo = newCardInfo.CardNo;
                        authorizeInfo.Name = newPersonnel.Name;
                        // When a row exists, its ID is carried on the grant. Otherwise the ID
                        // keeps its default, and the grant goes the same way.
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            authorizeInfo.ID = DBHelper.GetData<Int32>(dataTable.Rows[0][0]);
                            // Keyed by the device IP, the form that the dictionary overload of
                            // Authorize takes.
                            cardAuthorizeDic.Add(((MJNetDevice)record.MJDevice).IP, new List<CardAuthorize>() { authorizeInfo });
                            Authorize(cardAuthorizeDic, delegate(List<AuthorizeResultRecord> rsultRecordList, Boolean isFinished)
                            {
                                // Only the first result is reported, under the swiped card number.
                                if (rsultRecordList.Count > 0)
                                    resultAction(record.CardNo, rsultRecordList[0].ResultCode);
                            });
                        }
                        else
                        {
                            cardAuthorizeDic.Add(((MJNetDevice)record.MJDevice).IP, new List<CardAuthorize>() { authorizeInfo });
                            Authorize(cardAuthorizeDic, delegate(List<AuthorizeResultRecord> rsultRecordList, Boolean isFinished)
                            {
                                if (rsultRecordList.Count > 0)
                                    resultAction(record.CardNo, rsultRecordList[0].ResultCode);
                            });
                        }
                    }, new object[] { sql });
                };

                // Deletes an object created during this swipe. A failed delete is only logged and
                // does not change the code passed to resultAction.
                Action<IdentityGUID> deleteAction = delegate(IdentityGUID identity)
                {
                    YKTCmdHelper.Cmd0x0004(delegate(YKTResultCode resultCode)
                    {
                        if (YKTResultCodeHelper.IsError(resultCode))
                            Log.WriteLog(String.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                    }, identity);
                };

                // Captured once so every failure path reports the same key.
                String cardNo = record.CardNo;
                // A null node means the card number is unknown and must be created before any
                // grant.
                var cardNode = CardHelper.Single.GetCardInfo(record.CardNo);
                if (cardNode == null)
                {
                    CardHelper.Single.CreateCardObject(record, delegate(YKTResultCode resultCode, Card newCardInfo)
                    {
                        // 判断是否成功
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            // Placeholder holder named from a localized prefix plus the card
                            // number. Card 12345678 gives prefix + "12345678".
                            Personnel newObject = BaseObject.Create(ObjectType.Personnel) as Personnel;
                            newObject.Name = LanguageManager.GetString(CommKey.Comm_Key3235) + record.CardNo;
                            newObject.Nationality = 8;
                            newObject.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                            // Looked up by that generated name, so a holder left from an earlier
                            // swipe of the same number is reused rather than duplicated.
                            BaseViewNode perNode = PersonnelTreeHelper.Single.GetNode(newObject.Name);
                            if (perNode == null)
                            {
                                // The holder is created unassigned, then the new card is bound to
                                // it before the grant.
                                PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newObject, delegate(YKTResultCode resultCode2, Personnel newPersonnel)
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                    {
                                        /* 绑定卡号 */
                                        PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, delegate(YKTResultCode resultCode3)
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode3))
                                                authorize(newCardInfo, newPersonnel);
                                            else
                                            {
                                                // The card created for this swipe is removed. The
                                                // holder just created is kept.
                                                deleteAction(newCardInfo.Identity);
                                                Log.WriteLog(String.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                                resultAction(cardNo, resultCode3);
                                            }
                                        });
                                    }
                                    else
                                    {
                                        // Before deletion, the card is detached from any holder
                                        // and marked unused, then saved. The delete runs only
                                        // after that save answers.
                                        newCardInfo.PersonnelID = 0;
                                        newCardInfo.CardState = (Byte)CardState.NoUse;
                                        YKTCmdHelper.Cmd0x0005(delegate(BaseObject resultObject, YKTResultCode resultCode6)
                                        {
                                            deleteAction(newCardInfo.Identity);
                                        }, newCardInfo);
                                        // Reported at once, without waiting for the save or delete
                                        // above.
                                        resultAction(cardNo, resultCode2);
                                    }
                                });
                            }
                            else
                            {
                                /* 绑定卡号 */
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, perNode.Identity.ID, delegate(YKTResultCode resultCode3)
                                {
                                    // Binds the new card to the holder found by name and grants on
                                    // success. On failure, only the new card is removed.
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                        authorize(newCardInfo, perNode.ObjectInfo as Personnel);
                                    else
                                    {
                                        deleteAction(newCardInfo.Identity);
                                        Log.WriteLog(String.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(cardNo, resultCode3);
                                    }
                                });
                            }
                        }
                        else
                        {
                            // Card creation failed, so nothing was created and there is nothing to
                            // roll back.
                            Log.WriteLog(String.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            resultAction(cardNo, resultCode);
                        }
                    });
                }
                else
                {
                    // A known card goes straight to the grant when it already has a bound holder.
                    BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetBindingPersonnel((cardNode.ObjectInfo as Card).CardNo);
                    if (personnelNode != null)
                        authorize((cardNode.ObjectInfo as Card), (personnelNode.ObjectInfo as Personnel));
                    else
                    {
                        // Same placeholder naming as for a new card, but Nationality is not set on
                        // this path.
                        Personnel newObject = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        newObject.Name = LanguageManager.GetString(CommKey.Comm_Key3235) + record.CardNo;
                        newObject.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                        // Same create-then-bind sequence as for a new card, applied to the card
                        // already on record.
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newObject, delegate(YKTResultCode resultCode2, Personnel newPersonnel)
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                /* 绑定卡号 */
                                PersonnelTreeHelper.Single.BindingCardInfo((cardNode.ObjectInfo as Card), newPersonnel.ID, delegate(YKTResultCode resultCode3)
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                        authorize((cardNode.ObjectInfo as Card), newPersonnel);
                                    else
                                    {
                                        // On binding failure the generated holder is deleted;
                                        // the card that was looked up is kept.
                                        deleteAction(newPersonnel.Identity);
                                        Log.WriteLog(String.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(cardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                // Same unassign and save as for a new card, applied to the
                                // existing card, which is kept.
                                Card cardInfo = (cardNode.ObjectInfo as Card);
                                cardInfo.PersonnelID = 0;
                                cardInfo.CardState = (Byte)CardState.NoUse;
                                YKTCmdHelper.Cmd0x0005(delegate(BaseObject resultObject, YKTResultCode resultCode6)
                                {
                                }, cardInfo);
                                // Sent immediately; the save above has an empty callback and is
                                // not waited on.
                                resultAction(cardNo, resultCode2);
                            }
                        });
                    }
                }
            }
            else
                resultAction(String.Empty, YKTResultCode.NullCard);
        }

        public override void FastAuthorize(AuthorizeRecord record, Action<String, YKTResultCode> resultAction)
        {
        }
        #region 移除授权
        /// <summary>
        /// 移除授权
        /// </summary>
        /// <param name="authorizeList"></param>
        /// <param name="resultAction"></param>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, Boolean> resultAction)
        {
            // Records are grouped by device IP so each device is handled as one inner walk.
            Dictionary<String, List<AuthorizeRecord>> authorizeDic = new Dictionary<String, List<AuthorizeRecord>>();
            List<AuthorizeRecord> tmpList = new List<AuthorizeRecord>();
            authorizeList.ForEach(delegate(AuthorizeRecord c)
            {
                // Only F396AuthorizeRecord entries are processed. Any other record type is dropped
                // without a result.
                if (c is F396AuthorizeRecord)
                {
                    // A record whose device node cannot be found is not grouped, so no removal is
                    // sent for it. It still goes into tmpList.
                    var node = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                    if (node != null && node.ObjectInfo != null)
                    {
                        String ipAddress = (node.ObjectInfo as MJNetDevice).IP;
                        if (!authorizeDic.ContainsKey(ipAddress))
                            authorizeDic.Add(ipAddress, new List<AuthorizeRecord>() { c });
                        else
                            authorizeDic[ipAddress].Add(c);
                    }

                    // tmpList holds only F396AuthorizeRecord entries, which lets the Cast below
                    // succeed for every item.
                    tmpList.Add(c);
                }
            });
            // Devices are walked one after another, and within each device its records one after
            // another.
            CommFunction.AsynForeachList<KeyValuePair<String, List<AuthorizeRecord>>>(authorizeDic.ToList(), delegate(KeyValuePair<String, List<AuthorizeRecord>> keyPair, Action nextAction)
            {
                CommFunction.AsynForeachList<AuthorizeRecord>(keyPair.Value, delegate(AuthorizeRecord record, Action nextAction2)
                {
                    // The holder is resolved from the tree by PersonnelID; its MachineID
                    // identifies the user on the device.
                    var per = PersonnelTreeHelper.Single.GetNode(record.PersonnelID);
                    Personnel personnel = per.ObjectInfo as Personnel;
                    // Arguments: device family, device IP, the holder's MachineID as text, and the
                    // holder's ID.
                    YKTCmdHelper.Cmd0x000B(delegate(YKTMessageBag resultBag)
                    {
                        if (resultBag.MessageData.Count > 0)
                            {
                                // The first message item is read as the machine ID the device
                                // answered for.
                                String machineID = (String)resultBag.MessageData[0];
                                if (!String.IsNullOrWhiteSpace(machineID))
                                {
                                    List<Tuple<YKTResultCode, AuthorizeRecord>> resultTupleList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
                                    // Only an OK reply adds a tuple. A non-OK reply still reports
                                    // an empty list before moving on.
                                    if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode))
                                    {
                                        // The match needs the same record instance and a returned
                                        // machine ID equal to the holder's, for example "15"
                                        // against MachineID 15. Otherwise the tuple carries null.
                                        F396AuthorizeRecord authorize = tmpList.Cast<F396AuthorizeRecord>().ToList().Find(c => c == record && personnel.MachineID.ToString() == machineID);
                                        resultTupleList.Add(new Tuple<YKTResultCode, AuthorizeRecord>(resultBag.Head.ResultCode, authorize));
                                    }
                                    // Each record is reported on its own with isFinished false,
                                    // like Authorize.
                                    resultAction(resultTupleList, false);
                                    nextAction2();
                                }
                                else
                                    nextAction2();
                            }
                            else
                            {
                                // An empty reply is logged with the device IP and the walk
                                // continues; no result is reported for that record.
                                Log.WriteLog(String.Format("移除F370~391授权时返回的参数为0 ,设备IP：{0}", keyPair.Key), LogLevel.Error);
                                nextAction2();
                            }
                    }
                    , this.DeviceType, keyPair.Key, personnel.MachineID.ToString(), personnel.ID);
                }, delegate
                {
                    nextAction();
                });
            }, delegate
            {
                // Runs after every device group, marking the end with a null list and true.
                resultAction(null, true);
            });
        }

        public override void RemoveAuthorize(BaseViewNode node)
        {
        }
        #endregion

        #region 创建授权信息
        public AuthorizeRecord CreateAuthorizeRecord(CardInfo cardInfo)
        {
            // Maps a CardInfo into an S7AuthorizeRecord for display. No device is contacted.
            S7AuthorizeRecord record = new S7AuthorizeRecord();
            record.AuthorizeType = cardInfo.CardType;
            record.CardNo = cardInfo.CardNo;
            record.PermissionLimit = cardInfo.PassAuthority;
            record.UseHolidayLimit = cardInfo.UseHolidayLimit;
            // A validity time is kept only for counted-use cards. Any other card type gets
            // DateTime.MinValue.
            record.ValidityTime = (cardInfo.CardType == UserCardTypeS7.NumOfTime) ? cardInfo.ValidityTime : DateTime.MinValue;
            // A zero count becomes "-". A count of 5 becomes "5".
            record.NumOfTime = (cardInfo.NumOfTime != 0) ? cardInfo.NumOfTime.ToString() : "-";
            record.PersonnelName = cardInfo.Name;
            // The guard checks CurrentNode.Parent, but the device identity is read from
            // ObjectInfo.Parent. The door identity is the current node's own object.
            if (CurrentNode != null && CurrentNode.ObjectInfo != null && CurrentNode.Parent != null)
            {
                record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }

            return record;
        }
        #endregion
    }
}
