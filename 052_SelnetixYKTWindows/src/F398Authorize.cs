/*
 * Sends personnel authorizations to F398 network devices and removes them again, each command
 * going to a device's IP. For each door and person pair, Authorize builds a per-person
 * PersonnelInfo and a CardAuthorize, sends one command and reports each result as it arrives.
 * FastAuthorize turns a card swipe into an authorization: it creates the card and a placeholder
 * person as needed, binds them, then passes a dictionary keyed by device IP to the inherited
 * Authorize overload. RemoveAuthorize groups face IDs by device IP and personnel ID, sends one
 * removal per device, and matches each reply to a record by face ID and IP.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// DeviceType and DoorType below fix the object types this authorizer reports for itself: F398
    /// and F398CommDoor.
    /// </summary>
    public class F398Authorize : BaseAuthorize
    {

        public F398Authorize() { }
        /// <summary>
        /// Used when the authorizer is bound to a tree node up front; the Query overloads also
        /// overwrite CurrentNode with the node they are given.
        /// </summary>
        public F398Authorize(BaseViewNode currentNode)
        {
            this.CurrentNode = currentNode;
        }

        public override ObjectType DeviceType
        {
            get
            {
                return ObjectType.F398;
            }
        }

        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.F398CommDoor;
            }
        }

        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            this.CurrentNode = node;
        }

        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction)
        {
            this.CurrentNode = node;
        }

        /// <summary>
        /// Builds exactly one CardAuthorize for a door and person, so callers such as Authorize can
        /// read element [0]. Its AuthorizeParams holds the shared settings plus this person's face
        /// ID, name, card number and credentials number.
        /// </summary>
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, Selnetix.Comm.IStructSerializable paramsInfo)
        {
            CardAuthorize cardAuthorize = new CardAuthorize();
            cardAuthorize.PersonnelName = personnel.Name;
            cardAuthorize.DeviceGuid = doorRecord.DeviceGuid;
            cardAuthorize.DoorGuid = doorRecord.DoorGuid;
            cardAuthorize.PersonnelID = personnel.ID;
            cardAuthorize.Name = personnel.Name;

            // The per-person fields below are written to the object returned by Copy, not to
            // paramsInfo itself.
            F398AuthorizeParamsInfo params1 = F398AuthorizeParamsInfo.Copy(paramsInfo as F398AuthorizeParamsInfo);

            List<Card> cardInfo = CardHelper.Single.GetBindingCardInfo(personnel.ID); // 获取该人员绑定的卡
            params1.FaceID = personnel.FaceID;
            params1.Name = personnel.Name;
            // With no bound card, IC_NO is left as Copy returned it.
            if ((cardInfo != null) && (cardInfo.Count > 0))
            {
                // 如果有IC卡类型的 那么发那么卡类型 否则发第一个卡的卡号
                Card card = cardInfo.Find(c => c.CardType == (int)CardType.IC);
                // Worked case: bound cards [non-IC "A", IC "B"] give IC_NO "B"; bound cards
                // [non-IC "A", non-IC "C"] give "A", the first in list order.
                if (card != null)
                {
                    params1.IC_NO = card.CardNo;
                }
                else
                {
                    params1.IC_NO = cardInfo[0].CardNo;
                }
            }
            // The credentials number is set whether or not any card is bound.
            params1.ID_NO = personnel.CredentialsNum;

            cardAuthorize.AuthorizeParams = params1;

            return new List<CardAuthorize>() { cardAuthorize };
        }

        /// <summary>
        /// Walks every door and, within each door, every person, sending one command per pair. Each
        /// answer is reported on its own with isFinished false, and a final call with null and true
        /// marks the end of the walk.
        /// </summary>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, Selnetix.Comm.IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // 处理授权数据
            Selnetix.Comm.CommFunction.AsynForeachList(doorInfoList, (doorInfo, nextAction) =>
            {
                Selnetix.Comm.CommFunction.AsynForeachList(personnelList, (personnel, nextAction2) =>
                {
                    // IsStop is checked before each person; returning here does not call
                    // nextAction2, so the walk over persons goes no further.
                    if (IsStop)
                    {
                        return;
                    }

                    // Returns null when paramsInfo is not an F398AuthorizeParamsInfo, since the as
                    // cast then yields null.
                    PersonnelInfo allowInfo = this.ConvertToPersonnelInfo(personnel, paramsInfo as F398AuthorizeParamsInfo);

                    BaseViewNode deviceNode = DeviceTreeHelper.Single.GetNode(doorInfo.DeviceGuid);

                    // Only network devices carry the IP that the command is sent to. Any other
                    // device is skipped and the walk moves on to the next person.
                    if ((deviceNode != null) && (deviceNode.ObjectInfo != null) && (deviceNode.ObjectInfo is MJNetDevice))
                    {
                        // The list always has one element, so [0] below is the record for this
                        // door and person.
                        List<CardAuthorize> m_AuthorizeInfoList = CreateCardAuthorize(doorInfo, personnel, paramsInfo);

                        // The command goes to the device's IP with both the PersonnelInfo and the
                        // CardAuthorize. Its callback wraps the result code in a result record,
                        // reports it, and only then moves on to the next person, so the commands
                        // run one after another.
                        YKTCmdHelper.Cmd0xF3980006((deviceNode.ObjectInfo as MJNetDevice).IP, allowInfo, m_AuthorizeInfoList[0], (resultCode) =>
                        {
                            AuthorizeResultRecord resultRecord = base.CreateResultRecord(resultCode, m_AuthorizeInfoList[0]);
                            resultAction(new List<AuthorizeResultRecord> { resultRecord }, false);
                            nextAction2();
                        });
                    }
                    else
                    {
                        // Skipped pairs produce no result record at all.
                        nextAction2();
                    }
                }, () =>
                {
                    // After the last person for this door, control returns to the outer walk over
                    // doors.
                    nextAction();
                });
            }, () =>
            {
                // null with true tells the caller that all doors are done.
                resultAction(null, true);
            });
        }

        /// <summary>
        /// Runs the single-record overload once per record, one after another, and gathers codes by
        /// card number. When two records report the same card number, the first code is kept. Empty
        /// or whitespace numbers are left out.
        /// </summary>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            Selnetix.Comm.CommFunction.AsynForeachList(authorizeList, (record, nextAction) =>
            {
                this.FastAuthorize(record, (resultCardNo, resultCode) =>
                {
                    // The null-or-whitespace test comes after ContainsKey. For example,
                    // string.Empty is looked up and then rejected.
                    if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))
                    {
                        resultDic.Add(resultCardNo, resultCode);
                    }
                    nextAction();
                });
            }, () =>
            {
                resultAction(resultDic);
            });
        }

        /// <summary>
        /// Same gathering as the overload above, but each swipe record goes through the
        /// SwingCardRecord overload. For example, two swipes of card "7" keep only the first
        /// result.
        /// </summary>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            Selnetix.Comm.CommFunction.AsynForeachList(authorizeList, (record, nextAction) =>
            {
                this.FastAuthorize(record, (resultCardNo, resultCode) =>
                {
                    if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))
                    {
                        resultDic.Add(resultCardNo, resultCode);
                    }
                    nextAction();
                });
            }, () =>
            {
                resultAction(resultDic);
            });
        }

        /// <summary>
        /// Handles one swipe in three ways. An unknown card number is created first and continued
        /// in fastAuthorizeAction. A known card with a bound person is authorized at once. A known
        /// card with no bound person gets a new placeholder person, is bound to it, and is then
        /// authorized. Input without a record or device is answered with ParamsError.
        /// </summary>
        public override void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction)
        {
            if ((record != null) && (record.MJDevice != null))
            {
                // Assigned further down, before CreateCardObject receives it as its callback.
                Action<YKTResultCode, Card> fastAuthorizeAction = null;

                // Final step shared by every path. It builds fixed S7 parameters, looks up any
                // existing CardAuthorize row for this door and card, and then sends the single
                // record through the inherited dictionary overload of Authorize.
                Action<Card, Personnel> authorize = (newCardInfo, newPersonnel) =>
                {
                    Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();

                    S7AuthorizeParamsInfo paramsInfo = new S7AuthorizeParamsInfo();
                    paramsInfo.AuthorizeType = 0x31;//新卡授权 开卡开门，但属地点为非常时段不能开门，密码开门模式 
                    paramsInfo.PermissionLimit = 0x0;
                    paramsInfo.HolidayLimit = 49;
                    // Validity runs thirty years from the moment of the swipe. For example, a
                    // swipe at some instant gives the same calendar instant thirty years later.
                    paramsInfo.ValidityTime = DateTime.Now.AddYears(30);

                    // The door ID, door type ID and card ID are numbers formatted straight into
                    // the query text.
                    String sql = String.Format("select ID from CardAuthorize where DoorID = {0} and DoorTypeID={1} and CardID={2}", record.DoorGuid.ID, (int)record.DoorGuid.TypeID, newCardInfo.ID);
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
                        // When a row already exists, its ID is carried on the record so the result
                        // refers to that row. Otherwise ID stays at its default. Both branches key
                        // the one record by the swiping device's IP.
                        if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                        {
                            cardAuthorize.ID = Selnetix.Comm.Helper.DBHelper.GetData<int>(dataTable.Rows[0][0]);
                            cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });
                            this.Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                            {
                                // Only the first result is passed back, keyed by card number like
                                // the other result paths here.
                                if (rsultRecordList.Count > 0)
                                {
                                    resultAction(newCardInfo.CardNo, rsultRecordList[0].ResultCode);
                                }
                            });
                        }
                        else
                        {
                            cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorize });

                            // The key cast assumes the swiping device is an MJNetDevice; for any
                            // other type the as cast yields null.
                            this.Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                            {
                                if (rsultRecordList.Count > 0)
                                {
                                    resultAction(newCardInfo.CardNo, rsultRecordList[0].ResultCode);
                                }
                            });
                        }
                    }, sql);
                };

                // Deletes an object created along the way. A failed delete is only logged; the
                // caller's resultAction is not told about it.
                Action<IdentityGUID> deleteAction = (identity) =>
                {
                    YKTCmdHelper.Cmd0x0004((resultCode5) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Selnetix.Comm.Log.WriteLog(String.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(resultCode5)), Selnetix.Comm.LogLevel.Error);
                        }
                    }, identity);
                };
                // Continues after CreateCardObject. On success it builds a placeholder person
                // whose name is a fixed language string followed by the swiped card number, then
                // binds the card and authorizes.
                fastAuthorizeAction = (resultCode, newCardInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        Personnel newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        newPersonnel.Name = String.Format("{0}{1}", Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key3235), record.CardNo);
                        newPersonnel.Nationality = 8;
                        newPersonnel.HeadPortraitBuff = Selnetix.Comm.Helper.ImageHelper.BitmapImageToByteArray(Selnetix.Config.ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                        // Looking up by this generated name means a later swipe of the same number
                        // finds the person made earlier. For example, card "1234" maps to the same
                        // name each time.
                        BaseViewNode perNode = PersonnelTreeHelper.Single.GetNode(newPersonnel.Name);
                        if (perNode == null)
                        {
                            // The chain is: create the person, bind the new card to it, then run
                            // authorize. A failure at any step ends the chain with that step's
                            // code.
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel,
                               (resultCode2, newPersonnel2) =>
                               {
                                   if (YKTResultCodeHelper.IsOK(resultCode2))
                                   {
                                       PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel2.ID, (resultCode3) =>
                                       {
                                           if (YKTResultCodeHelper.IsOK(resultCode3))
                                           {
                                               authorize(newCardInfo, newPersonnel2);
                                           }
                                           else
                                           {
                                               // Binding failed, so the card object created for
                                               // this swipe is deleted and the bind code is
                                               // reported.
                                               deleteAction(newCardInfo.Identity);
                                               Selnetix.Comm.Log.WriteLog(String.Format("绑定卡号失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(resultCode3)), Selnetix.Comm.LogLevel.Error);
                                               resultAction(record.CardNo, resultCode3);
                                           }
                                       });
                                   }
                                   else
                                   {
                                       // Person creation failed. The new card is unlinked and
                                       // marked NoUse, saved by Cmd0x0005 and deleted in that
                                       // save's callback. The caller gets the failure code
                                       // straight away, without waiting for the save.
                                       newCardInfo.PersonnelID = 0;
                                       newCardInfo.CardState = (int)CardState.NoUse;
                                       YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode6) =>
                                       {
                                           deleteAction(newCardInfo.Identity);
                                       }, newCardInfo);
                                       resultAction(record.CardNo, resultCode2);
                                   }
                               }, default(IdentityGUID), true);
                        }
                        else
                        {
                            // Reuses the existing placeholder person, whose ID comes from the tree
                            // node's identity.
                            PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, perNode.Identity.ID, (resultCode3) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode3))
                                {
                                    authorize(newCardInfo, perNode.ObjectInfo as Personnel);
                                }
                                else
                                {
                                    deleteAction(newCardInfo.Identity);
                                    Selnetix.Comm.Log.WriteLog(String.Format("绑定卡号失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(resultCode3)), Selnetix.Comm.LogLevel.Error);
                                    resultAction(record.CardNo, resultCode3);
                                }
                            });
                        }
                    }
                    else
                    {
                        // Creating the card failed, so nothing else was made; the code is logged
                        // and reported.
                        Selnetix.Comm.Log.WriteLog(String.Format("快速授权失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(resultCode)), Selnetix.Comm.LogLevel.Error);
                        resultAction(record.CardNo, resultCode);
                    }
                };

                // A null node means no card with this number is known yet.
                BaseViewNode node = CardHelper.Single.GetCardInfo(record.CardNo);
                // 卡片不存在
                if (node == null)
                {
                    CardHelper.Single.CreateCardObject(record, fastAuthorizeAction);
                }
                else
                {
                    // Looks for a person already bound to this card number; a non-null node means
                    // the card can be authorized directly.
                    BaseViewNode parentNode = PersonnelTreeHelper.Single.GetBindingPersonnel((node.ObjectInfo as Card).CardNo);
                    if (parentNode != null)
                    {
                        authorize((node.ObjectInfo as Card), parentNode.ObjectInfo as Personnel);
                    }
                    else // 卡片存在 但没有绑定人员的情况下 新建一个人员 并绑定该卡
                    {
                        // This path always creates a new person and does not search for one by
                        // name first. Nationality is not set here.
                        Card newCardInfo = node.ObjectInfo as Card;
                        Personnel newPersonnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        newPersonnel.Name = String.Format("{0}{1}", Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key3235), record.CardNo);
                        newPersonnel.HeadPortraitBuff = Selnetix.Comm.Helper.ImageHelper.BitmapImageToByteArray(Selnetix.Config.ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);

                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnel,
                           (resultCode2, newPersonnel2) =>
                           {
                               if (YKTResultCodeHelper.IsOK(resultCode2))
                               {
                                   PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel2.ID, (resultCode3) =>
                                   {
                                       if (YKTResultCodeHelper.IsOK(resultCode3))
                                       {
                                           authorize(newCardInfo, newPersonnel2);
                                       }
                                       else
                                       {
                                           // Here the new person's identity is deleted, while the
                                           // card that already existed is kept.
                                           deleteAction(newPersonnel2.Identity);
                                           Selnetix.Comm.Log.WriteLog(String.Format("绑定卡号失败 原因：{0}", Selnetix.Language.LanguageManager.GetString(resultCode3)), Selnetix.Comm.LogLevel.Error);
                                           resultAction(record.CardNo, resultCode3);
                                       }
                                   }
                                       );
                               }
                               else
                               {
                                   // The existing card is unlinked, marked NoUse and saved, but
                                   // not deleted; the save callback does nothing.
                                   newCardInfo.PersonnelID = 0;
                                   newCardInfo.CardState = (int)CardState.NoUse;
                                   YKTCmdHelper.Cmd0x0005((BaseObject newObject, YKTResultCode resultCode6) =>
                                   {
                                   }, newCardInfo);
                                   resultAction(record.CardNo, resultCode2);
                               }
                           }, default(IdentityGUID), true
                       );
                    }
                }
            }
            else
            {
                // The empty card number is dropped by the list overloads of FastAuthorize.
                resultAction(string.Empty, YKTResultCode.ParamsError);
            }
        }

        public override void FastAuthorize(AuthorizeRecord record, Action<string, YKTResultCode> resultAction)
        {
        }

        /// <summary>
        /// Groups removals per device so that each IP gets one command with a map from personnel ID
        /// to face ID. For example, records (P1, A), (P2, A) and (P1, B) give A:{P1, P2} and
        /// B:{P1}. Records that are not F398AuthorizeRecord are ignored entirely.
        /// </summary>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, bool> resultAction)
        {
            Dictionary<string, Dictionary<int, string>> authorizeDic = new Dictionary<string, Dictionary<int, string>>();
            List<AuthorizeRecord> tmpList = new List<AuthorizeRecord>();

            authorizeList.ForEach(c =>
            {
                if (c is F398AuthorizeRecord)
                {
                    F398AuthorizeRecord record = c as F398AuthorizeRecord;

                    BaseViewNode deviceNode = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                    if ((deviceNode != null) && (deviceNode.ObjectInfo != null) && (deviceNode.ObjectInfo is MJNetDevice))
                    {
                        // Only network devices reach here, so the IP can be read directly.
                        string strIP = (deviceNode.ObjectInfo as MJNetDevice).IP;

                        // The first record for an IP creates that device's map.
                        if (!authorizeDic.ContainsKey(strIP))
                        {
                            Dictionary<int, string> personnelFaceIDDic = new Dictionary<int, string>();
                            personnelFaceIDDic.Add(c.PersonnelID, (record.AuthorizeParams as F398AuthorizeParamsInfo).FaceID);
                            authorizeDic.Add(strIP, personnelFaceIDDic);
                        }
                        else
                        {
                            Dictionary<int, string> value;
                            // A person already listed for this IP keeps the first face ID; later
                            // records for that person and IP add nothing.
                            if (authorizeDic.TryGetValue(strIP, out value) && !value.ContainsKey(c.PersonnelID))
                            {
                                value.Add(c.PersonnelID, (record.AuthorizeParams as F398AuthorizeParamsInfo).FaceID);
                            }
                        }
                    }
                    // Every record is kept in tmpList; an answer is matched only to a record of
                    // the answering device.
                    tmpList.Add(c);
                }
            }
               );

            // One Cmd0x000B per device IP, sending the device type and the face-ID map. Its
            // callback can fire several times per device, and the walk only moves to the next IP
            // when the reply says it is finished.
            Selnetix.Comm.CommFunction.AsynForeachList(authorizeDic.ToList(), (item, nextAction) =>
                {
                    YKTCmdHelper.Cmd0x000B((resultBag) =>
                    {
                        // A reply needs at least two items: index 0 is the finished flag and index
                        // 1 is the face ID.
                        if (resultBag.MessageData.Count > 1)
                        {
                            bool isFinished = (bool)resultBag.MessageData[0];
                            string faceID = (string)resultBag.MessageData[1];
                            List<Tuple<YKTResultCode, AuthorizeRecord>> listResultRecord = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
                            // Only an OK reply with a face ID yields a tuple; other replies still
                            // reach the caller as an empty list.
                            if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode) && !string.IsNullOrWhiteSpace(faceID))
                            {
                                // The matching record is found by face ID among the records for
                                // this device only.
                                F398AuthorizeRecord authorizeRecord = (tmpList.Cast<F398AuthorizeRecord>().ToList()).Find(c =>
                                {
                                    BaseViewNode recordNode = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                                    return ((c.AuthorizeParams as F398AuthorizeParamsInfo).FaceID == faceID) && (recordNode != null) && (recordNode.ObjectInfo is MJNetDevice) && ((recordNode.ObjectInfo as MJNetDevice).IP == item.Key);
                                });
                                listResultRecord.Add(new Tuple<YKTResultCode, AuthorizeRecord>(resultBag.Head.ResultCode, authorizeRecord));
                            }

                            // Each reply is reported with isFinished false; the overall end is
                            // signalled separately.
                            resultAction(listResultRecord, false);

                            if (isFinished)
                            {
                                nextAction();
                            }
                        }
                        else
                        {
                            // A short reply is logged with the device IP and treated as the end
                            // for that device.
                            Selnetix.Comm.Log.WriteLog(String.Format("移除F395~398授权时返回的参数为0 ,设备IP：{0}", item.Key), Selnetix.Comm.LogLevel.Error);
                            nextAction(); // 继续执行后面的流程
                        }
                    }, DeviceType, item.Key, item.Value);
                }, () =>
                  {
                      // null with true marks that every device has been processed.
                      resultAction(null, true);
                  }
                );
        }

        public override void RemoveAuthorize(BaseViewNode node)
        {

        }

        /// <summary>
        /// Builds the per-person payload sent by Authorize: the face ID as id, name, credentials
        /// number, and pass count, time range, visitor flag and weekly values copied from
        /// paramsInfo. It returns null when either argument is null, so nothing is built.
        /// </summary>
        public PersonnelInfo ConvertToPersonnelInfo(Personnel personnel, F398AuthorizeParamsInfo paramsInfo)
        {
            PersonnelInfo allowPerInfo = null;
            if ((personnel != null) && (paramsInfo != null))
            {
                List<Card> cardInfo = CardHelper.Single.GetBindingCardInfo(personnel.ID); // 获取该人员绑定的卡

                allowPerInfo = new PersonnelInfo();
                allowPerInfo.id = personnel.FaceID;
                allowPerInfo.name = personnel.Name;
                allowPerInfo.ID_NO = personnel.CredentialsNum;
                allowPerInfo.passCount = paramsInfo.PassCount;
                allowPerInfo.startTs = paramsInfo.StartTs;
                allowPerInfo.endTs = paramsInfo.EndTs;
                allowPerInfo.visitor = paramsInfo.UseVisitor;
                allowPerInfo.weekly = paramsInfo.Weekly;

                // IC_NO follows the same rule as in CreateCardAuthorize: the first IC-type card if
                // there is one, otherwise the first bound card. With no bound card it stays unset.
                if ((cardInfo != null) && (cardInfo.Count > 0))
                {
                    // 如果有IC卡类型的 那么发那么卡类型 否则发第一个卡的卡号
                    Card card = cardInfo.Find(c => c.CardType == (int)CardType.IC);
                    if (card != null)
                    {
                        allowPerInfo.IC_NO = card.CardNo;
                    }
                    else
                    {
                        allowPerInfo.IC_NO = cardInfo[0].CardNo;
                    }
                }
            }
            return allowPerInfo;
        }
    }
}
