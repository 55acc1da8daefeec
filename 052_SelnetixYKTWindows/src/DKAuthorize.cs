/*
 * Handles authorization for DK402 locks and their doors: it reads a door's stored entries, builds
 * CardAuthorize entries from card, person, door and parameter data, and sends them to devices in
 * batches, in quick single-card flows, or as removals. The batch methods walk their lists with
 * AsynForeachList and advance from inside each item's result callback. They gather results in a
 * local list or dictionary and call resultAction once, from the completion delegate. Devices are
 * found through DeviceTreeHelper, cards through CardHelper and people through PersonnelTreeHelper.
 * CurrentNode is shared state: Query sets it, and CreateAuthorizeRecord reads it to fill each
 * record's door and device identities.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.Mellatro.Struct;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.U20C.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 电控锁授权实现
    /// </summary>
    public class DKAuthorize : BaseAuthorize
    {
        public DKAuthorize()
        { }

        /// <summary>
        /// Remembers the door node whose Identity and Parent CreateAuthorizeRecord copies into each
        /// record; Query replaces it with the node it is given.
        /// </summary>
        public DKAuthorize(BaseViewNode currentNode)
        {
            this.CurrentNode = currentNode;
        }

        /// <summary>
        ///  设备类型
        /// </summary>
        public override ObjectType DeviceType
        {
            // Reports DK402 as the device kind this handler serves; DoorType below pairs it with
            // the matching door kind.
            get
            {
                return ObjectType.DK402;
            }
        }


        /// <summary>
        /// 门类型
        /// </summary>
        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.DK402Door;
            }
        }

        /// <summary>
        /// 查询授权信息
        /// </summary>
        /// <param name="node"></param>
        /// <param name="resultAction"></param>
        public override void Query(Selnetix.CustomControl.BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            // Stored before the command is sent, so the CreateAuthorizeRecord calls inside the
            // callback can take DoorGuid and DeviceGuid from this node.
            this.CurrentNode = node;
            DK402CommInfo commInfo = new DK402CommInfo();
            // The door's Tag is sent as the SDID of the query; node.ObjectInfo must be a Door,
            // because the as-cast otherwise yields null and reading Tag throws.
            commInfo.SDID = (node.ObjectInfo as Selnetix.DataStructure.Door).Tag;
            // The query asks only for the user card type. The same type is stamped onto every
            // returned record, because the reply entries do not carry it here.
            commInfo.CardType = (int)Selnetix.Mellatro.Struct.CardUserType.User;
            // Created outside the callback so that resultAction receives an empty list, not null,
            // when the reply fails or holds no entries.
            List<AuthorizeRecord> authorizeList = new List<AuthorizeRecord>();
            // The command is addressed to the door's parent node, with the parent's TypeID as the
            // object type and its ObjectInfo as the target.
            YKTCmdHelper.Cmd0x000C((resultBag) =>
            {
                // Entries are read only when the code is OK and MessageData holds at least two
                // items: index 0 is the entry list and index 1 is a flag. Example: an OK reply
                // with a three-entry list yields three records; an error code yields the empty
                // list with that code.
                if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode) && resultBag.MessageData.Count > 1)
                {
                    List<DK402CommInfo> commInfoList = resultBag.MessageData[0] as List<DK402CommInfo>;
                    bool havaMore = (bool)resultBag.MessageData[1];
                    if (commInfoList != null && commInfoList.Count > 0)
                    {
                        commInfoList.ForEach(c =>
                        {
                            c.CardType = commInfo.CardType;
                            AuthorizeRecord authorizeRecord = CreateAuthorizeRecord(c);
                            authorizeList.Add(authorizeRecord);
                        });
                    }
                }
                // Called on every reply, success or not, so the caller always gets the device's
                // result code together with whatever records were built.
                resultAction(resultBag.Head.ResultCode, authorizeList);
            }, (ObjectType)node.Parent.TypeID, node.Parent.ObjectInfo, commInfo);
        }

        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction)
        {
        }

        /// <summary>
        /// Builds one authorization for a card on a door. PersonnelName stays unset when the card's
        /// personnel ID has no node in the personnel tree. The other fields come from the door
        /// record, the card record and paramsInfo. paramsInfo must be a DKAuthorizeParamsInfo,
        /// because its Password is read through an as-cast.
        /// </summary>
        public override CardAuthorize CreateCardAuthorize(DoorInfoRecord doorRecord, CardInfoRecord cardRecord, IStructSerializable paramsInfo)
        {
            CardAuthorize info = new CardAuthorize();
            BaseViewNode node = PersonnelTreeHelper.Single.GetNode(cardRecord.CardInfo.PersonnelID);
            if (node != null)
            {
                info.PersonnelName = node.ObjectInfo.Name;
            }
            info.AuthorizeParams = paramsInfo;
            info.DeviceGuid = doorRecord.DeviceGuid;
            info.DoorGuid = doorRecord.DoorGuid;
            info.PersonnelID = cardRecord.CardInfo.PersonnelID;
            info.CardID = cardRecord.CardInfo.ID;
            info.CardNo = cardRecord.CardNo;
            info.Password = (paramsInfo as DKAuthorizeParamsInfo).Password;
            info.SDID = doorRecord.SDID;
            return info;
        }

        /// <summary>
        /// Expands one person into one authorization per card bound to them, all sharing the same
        /// door, parameters and password. Example: a person with two bound cards gives two entries
        /// that differ only in CardID and CardNo; a person with no bound cards gives an empty list.
        /// </summary>
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, IStructSerializable paramsInfo)
        {
            List<CardAuthorize> authorizeList = new List<CardAuthorize>();
            List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);
            foreach (Card cardInfo in cardList)
            {
                CardAuthorize info = new CardAuthorize();
                info.AuthorizeParams = paramsInfo;
                info.PersonnelName = personnel.Name;
                info.DeviceGuid = doorRecord.DeviceGuid;
                info.DoorGuid = doorRecord.DoorGuid;
                info.PersonnelID = personnel.ID;
                info.CardID = cardInfo.ID;
                info.CardNo = cardInfo.CardNo;
                info.Password = (paramsInfo as DKAuthorizeParamsInfo).Password;
                info.SDID = doorRecord.SDID;
                authorizeList.Add(info);
            }
            return authorizeList;
        }

        /// <summary>
        /// Authorizes every card on every door, one device command at a time: m cards and n doors
        /// give up to m × n commands, so 2 cards and 3 doors give 6. Pairs whose device is not in
        /// the device tree are skipped and add no result record, so tmpList can be shorter than m ×
        /// n.
        /// </summary>
        public override void Authorize(List<CardInfoRecord> cardInfoList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            List<AuthorizeResultRecord> tmpList = new List<AuthorizeResultRecord>();
            // The outer walk's nextAction is called only from the inner walk's completion
            // delegate, so the next card begins after every door of the current card has been
            // handled.
            cardInfoList.AsynForeachList((cardInfo, nextAction) =>
            {
                doorInfoList.AsynForeachList((doorInfo, nextAction2) =>
                {
                    // Built per pair so that each command callback captures its own CardAuthorize
                    // for its result record.
                    CardAuthorize m_AuthorizeInfo = this.CreateCardAuthorize(doorInfo, cardInfo, paramsInfo);
                    // The device node is looked up by the door record's DeviceGuid; its
                    // ObjectInfo, cast to Device, is the command target, and the identity's TypeID
                    // gives the object type.
                    BaseViewNode tmpItem = DeviceTreeHelper.Single.GetNode(doorInfo.DeviceGuid);
                    if (tmpItem != null)
                    {
                        YKTCmdHelper.Cmd0x000A(new Action<YKTMessageBag>((resultBag) =>
                        {
                            bool result = YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode);
                            AuthorizeResultRecord record = this.CreateResultRecord(resultBag.Head.ResultCode, m_AuthorizeInfo);
                            tmpList.Add(record);
                            // Advancing from inside the reply callback makes the door walk wait
                            // for each device's answer; both branches call nextAction2, so the
                            // walk always moves on.
                            nextAction2();
                        }), doorInfo.DeviceGuid.TypeID, tmpItem.ObjectInfo as Device, m_AuthorizeInfo);
                    }
                    else
                    {
                       // A door whose device is missing from the tree is passed over without a
                       // result record.
                       nextAction2();
                    }
                }, () =>
                {
                    nextAction();
                });
            }, () =>
            {
                // The true flag is passed whatever result codes were collected.
                resultAction(tmpList, true);
            });
        }

        /// <summary>
        /// Authorizes each person on each door for every card bound to that person, so the work is
        /// people × doors × bound cards. Example: 2 people with 1 and 3 cards on 2 doors give (1 +
        /// 3) × 2 = 8 commands. The outer lambda's cardInfo parameter receives each Personnel.
        /// </summary>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            List<AuthorizeResultRecord> tmpList = new List<AuthorizeResultRecord>();
            personnelList.AsynForeachList((cardInfo, nextAction) =>
            {
                doorInfoList.AsynForeachList((doorInfo, nextAction2) =>
                {
                    List<CardAuthorize> m_AuthorizeInfoList = this.CreateCardAuthorize(doorInfo, cardInfo, paramsInfo);
                    // A third nested walk over the bound cards. Its completion advances the door
                    // walk, and the door walk's completion advances the person walk, so
                    // resultAction runs once, after all three levels are done.
                    m_AuthorizeInfoList.AsynForeachList((tmpAuthorize,nextAction3)=>
                    {
                        // The device lookup is repeated for each card; when it fails, every card
                        // for this door is skipped without a result record.
                        BaseViewNode tmpItem = DeviceTreeHelper.Single.GetNode(doorInfo.DeviceGuid);
                        if (tmpItem != null)
                        {
                            YKTCmdHelper.Cmd0x000A(new Action<YKTMessageBag>((resultBag) =>
                            {
                                // Each reply's code is stored as it comes, success or failure,
                                // paired with the authorization that was sent.
                                AuthorizeResultRecord record = this.CreateResultRecord(resultBag.Head.ResultCode, tmpAuthorize);
                                tmpList.Add(record);
                                nextAction3();
                            }), doorInfo.DeviceGuid.TypeID, tmpItem.ObjectInfo as Device, tmpAuthorize);
                        }
                        else
                        {
                            nextAction3();
                        }
                    },()=>
                    {
                        nextAction2();
                    }) ;
                }, () =>
                {
                    nextAction();
                });
            }, () =>
            {
                resultAction(tmpList, true);
            });
        }

        /// <summary>
        /// Sends every prepared authorization regardless of which dictionary key it was grouped
        /// under; the keys are never read. Example: keys holding 2 and 3 entries give one flat list
        /// of 5, and each entry is sent in turn.
        /// </summary>
        public override void Authorize(Dictionary<string, List<CardAuthorize>> authorizeDic, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            List<AuthorizeResultRecord> tmpList = null;
            tmpList = new List<AuthorizeResultRecord>();
            // SelectMany flattens the groups in the order the dictionary enumerates them.
            List<CardAuthorize> authorizeList = authorizeDic.Values.SelectMany(c => c).ToList();
            authorizeList.AsynForeachList((item, nextAction) =>
            {
                // Each entry names its own device, so the lookup is made per entry; an entry whose
                // device is not in the tree adds no result record.
                BaseViewNode tmpItem = DeviceTreeHelper.Single.GetNode(item.DeviceGuid);
                if (tmpItem != null)
                {
                    YKTCmdHelper.Cmd0x000A(new Action<YKTMessageBag>((resultBag) =>
                    {
                        bool result = YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode);
                        AuthorizeResultRecord record = this.CreateResultRecord(resultBag.Head.ResultCode, item);
                        tmpList.Add(record);
                        nextAction();
                    }), item.DeviceGuid.TypeID, tmpItem.ObjectInfo as MJNetDevice, item);
                }
                else
                {
                    nextAction();
                }
            }, () =>
            {
                resultAction(tmpList, true);
            });
        }

        /// <summary>
        /// Quick-authorizes each record through the single-record FastAuthorize and gathers the
        /// result codes keyed by card number.
        /// </summary>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            authorizeList.AsynForeachList((record, nextAction) =>
            {
                this.FastAuthorize(record, (resultCardNo, resultCode) =>
                {
                    // Only the first result for a card number is kept. Blank numbers are not
                    // added, such as the empty string the single-record method reports for a null
                    // record. Example: two records for the same card give one entry, holding the
                    // first record's code.
                    if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))
                    {
                        resultDic.Add(resultCardNo, resultCode);
                    }
                    // nextAction is called from the single-record callback, so the next record
                    // starts only after this one has reported.
                    nextAction();
                });
            }, () =>
            {
                resultAction(resultDic);
            });
        }

        /// <summary>
        /// Uses the same collection scheme as the AuthorizeRecord list overload, applied to swipe
        /// records.
        /// </summary>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            authorizeList.AsynForeachList((record, nextAction) =>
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
        /// Quick-authorizes the card of one swipe record, first creating and binding whatever is
        /// missing. An unknown card number is created as a card, given a new unassigned person and
        /// bound to it. A known card with no person gets a new person and is bound. A known, bound
        /// card is authorized at once. resultAction receives the swiped card number and the code of
        /// whichever step ended the flow.
        /// </summary>
        public override void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction)
        {
            if (record != null)
            {
                string cardNo = record.CardNo;
                //检测卡号是否存在
                BaseViewNode cardNode = CardHelper.Single.GetCardInfo(record.CardNo);
                // Cleanup for objects created during the flow: it passes the identity to Cmd0x0004
                // and only logs when that result is an error, without reporting it to
                // resultAction.
                Action<IdentityGUID> deleteAction = (identity) =>
                {
                    YKTCmdHelper.Cmd0x0004((resultCode5) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    },identity);
                };

                // Final step shared by every successful path: builds a CardAuthorize for the card
                // and person against the swipe record's device, door and SDID, and sends it
                // through Cmd0x000A.
                Action<Card,Personnel> authorize = new Action<Card,Personnel>((newCardInfo,newPersonnel) =>
                {
                    //授权
                    DKAuthorizeParamsInfo paramsInfo = new DKAuthorizeParamsInfo();
                    CardAuthorize info = new CardAuthorize();
                    info.AuthorizeParams = paramsInfo;
                    info.ID = 0;
                    info.PersonnelName = newPersonnel.Name;
                    info.DeviceGuid = record.MJDevice.Identity;
                    info.DoorGuid = record.DoorGuid;
                    info.PersonnelID = newPersonnel.ID;
                    info.CardID = newCardInfo.ID;
                    info.CardNo = newCardInfo.CardNo;
                    // Quick authorization uses fixed settings instead of caller parameters: this
                    // password, the user card type, holiday limit Yes and permission limit 0.
                    info.Password = 1234;
                    info.SDID = record.SDID;
                    paramsInfo.AuthorizeType = (int)Selnetix.Mellatro.Struct.CardUserType.User;
                    paramsInfo.HolidayLimit = (int)Selnetix.Mellatro.Struct.UseType.Yes;
                    paramsInfo.PermissionLimit = 0;
                    // The device comes straight from record.MJDevice with no tree lookup. The code
                    // is reported whether it is OK or an error, and errors are also logged.
                    YKTCmdHelper.Cmd0x000A((resultBag) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultBag.Head.ResultCode))
                        {
                            Log.WriteLog(string.Format("快速授权失败 原因：{0}",LanguageManager.GetString(resultBag.Head.ResultCode)), LogLevel.Error);
                        }
                        // cardNo is the swiped number captured before any step ran, so the result
                        // is keyed the same way on every path.
                        resultAction(cardNo, resultBag.Head.ResultCode);
                    }, record.MJDevice.Identity.TypeID, record.MJDevice, info);
                });
                // A null cardNode means the swiped number has no card yet, so the card must be
                // created before a person can be bound to it.
                if (cardNode == null)
                {
                    //新增卡号
                    CardHelper.Single.CreateCardObject(record, (resultCode, newCardInfo) =>
                    {
                        // Each step runs inside the previous step's callback, so person creation
                        // waits for the card, and binding waits for both.
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            //新增人员
                            Personnel newPersonnelInfo = BaseObject.Create(ObjectType.Personnel) as Personnel;
                            // The name is the localized prefix text followed directly by the card
                            // number, with no separator.
                            newPersonnelInfo.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                            // The default head image resource is requested at 200 × 200 and
                            // converted to the byte buffer that the person record stores.
                            newPersonnelInfo.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnelInfo, (resultCode2, newPersonnel) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    //绑定卡号
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, (resultCode3) =>
                                    {
                                        // Only a successful bind reaches authorization. On
                                        // failure, the new card is handed to the cleanup, the
                                        // failure is logged and the bind code is reported.
                                        if (YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            authorize(newCardInfo,newPersonnel);
                                        }
                                        else
                                        {
                                            deleteAction(newCardInfo.Identity);
                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                            resultAction(cardNo, resultCode3);
                                        }
                                    });
                                }
                                else
                                {
                                    // When the person cannot be created, the new card is unbound
                                    // (PersonnelID 0), set to Loss and sent through Cmd0x0005;
                                    // only after that reply is it handed to the cleanup.
                                    newCardInfo.PersonnelID = 0;
                                    newCardInfo.CardState = (int)CardState.Loss;
                                    YKTCmdHelper.Cmd0x0005((newObject,resultCode6) =>
                                    {
                                        deleteAction(newCardInfo.Identity);
                                    }, newCardInfo);
                                    // The person-creation code is reported right away, without
                                    // waiting for the Cmd0x0005 reply or the cleanup.
                                    resultAction(cardNo, resultCode2);
                                }
                            });
                        }
                        else
                        {
                            // Card creation failed, so nothing was created here and only the log
                            // and the report remain.
                            Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            resultAction(cardNo, resultCode);
                        }
                    });
                }
                else
                {
                    //检测是否绑定人员
                    BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetBindingPersonnel((cardNode.ObjectInfo as Card).CardNo);
                    // A card already bound to a person goes straight to authorization, with no
                    // objects created.
                    if (personnelNode != null)
                    {
                        authorize(cardNode.ObjectInfo as Card, personnelNode.ObjectInfo as Personnel);
                    }
                    else
                    {
                        //新增人员
                        Card newCardInfo = cardNode.ObjectInfo as Card;
                        // A known card with no person: only the person is created here, and the
                        // existing card is reused for binding.
                        Personnel newPersonnelInfo = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        newPersonnelInfo.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        newPersonnelInfo.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnelInfo, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                //绑定卡号
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, (resultCode3) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        // On bind failure the cleanup targets the person just
                                        // created; the card existed before this flow and is left
                                        // in place.
                                        deleteAction(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(cardNo, resultCode3);
                                    }

                                });
                            }
                            else
                            {
                                // Person creation failed: the existing card is still reset to
                                // PersonnelID 0 and Loss and sent through Cmd0x0005, whose
                                // callback does nothing here.
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = (int)CardState.Loss;
                                YKTCmdHelper.Cmd0x0005((newObject,resultCode6) =>
                                {
                                }, newCardInfo);
                                resultAction(cardNo, resultCode2);
                            }
                        });
                    }
                }
            }
            else
            {
                // A null record reports an empty card number with ParamsError, which the list
                // overloads then leave out of their dictionary.
                resultAction(string.Empty, YKTResultCode.ParamsError);
            }
        }

        /// <summary>
        /// Follows the same flow as the swipe-record overload, for an AuthorizeRecord; the
        /// difference lies in how the final command finds its device.
        /// </summary>
        public override void FastAuthorize(AuthorizeRecord record, Action<string,YKTResultCode> resultAction)
        {
            if (record != null)
            {
                string cardNo = record.CardNo;
                //检测卡号是否存在
                BaseViewNode cardNode = CardHelper.Single.GetCardInfo(record.CardNo);
                Action<IdentityGUID> deleteAction = (identity) =>
                {
                    YKTCmdHelper.Cmd0x0004((resultCode5) =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, identity);
                };

                Action<Card, Personnel> authorize = new Action<Card, Personnel>((newCardInfo, newPersonnel) =>
                {
                    //授权
                    DKAuthorizeParamsInfo paramsInfo = new DKAuthorizeParamsInfo();
                    CardAuthorize info = new CardAuthorize();
                    info.AuthorizeParams = paramsInfo;
                    info.ID = 0;
                    info.PersonnelName = newPersonnel.Name;
                    info.DeviceGuid = record.DeviceGuid;
                    info.DoorGuid = record.DoorGuid;
                    info.PersonnelID = newPersonnel.ID;
                    info.CardID = newCardInfo.ID;
                    info.CardNo = newCardInfo.CardNo;
                    info.Password = 1234;
                    info.SDID = record.SDID;
                    paramsInfo.AuthorizeType = (int)Selnetix.Mellatro.Struct.CardUserType.User;
                    paramsInfo.HolidayLimit = (int)Selnetix.Mellatro.Struct.UseType.Yes;
                    paramsInfo.PermissionLimit = 0;
                    // The device is resolved from the device tree by record.DeviceGuid, and its
                    // ObjectInfo is the command target, instead of a device object carried in the
                    // record.
                    BaseViewNode deviceItem = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                    if (deviceItem != null)
                    {
                        YKTCmdHelper.Cmd0x000A((resultBag) =>
                        {
                            if (YKTResultCodeHelper.IsError(resultBag.Head.ResultCode))
                            {
                                Log.WriteLog(string.Format("快速授权失败 原因：{0}",LanguageManager.GetString(resultBag.Head.ResultCode)), LogLevel.Error);
                            }
                            resultAction(cardNo, resultBag.Head.ResultCode);
                        }, record.DeviceGuid.TypeID, deviceItem.ObjectInfo, info);
                    }
                });
                // Card creation, person creation, binding, cleanup and failure reporting follow
                // the same sequence as in the swipe-record overload.
                if (cardNode == null)
                {
                    //新增卡号
                    CardHelper.Single.CreateCardObject(record, (resultCode, newCardInfo) =>
                    {
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            //新增人员
                            Personnel newPersonnelInfo = BaseObject.Create(ObjectType.Personnel) as Personnel;
                            newPersonnelInfo.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                            newPersonnelInfo.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnelInfo, (resultCode2, newPersonnel) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    //绑定卡号
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, (resultCode3) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode3))
                                        {
                                            authorize(newCardInfo, newPersonnel);
                                        }
                                        else
                                        {
                                            deleteAction(newCardInfo.Identity);
                                            Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                            resultAction(cardNo, resultCode3);
                                        }
                                    });
                                }
                                else
                                {
                                    newCardInfo.PersonnelID = 0;
                                    newCardInfo.CardState = (int)CardState.Loss;
                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                    {
                                        deleteAction(newCardInfo.Identity);
                                    }, newCardInfo);
                                    resultAction(cardNo, resultCode2);
                                }
                            });
                        }
                        else
                        {
                            Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                            resultAction(cardNo, resultCode);
                        }
                    });
                }
                else
                {
                    //检测是否绑定人员
                    BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetBindingPersonnel((cardNode.ObjectInfo as Card).CardNo);
                    if (personnelNode != null)
                    {
                        authorize(cardNode.ObjectInfo as Card, personnelNode.ObjectInfo as Personnel);
                    }
                    else
                    {
                        //新增人员
                        Card newCardInfo = cardNode.ObjectInfo as Card;
                        Personnel newPersonnelInfo = BaseObject.Create(ObjectType.Personnel) as Personnel;
                        newPersonnelInfo.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        newPersonnelInfo.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as System.Windows.Media.Imaging.BitmapImage);
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(newPersonnelInfo, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                //绑定卡号
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, (resultCode3) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        deleteAction(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(cardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = (int)CardState.Loss;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                {
                                }, newCardInfo);
                                resultAction(cardNo, resultCode2);
                            }
                        });
                    }
                }
            }
            else
            {
                // A null record gives an empty card number and ParamsError, as in the swipe-record
                // overload.
                resultAction(string.Empty, YKTResultCode.ParamsError);
            }
        }


        /// <summary>
        /// Removes authorizations one at a time through Cmd0x000B. Only DKAuthorizeRecord items
        /// whose device node is found are sent, and only replies with an OK code are added to
        /// resultList. Failed items, skipped items and other record types are therefore absent from
        /// what resultAction receives. Example: three records where one fails on the device yield
        /// two tuples.
        /// </summary>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode, AuthorizeRecord>>, bool> resultAction)
        {
            List<Tuple<YKTResultCode, AuthorizeRecord>> resultList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
            authorizeList.AsynForeachList((item, nextAction) =>
            {
                if (item is DKAuthorizeRecord)
                {
                    BaseViewNode tmpItem = DeviceTreeHelper.Single.GetNode(item.DeviceGuid);
                    // The record converts itself back into the CardAuthorize form that the removal
                    // command takes.
                    CardAuthorize userInfo = (item as DKAuthorizeRecord).CreateCardAuthorize();
                    if (tmpItem != null)
                    {
                        // Addressed with the device node's TypeID, whereas the Authorize overloads
                        // use the TypeID inside the device identity.
                        YKTCmdHelper.Cmd0x000B((resultBag) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode))
                            {
                                resultList.Add(new Tuple<YKTResultCode, AuthorizeRecord>(resultBag.Head.ResultCode, item));
                            }
                            nextAction();
                        }, (ObjectType)tmpItem.TypeID, tmpItem.ObjectInfo, userInfo);
                    }
                    else
                    {
                        nextAction();
                    }
                }
                else
                {
                    nextAction();
                }
            }, () =>
            {
                resultAction(resultList, true);
            });
        }

        public override void RemoveAuthorize(BaseViewNode node)
        {

        }

        /// <summary>
        /// Maps one device entry to a DKAuthorizeRecord. CardNo1 supplies the card number and
        /// CardType the authorization type; Query overwrites CardType with the user type before
        /// calling. AuthorityLimit supplies the permission limit and HolidayTypeLimit the holiday
        /// flag.
        /// </summary>
        public AuthorizeRecord CreateAuthorizeRecord(DK402CommInfo commInfo)
        {
            DKAuthorizeRecord m_AuthorizeRecord = new DKAuthorizeRecord();
            m_AuthorizeRecord.SDID = commInfo.SDID;
            m_AuthorizeRecord.AuthorizeType = (Selnetix.Mellatro.Struct.CardUserType)commInfo.CardType;
            m_AuthorizeRecord.CardNo = commInfo.CardNo1;
            m_AuthorizeRecord.Password = commInfo.Password;
            m_AuthorizeRecord.PermissionLimit = commInfo.AuthorityLimit;
            m_AuthorizeRecord.UseHolidayLimit = (UseType)commInfo.HolidayTypeLimit;
            // Door and device identities are copied only when CurrentNode, its ObjectInfo and its
            // Parent are all set; otherwise both stay at their defaults. DeviceGuid comes from the
            // door object's Parent identity, not from the parent tree node.
            if (CurrentNode != null && CurrentNode.ObjectInfo != null && CurrentNode.Parent != null)
            {
                m_AuthorizeRecord.DoorGuid = CurrentNode.ObjectInfo.Identity;
                m_AuthorizeRecord.DeviceGuid = CurrentNode.ObjectInfo.Parent;
            }
            //获取人员信息
            BaseViewNode cardNode = CardHelper.Single.GetCardInfo(commInfo.CardNo1);
            // A card number with no card node leaves the person name and head image empty.
            if (cardNode != null)
            {
                Card cardInfo = cardNode.ObjectInfo as Card;
                Dictionary<int, BaseViewNode> personnelDic = null;
                // The person is filled in only when the card is bound (PersonnelID above 0) and
                // the personnel tree holds a node under that ID in its Personnel group. A
                // PersonnelID of 0, or an ID missing from the tree, leaves the fields empty.
                if (cardInfo.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelDic) && personnelDic.ContainsKey(cardInfo.PersonnelID))
                {
                    Personnel personnelInfo = personnelDic[cardInfo.PersonnelID].ObjectInfo as Personnel;
                    // The stored head-portrait bytes are converted back into an image object.
                    m_AuthorizeRecord.HeadPortrait = ImageHelper.GetBitmapImage(personnelInfo.HeadPortraitBuff);
                    m_AuthorizeRecord.PersonnelName = personnelInfo.Name;
                }
            }
            return m_AuthorizeRecord;
        }
    }
}
