/*
 * Turns cards, personnel and doors into per-card authorization entries for BH communication
 * controllers, sends them to each controller and reports what each controller accepted. The entry
 * points build CardAuthorize records and group them in a dictionary keyed by controller IP. They
 * hand that dictionary to the dictionary overload of Authorize, which walks the controllers one at
 * a time, sends each batch with Cmd0x000A, and reports results in batches before a final call
 * flagged true. Query reads the cards stored on a controller and keeps those whose door flags
 * match the selected door; it stores the node in CurrentNode, which CreateAuthorizeRecord later
 * reads for the door number and identities. The FastAuthorize overloads handle a single card: they
 * create the card and an auto-created personnel when needed, bind them, then authorize through the
 * same dictionary path.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Media.Imaging;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// Implements the BaseAuthorize operations for BHCommDevice controllers and their BHCommDoor
    /// doors.
    /// </summary>
    public class BLAuthorize : BaseAuthorize
    {
        /// <summary>
        /// Passed as the type argument of the Cmd0x000C, Cmd0x000A and Cmd0x000B requests made in
        /// this class.
        /// </summary>
        public override ObjectType DeviceType
        {
            get { return ObjectType.BHCommDevice; }
        }

        /// <summary>
        /// Door object type paired with DeviceType for this controller family.
        /// </summary>
        public override ObjectType DoorType
        {
            get { return ObjectType.BHCommDoor; }
        }

        /// <summary>
        /// Leaves CurrentNode unset; Query assigns it before it is read, but CreateAuthorizeRecord
        /// called directly on such an instance returns an empty record.
        /// </summary>
        public BLAuthorize()
        { 
 
        }

        /// <summary>
        /// Presets CurrentNode, the door node whose Tag, identity and parent CreateAuthorizeRecord
        /// reads.
        /// </summary>
        public BLAuthorize(BaseViewNode currentNode)
        {
            CurrentNode = currentNode;
        }

        /// <summary>
        /// Holder pairing an object type and ID with an SDID, the same kind of value that
        /// ConvertAuthorizeCardInfo maps to a door flag.
        /// </summary>
        public class QueryDoorTag
        {
            public QueryDoorTag(ObjectType type, int id, int sdid)
            {
                Type = type;
                ID = id;
                SDID = sdid;
            }

            //Type
            public ObjectType Type { get; set; }

            //ID
            public int ID { get; set; }

            //SDID
            public int SDID { get; set; }
        }

        /// <summary>
        /// Reads every card authorization stored on the door's controller and returns the ones that
        /// include this door, converted to AuthorizeRecord objects. The controller is the parent of
        /// node, and the door number comes from the door's Tag, so the filter and the conversion
        /// both rely on node holding a BHCommDoor.
        /// </summary>
        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>> resultAction)
        {
            // A null node is reported at once with ParamsError and a null list, without contacting
            // the controller.
            if (node != null)
            {
                // Stored in shared state because CreateAuthorizeRecord reads CurrentNode inside
                // the callback; a later Query on the same instance replaces it.
                CurrentNode = node;
                // Stays empty when the reply is not OK, carries no cards, or no card matches the
                // door, so resultAction gets a list on this path rather than null.
                List<AuthorizeRecord> authorizeList = new List<AuthorizeRecord>();

                // Asynchronous: resultAction runs inside the callback, not before Query returns.
                // The request names the parent device object and AreaType.All.
                YKTCmdHelper.Cmd0x000C((resultBag) =>
                {
                        if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode))
                        {
                            // The first message item holds the controller's card list; any other
                            // type becomes null through the as-cast and is treated like an empty
                            // reply.
                            List<AuthorizeCardInfo> cardInfoList = resultBag.MessageData[0] as List<AuthorizeCardInfo>;
                            if (cardInfoList != null && cardInfoList.Count > 0)
                            {
                                // Remains 0 when the Tag is outside 1 to 4, because the switch has
                                // no default case.
                                int m_OpenDoorAuthorize = 0;
                                // Door number taken from the door's Tag; it selects which door
                                // flag a card must carry to be returned.
                                int index = ((Door)(CurrentNode.ObjectInfo as BHCommDoor)).Tag;
                                switch (index)
                                {
                                    case 1:
                                        m_OpenDoorAuthorize = (int)OpenDoorAuthorize.Door1;
                                        break;
                                    case 2:
                                        m_OpenDoorAuthorize = (int)OpenDoorAuthorize.Door2;
                                        break;
                                    case 3:
                                        m_OpenDoorAuthorize = (int)OpenDoorAuthorize.Door3;
                                        break;
                                    case 4:
                                        m_OpenDoorAuthorize = (int)OpenDoorAuthorize.Door4;
                                        break;
                                }

                                // Keeps a card when its Authorize value contains every bit of the
                                // door flag. If door flags are separate bits, a card authorized
                                // for doors 1 and 3 matches on door 3 (masking leaves exactly the
                                // Door3 bit) and not on door 2 (masking leaves 0). With a mask of
                                // 0 the test (x & 0) == 0 holds for every card, so all cards are
                                // returned.
                                List<AuthorizeCardInfo> authorizedInfoList = cardInfoList.FindAll(c => ((int)c.Authorize & m_OpenDoorAuthorize) == m_OpenDoorAuthorize);
                                if (authorizedInfoList != null && authorizedInfoList.Count > 0)
                                {
                                    // Each conversion goes through CreateAuthorizeRecord, which
                                    // reads CurrentNode set above for the door index, identities
                                    // and personnel details.
                                    authorizedInfoList.ForEach(c => authorizeList.Add(CreateAuthorizeRecord(c)));
                                }
                            }
                        }
                        // The controller's result code is passed on unchanged, so a failed request
                        // still reports its code together with an empty list.
                        resultAction(resultBag.Head.ResultCode, authorizeList);
                }, DeviceType, new object[] { node.Parent.ObjectInfo, AreaType.All });
                
            }
            else
            {
                resultAction(YKTResultCode.ParamsError, null);
            }
        }

        public override void Query(BaseViewNode node, Action<YKTResultCode, List<AuthorizeRecord>, bool> resultAction)
        {
        }

        /// <summary>
        /// 创建卡号授权信息
        /// </summary>
        /// <param name="doorRecord"></param>
        /// <param name="cardRecord"></param>
        /// <returns></returns>
        public override CardAuthorize CreateCardAuthorize(DoorInfoRecord doorRecord, CardInfoRecord cardRecord, Selnetix.Comm.IStructSerializable paramsInfo)
        {
            // Builds one entry for a card on a door; the personnel name is filled only when the
            // personnel tree has a node for the card's PersonnelID, otherwise it keeps its
            // default.
            CardAuthorize cardAuthorizeInfo = new CardAuthorize();

            BaseViewNode node = PersonnelTreeHelper.Single.GetNode(cardRecord.CardInfo.PersonnelID);
            if (node != null)
            {
                cardAuthorizeInfo.PersonnelName = node.ObjectInfo.Name;
            }
            cardAuthorizeInfo.AuthorizeParams = paramsInfo;
            cardAuthorizeInfo.DeviceGuid = doorRecord.DeviceGuid;
            cardAuthorizeInfo.DoorGuid = doorRecord.DoorGuid;
            cardAuthorizeInfo.PersonnelID = cardRecord.CardInfo.PersonnelID;
            cardAuthorizeInfo.CardID = cardRecord.CardInfo.ID;
            cardAuthorizeInfo.CardNo = cardRecord.CardNo;
            // paramsInfo must be a BLAuthorizeParamsInfo: for any other type the as-cast yields
            // null and reading Password throws.
            cardAuthorizeInfo.Password = (uint)(paramsInfo as BLAuthorizeParamsInfo).Password;
            // ConvertAuthorizeCardInfo later maps this SDID to the door flag and to the
            // time-interval slot.
            cardAuthorizeInfo.SDID = doorRecord.SDID;

            return cardAuthorizeInfo;
        }

        /// <summary>
        /// 创建卡号授权信息
        /// </summary>
        /// <param name="personnel">人员</param>
        /// <returns></returns>
        public override List<CardAuthorize> CreateCardAuthorize(DoorInfoRecord doorRecord, Personnel personnel, Selnetix.Comm.IStructSerializable paramsInfo)
        {
            // Produces one entry per card bound to the personnel, all sharing the same door,
            // parameters and password; a personnel with no bound card gets a single cardless entry
            // instead, so the returned list is never empty.
            List<CardAuthorize> cardAuthorizeInfoList = null;

                cardAuthorizeInfoList = new List<CardAuthorize>();
                List<Card> cardList = CardHelper.Single.GetBindingCardInfo(personnel.ID);

                // Password is 0 unless the personnel uses a card password and that password parses
                // as an unsigned integer: "123456" gives 123456, while "12ab", an empty string or
                // a negative number gives 0.
                uint password = 0;
                if (personnel.UseCardPwd)
                {
                    uint tempPassword = 0;
                    if (uint.TryParse(personnel.Password, out tempPassword))
                    {
                        password = tempPassword;
                    }
                    else
                    { 
                        password = 0;
                    }
                }

                // Each bound card gets its own entry for this door; two bound cards give two
                // entries.
                if (cardList != null && cardList.Count > 0)
                {
                    foreach (Card cardTemp in cardList)
                    {
                        CardAuthorize cardAuthorizeInfo = new CardAuthorize();
                        cardAuthorizeInfo.AuthorizeParams = paramsInfo;
                        cardAuthorizeInfo.PersonnelName = personnel.Name;
                        cardAuthorizeInfo.DeviceGuid = doorRecord.DeviceGuid;
                        cardAuthorizeInfo.DoorGuid = doorRecord.DoorGuid;
                        cardAuthorizeInfo.PersonnelID = personnel.ID;
                        cardAuthorizeInfo.CardID = cardTemp.ID;
                        cardAuthorizeInfo.CardNo = cardTemp.CardNo;
                        cardAuthorizeInfo.SDID = doorRecord.SDID;
                        cardAuthorizeInfo.Password = password;
                        cardAuthorizeInfoList.Add(cardAuthorizeInfo);
                    }
                }
                else
                {
                    // CardID 0 and an empty CardNo mark a cardless entry; the dictionary overload
                    // of Authorize reports such entries as LackParamsError instead of sending
                    // them.
                    CardAuthorize cardAuthorizeInfo = new CardAuthorize();
                    cardAuthorizeInfo.AuthorizeParams = paramsInfo;
                    cardAuthorizeInfo.PersonnelName = personnel.Name;
                    cardAuthorizeInfo.DeviceGuid = doorRecord.DeviceGuid;
                    cardAuthorizeInfo.DoorGuid = doorRecord.DoorGuid;
                    cardAuthorizeInfo.PersonnelID = personnel.ID;
                    cardAuthorizeInfo.CardID = 0;
                    cardAuthorizeInfo.CardNo = "";
                    // Unlike the per-card entries, this one takes its password from paramsInfo,
                    // which therefore must be a BLAuthorizeParamsInfo here.
                    cardAuthorizeInfo.Password = (uint)(paramsInfo as BLAuthorizeParamsInfo).Password;
                    cardAuthorizeInfo.SDID = doorRecord.SDID;
                    cardAuthorizeInfoList.Add(cardAuthorizeInfo);
                }
            
            return cardAuthorizeInfoList;
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="cardInfoList">卡号集合</param>
        /// <param name="doorInfoList">门集合</param>
        /// <param name="resultAction">返回的执行成功失败的结果个数</param>
        public override void Authorize(List<CardInfoRecord> cardInfoList, List<DoorInfoRecord> doorInfoList, Selnetix.Comm.IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Builds the full card-by-door product and groups it by controller IP: 2 cards and 3
            // doors spread over two controllers give 6 entries split into two lists.
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            cardInfoList.ForEach(c => doorInfoList.ForEach(d =>
            {
                CardAuthorize cardAuthorizeInfo = CreateCardAuthorize(d, c, paramsInfo);
                // A door whose device node is missing or is not an MJNetDevice is dropped here and
                // produces no result record at all.
                BaseViewNode node = DeviceTreeHelper.Single.GetNode(d.DeviceGuid);
                if (node != null)
                {
                    if (node.ObjectInfo != null && node.ObjectInfo is MJNetDevice)
                    {
                        MJNetDevice device = node.ObjectInfo as MJNetDevice;
                        // Grouping is by IP string, so doors whose devices report the same IP end
                        // up in one batch and one request.
                        if (!authorizeDic.ContainsKey(device.IP))
                        {
                            authorizeDic.Add(device.IP, new List<CardAuthorize>() { cardAuthorizeInfo });
                        }
                        else
                        {
                            authorizeDic[device.IP].Add(cardAuthorizeInfo);
                        }
                    }
                }
            }));

            // Sending and result reporting happen in the dictionary overload; results arrive
            // through resultAction after the requests complete.
            Authorize(authorizeDic, resultAction);
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="personnelList">人员集合</param>
        /// <param name="doorInfoList">门集合</param>
        /// <param name="resultAction">返回的执行成功失败的结果个数</param>
        public override void Authorize(List<Personnel> personnelList, List<DoorInfoRecord> doorInfoList, Selnetix.Comm.IStructSerializable paramsInfo, Action<List<AuthorizeResultRecord>, bool> resultAction)
        {
            // Same grouping as the card overload, except each personnel-door pair can contribute
            // several entries, one per bound card, or one cardless entry when no card is bound.
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();

            personnelList.ForEach(c => doorInfoList.ForEach(d =>
            {
                List<CardAuthorize> cardAuthorizeInfoList = CreateCardAuthorize(d, c, paramsInfo);
                if (cardAuthorizeInfoList != null)
                {
                    // Entries for a door whose device is missing or not an MJNetDevice are dropped
                    // without a result record.
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(d.DeviceGuid);
                    if (node != null)
                    {
                        if (node.ObjectInfo != null && node.ObjectInfo is MJNetDevice)
                        {
                            MJNetDevice device = node.ObjectInfo as MJNetDevice;
                            if (!authorizeDic.ContainsKey(device.IP))
                            {
                                authorizeDic.Add(device.IP, new List<CardAuthorize>());
                                authorizeDic[device.IP].AddRange(cardAuthorizeInfoList);
                            }
                            else
                            {
                                authorizeDic[device.IP].AddRange(cardAuthorizeInfoList);
                            }
                        }
                    }
                }
            }));

            Authorize(authorizeDic, resultAction);
        }

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="authorizeDic">按设备分组的授权集合</param>
        /// <param name="resultAction">返回的执行成功失败的结果个数</param>
        public override void Authorize(Dictionary<string, List<CardAuthorize>> authorizeDic, Action<List<AuthorizeResultRecord>,bool> resultAction)
        {
            // Shared by each per-controller step and by the completion callback; a fresh list is
            // assigned for each controller.
            List<AuthorizeResultRecord> tmpList = null;
            // Processes one controller at a time: the next controller starts only when nextAction2
            // runs, and the final callback reports completion with true.
            CommFunction.AsynForeachList(authorizeDic.ToList(), (authorizeItem, nextAction2) =>
                {
                    //授权过程中遇到异常不在进行下一步而直接返回
                    if (IsStop)
                    {
                        // Returning without nextAction2 stops the walk here, so neither later
                        // controllers nor the completion callback are reached from this step.
                        return;
                    }

                    tmpList = new List<AuthorizeResultRecord>();

                    List<CardAuthorize> successList = new List<CardAuthorize>();
                    List<AuthorizeResultRecord> noCardAuthorizeList = new List<AuthorizeResultRecord>();
                    authorizeItem.Value.ForEach(z =>
                    {
                        // Entries without a card, such as the cardless ones from the personnel
                        // overload, are not sent; they get a LackParamsError result instead.
                        if (string.IsNullOrWhiteSpace(z.CardNo) || z.CardID == 0)
                        {
                            noCardAuthorizeList.Add(CreateResultRecord(YKTResultCode.LackParamsError, z));
                        }
                        else
                        {

                            successList.Add(z);
                        }

                    });

                    // Stays true unless the reply's first item says otherwise; when it is false
                    // this callback does not advance to the next controller.
                    bool isFinished = true;
                    tmpList.AddRange(noCardAuthorizeList);
                    Dictionary<string, List<CardAuthorize>> authorizeDicTemp = new Dictionary<string, List<CardAuthorize>>();
                    // The request carries only this controller and only its sendable entries.
                    authorizeDicTemp.Add(authorizeItem.Key, successList);
                    if (successList.Count > 0)
                    {
                        YKTCmdHelper.Cmd0x000A((resultBag) =>
                            {
                                // An empty reply reports only the LackParamsError records
                                // collected above.
                                if (resultBag.MessageData.Count > 0)
                                {
                                    isFinished = (bool)resultBag.MessageData[0];
                                    IdentityGUID deviceGuid = (IdentityGUID)resultBag.MessageData[1];
                                    // The reply carries four items in order: the finished flag, a
                                    // device identity, the entries the controller accepted, and
                                    // the entries that failed.
                                    List<CardAuthorize> normalList = resultBag.MessageData[2] as List<CardAuthorize>;
                                    List<CardAuthorize> errorList = resultBag.MessageData[3] as List<CardAuthorize>;
                                    List<CardAuthorize> evenList = new List<CardAuthorize>();

                                    if (resultBag.Head.IsSucceeded)
                                    {
                                        // On success an entry is reported only if the accepted
                                        // list echoes its CardNo and DeviceGuid; sent entries
                                        // missing from that list get no record.
                                        evenList = successList.ToList().FindAll(c => normalList.FindIndex(d => c.CardNo == d.CardNo && c.DeviceGuid == d.DeviceGuid) != -1);
                                        foreach (var item in evenList)
                                        {
                                            // An accepted entry that also appears in the error
                                            // list, matched on card number, device and door, is
                                            // reported as DBError, otherwise OK. For example, card
                                            // 1001 sent for doors 1 and 2, with door 2 in the
                                            // error list, yields OK for door 1 and DBError for
                                            // door 2.
                                            int index = errorList.FindIndex(c => c.CardNo == item.CardNo && c.DeviceGuid == item.DeviceGuid && c.DoorGuid == item.DoorGuid);
                                            YKTResultCode resultCode =  index == -1 ? YKTResultCode.OK :YKTResultCode.DBError;
                                            tmpList.Add(CreateResultRecord(resultCode, item));
                                        }
                                    }
                                    else
                                    {
                                        // On failure every entry of this controller, taken from
                                        // the full list rather than successList, gets the reply's
                                        // result code.
                                        foreach (CardAuthorize item in authorizeItem.Value)
                                        {
                                            tmpList.Add(CreateResultRecord(resultBag.Head.ResultCode, item));
                                        }
                                    }

                                    List<Card> modifyCardList = new List<Card>();

                                    // Card IDs that succeeded minus those in the error list:
                                    // accepted IDs {5, 7, 7} and error IDs {7} give {5}. On the
                                    // failure path evenList is empty, so nothing is selected.
                                    List<int> tmpList2 = evenList.Select(d => d.CardID).Distinct().ToList();
                                    List<int> tmpList3 = errorList.Select(c => c.CardID).Distinct().ToList();
                                    tmpList2 = tmpList2.Except(tmpList3).ToList();
                                    tmpList2.ForEach(c =>
                                    {
                                        BaseViewNode node = CardHelper.Single.GetCardInfo(c);
                                        if (node != null)
                                        {
                                            // Only cards currently in the Loss state are
                                            // collected; they are switched back to Used below.
                                            if ((node.ObjectInfo as Card).CardState == (byte)CardState.Loss)//丢失
                                            {
                                                modifyCardList.Add(node.ObjectInfo as Card);
                                            }
                                        }
                                    });

                                    if (modifyCardList.Count > 0)
                                    {
                                        // Saves the cards one after another with Cmd0x0005; each
                                        // save's result code is ignored and only triggers the next
                                        // save.
                                        CommFunction.AsynForeachList(modifyCardList, (item, nextAction) =>
                                            {
                                                item.CardState = (byte)CardState.Used;
                                                YKTCmdHelper.Cmd0x0005((newObj, resultCode) =>
                                                    {
                                                        nextAction();
                                                    }, item);
                                            }, () =>
                                                {
                                                    // resultAction gets the live tmpList and it is
                                                    // cleared right after, so a caller that keeps the
                                                    // records must copy them during the call.
                                                    resultAction(tmpList, false);
                                                    tmpList.Clear();
                                                    // The next controller starts only after the
                                                    // saves, so tmpList still holds this one's results.
                                                    if (isFinished)
                                                    {
                                                        nextAction2();
                                                    }
                                                });
                                        // Returning here keeps the code below from reporting a
                                        // second time and advancing the loop twice; the completion
                                        // callback above does both.
                                        return;
                                    }
                                    else
                                    {
                                        resultAction(tmpList, false);
                                        tmpList.Clear();
                                    }
                                }
                                else
                                {
                                    resultAction(tmpList, false);
                                    tmpList.Clear();
                                }

                                if (isFinished)
                                {
                                    nextAction2();
                                }

                            }, DeviceType, new object[] { authorizeDicTemp });
                    }
                    else
                    {
                        // No entry of this controller had a card, so only LackParamsError records
                        // are reported and no request is sent; isFinished is still true, so the
                        // walk moves on.
                        resultAction(tmpList, false);

                        if (isFinished)
                        {
                            nextAction2();
                        }
                    }
                }, () =>
                {
                    // The final call passes true with the list emptied, or null when the
                    // dictionary was empty; the records themselves were delivered in the
                    // per-controller calls.
                    if (tmpList != null)
                    { 
                        tmpList.Clear();
                    }
                    resultAction(tmpList, true);
                });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList">快速授权集合</param>
        /// <param name="resultAction">结果返回</param>
        public override void FastAuthorize(List<AuthorizeRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="authorizeList">快速授权集合</param>
        /// <param name="resultAction">结果返回</param>
        public override void FastAuthorize(List<SwingCardRecord> authorizeList, Action<Dictionary<string, YKTResultCode>> resultAction)
        {
            // Authorizes the cards one at a time and collects one result code per card number
            // before calling resultAction once.
            Dictionary<string, YKTResultCode> resultDic = new Dictionary<string, YKTResultCode>();
            CommFunction.AsynForeachList(authorizeList, (record, nextAction) =>
            {
                FastAuthorize(record, (resultCardNo, resultCode) =>
                    {
                        // Blank card numbers, including the empty string reported for a null
                        // record, are skipped, and for a repeated card number only the first code
                        // is kept: card 1001 appearing twice keeps the code of its first attempt.
                        if (!resultDic.ContainsKey(resultCardNo) && !string.IsNullOrWhiteSpace(resultCardNo))//添加合法的卡号
                        {
                            resultDic.Add(resultCardNo, resultCode);
                        }
                        // The next record starts only after this one has reported its result.
                        nextAction();
                    });
            }, () =>
                {
                    resultAction(resultDic);
                });
        }

        /// <summary>
        /// 快速授权
        /// </summary>
        /// <param name="record">快速授权单条</param>
        /// <param name="resultAction">结果返回</param>
        public override void FastAuthorize(SwingCardRecord record, Action<string, YKTResultCode> resultAction)
        {
            // Authorizes one swiped card on the door it was swiped at. An unknown card number is
            // first created as a card and then given an auto-created personnel; a known card bound
            // to a personnel goes straight to authorization; a known unbound card gets a new
            // auto-created personnel. Each path ends in the authorize action or in resultAction
            // with the failing code.
            if (record != null)
            {
                // Sends the card for the swiped door and again for every door already stored for
                // this personnel on the same controller, so the controller receives one batch for
                // the card.
                Action<Card, Personnel> authorize = (newCardInfo, newPersonnel) =>
                {
                    Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                    BLAuthorizeParamsInfo paramsInfo = new BLAuthorizeParamsInfo();
                    paramsInfo.InitDefaultValue();
                    //授权卡号
                    string sqlStr = string.Format("select ID,SDID from CardAuthorize where DeviceID = {0} and DeviceTypeID={1} and PersonnelID = {2}", record.DeviceGuid.ID, (int)record.DeviceGuid.TypeID, newPersonnel.ID);//发送所有需要授权的sql信息
                    YKTCmdHelper.Cmd0x0008((dataTable) =>
                        {
                            // First entry: the swiped door with the record's SDID, default
                            // parameters and password 0.
                            CardAuthorize cardAuthorizeInfo = new CardAuthorize();
                            cardAuthorizeInfo.AuthorizeParams = paramsInfo;
                            cardAuthorizeInfo.PersonnelName = newPersonnel.Name;
                            cardAuthorizeInfo.DeviceGuid = record.DeviceGuid;
                            cardAuthorizeInfo.DoorGuid = record.DoorGuid;
                            cardAuthorizeInfo.PersonnelID = newPersonnel.ID;
                            cardAuthorizeInfo.CardID = newCardInfo.ID;
                            cardAuthorizeInfo.CardNo = newCardInfo.CardNo;
                            cardAuthorizeInfo.Password = 0;
                            cardAuthorizeInfo.SDID = record.SDID;
                            if (dataTable != null && dataTable.Rows != null && dataTable.Rows.Count > 0)
                            {
                                // The controller is taken from record.MJDevice, which must be an
                                // MJNetDevice for the IP to be read.
                                string deviceKey = (record.MJDevice as MJNetDevice).IP;
                                cardAuthorizeDic.Add(deviceKey, new List<CardAuthorize>() { cardAuthorizeInfo });

                                // Each stored row adds another entry for the same card carrying
                                // that row's ID and SDID; three stored rows plus the swiped door
                                // make four entries in one batch.
                                foreach (DataRow dr in dataTable.Rows)
                                {
                                    cardAuthorizeInfo = new CardAuthorize();
                                    cardAuthorizeInfo.AuthorizeParams = paramsInfo;
                                    cardAuthorizeInfo.PersonnelName = newPersonnel.Name;
                                    cardAuthorizeInfo.DeviceGuid = record.DeviceGuid;
                                    cardAuthorizeInfo.DoorGuid = record.DoorGuid;
                                    cardAuthorizeInfo.PersonnelID = newPersonnel.ID;
                                    cardAuthorizeInfo.CardID = newCardInfo.ID;
                                    cardAuthorizeInfo.CardNo = newCardInfo.CardNo;
                                    cardAuthorizeInfo.Password = 0;
                                    (cardAuthorizeInfo as BaseObject).ID = DBHelper.GetData<int>(dr["ID"]);
                                    cardAuthorizeInfo.SDID = DBHelper.GetData<int>(dr["SDID"]);
                                    // The key was added just above, so every row is appended to
                                    // the same list.
                                    if (!cardAuthorizeDic.ContainsKey(deviceKey))
                                    {
                                        cardAuthorizeDic.Add(deviceKey, new List<CardAuthorize>() { cardAuthorizeInfo });
                                    }
                                    else
                                    {
                                        cardAuthorizeDic[deviceKey].Add(cardAuthorizeInfo);
                                    }
                                }

                                    Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                                    {
                                        // Only the first result code is passed on, keyed by the
                                        // card number. Later callbacks, including the final one
                                        // with an empty list, are ignored by the Count check.
                                        if (rsultRecordList.Count > 0)
                                        {
                                            resultAction(record.CardNo, rsultRecordList[0].ResultCode);
                                        }
                                    });
                            }
                            else
                            {
                                // With no stored rows only the swiped door is sent; without a
                                // device on the record the user sees a message box and
                                // resultAction is not called.
                                if (record.MJDevice != null)
                                {
                                    cardAuthorizeDic.Add((record.MJDevice as MJNetDevice).IP, new List<CardAuthorize>() { cardAuthorizeInfo });
                                    Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                                    {
                                        if (rsultRecordList.Count > 0)
                                        {
                                            resultAction(record.CardNo, rsultRecordList[0].ResultCode);
                                        }
                                    });
                                }
                                else
                                { 
                                    //提示没选数据
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key999));
                                }
                            }
                        }, new object[] { sqlStr });
                };

                // Deletes an object created during this attempt; a failed delete is only logged
                // and is not reported through resultAction.
                Action<IdentityGUID> deleteAction = (identity) => 
                {
                    YKTCmdHelper.Cmd0x0004(resultCode5 =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, identity);
                };

                // Runs after CreateCardObject has tried to create the unknown card; on success the
                // card still needs a personnel before it can be authorized.
                Action<YKTResultCode, Card> createObjectResultAction = (resultCode, newCardInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        Personnel personnel = (Personnel)BaseObject.Create(ObjectType.Personnel);
                        // The name is a localized prefix followed by the card number, so two
                        // attempts for the same card number build the same name, which the lookup
                        // below matches.
                        personnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235),record.CardNo);
                        personnel.Nationality = 8;
                        personnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as BitmapImage);

                        //查找同名人员
                        BaseViewNode personnelNode = PersonnelTreeHelper.Single.GetNode(personnel.Name);
                        // An existing personnel with exactly this name gets the new card bound
                        // instead of a second personnel being created.
                        if (personnelNode == null)
                        {
                            PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(personnel, (resultCode2, newPersonnel) =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode2))
                                {
                                    PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo,newPersonnel.ID, resultCode3 =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode3))
                                            {                                                    
                                                authorize(newCardInfo, newPersonnel);
                                            }
                                            else
                                            {
                                                // The bind failed, so the card created for this
                                                // swipe is deleted while the new personnel is kept.
                                                deleteAction(newCardInfo.Identity);
                                                Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                                resultAction(record.CardNo, resultCode3);
                                            }
                                        });
                                }
                                else
                                {
                                    // Personnel creation failed: the new card is unlinked, marked
                                    // NoUse, saved, and deleted once the save reports back;
                                    // resultAction is called without waiting for either step.
                                    newCardInfo.PersonnelID = 0;
                                    newCardInfo.CardState = (byte)CardState.NoUse;
                                    YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                    {
                                        deleteAction(newCardInfo.Identity);
                                    }, newCardInfo);
                                    resultAction(record.CardNo, resultCode2);
                                }
                            });
                        }
                        else
                        {
                            PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, personnelNode.Identity.ID, resultCode4 =>
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode4))
                                {
                                    authorize(newCardInfo, (personnelNode.ObjectInfo as Personnel));
                                }
                                else
                                {
                                    // The card created for this swipe is deleted; the personnel
                                    // found by name existed before and is left alone.
                                    deleteAction(newCardInfo.Identity);
                                    Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode4)), LogLevel.Error);
                                    resultAction(record.CardNo, resultCode4);
                                }
                            });
                        }
                    }
                    else
                    {
                        // Card creation failed, so nothing was created and the code is reported as
                        // is.
                        Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                        resultAction(record.CardNo, resultCode);
                    }
                };

                // The card is looked up by number only; whether it exists decides between creating
                // it and reusing it.
                BaseViewNode node = CardHelper.Single.GetCardInfo(record.CardNo);
                if (node == null)
                {
                    //生成临时卡号
                    CardHelper.Single.CreateCardObject(record, createObjectResultAction);
                }
                else
                {
                    // A known card that is already bound goes straight to authorization with its
                    // personnel.
                    BaseViewNode bindingPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel((node.ObjectInfo as Card).CardNo);
                    if (bindingPersonnel != null)
                    {
                        authorize((node.ObjectInfo as Card), (bindingPersonnel.ObjectInfo as Personnel));
                    }
                    else
                    {
                        //未绑定人员,初始化门禁刷卡人员账号
                        Personnel personnel = (Personnel)BaseObject.Create(ObjectType.Personnel);

                        // The card already exists here, so a failure below keeps it; a failed bind
                        // deletes only the placeholder personnel.
                        Card newCardInfo = (node.ObjectInfo as Card);

                        personnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        personnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as BitmapImage);
                        // Only this personnel, made for an existing unbound card, is marked for
                        // attendance; the one made for a new card sets Nationality instead.
                        personnel.UseAttendance = true;
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(personnel, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        deleteAction(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(record.CardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                // Personnel creation failed: the existing card is unlinked and
                                // marked NoUse, and the save's result is ignored.
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = (byte)CardState.NoUse;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                {
                                }, newCardInfo);
                                resultAction(record.CardNo, resultCode2);
                            }
                        });
                    }
                }
            }
            else
            {
                // A null record reports an empty card number, which the list overload skips when
                // collecting results.
                resultAction(string.Empty, YKTResultCode.DBError);
            }
        }
        
        /// <summary>
        /// Same flow as the swiped-card overload, with two differences: authorization sends only
        /// the entry for this record's door without looking up stored authorizations, and a new
        /// card always gets a new personnel without a lookup by name.
        /// </summary>
        public override void FastAuthorize(AuthorizeRecord record, Action<string, YKTResultCode> resultAction)
        {
            if (record != null)
            {
                Action<Card, Personnel> authorize = (newCardInfo, newPersonnel) =>
                {
                    Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                    BLAuthorizeParamsInfo paramsInfo = new BLAuthorizeParamsInfo();
                    paramsInfo.InitDefaultValue();
                    CardAuthorize cardAuthorizeInfo = new CardAuthorize();
                    cardAuthorizeInfo.AuthorizeParams = paramsInfo;
                    cardAuthorizeInfo.PersonnelName = newPersonnel.Name;
                    cardAuthorizeInfo.DeviceGuid = record.DeviceGuid;
                    cardAuthorizeInfo.DoorGuid = record.DoorGuid;
                    cardAuthorizeInfo.PersonnelID = newPersonnel.ID;
                    cardAuthorizeInfo.CardID = newCardInfo.ID;
                    cardAuthorizeInfo.CardNo = newCardInfo.CardNo;
                    cardAuthorizeInfo.Password = 0;
                    // SDID is set to 255 here rather than taken from the record.
                    cardAuthorizeInfo.SDID = 255;//临时

                    // The controller comes from the device tree by the record's DeviceGuid; when
                    // no node or object is found nothing is sent and resultAction is not called.
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                    if (node != null)
                    {
                        if (node.ObjectInfo != null)
                        {
                            // The as-cast requires the node to hold an MJNetDevice; otherwise
                            // device is null and reading IP throws.
                            MJNetDevice device = node.ObjectInfo as MJNetDevice;
                            cardAuthorizeDic.Add(device.IP, new List<CardAuthorize>() { cardAuthorizeInfo });//临时
                            Authorize(cardAuthorizeDic, (rsultRecordList, isFinished) =>
                            {
                                // Only the first result code of the first non-empty batch is
                                // reported; the final empty batch is ignored.
                                if (rsultRecordList != null && rsultRecordList.Count > 0)
                                {
                                    resultAction(record.CardNo, rsultRecordList[0].ResultCode);
                                }
                            });
                        }
                    }
                };

                Action<IdentityGUID> deleteAction = (identity) =>
                {
                    YKTCmdHelper.Cmd0x0004(resultCode5 =>
                    {
                        if (YKTResultCodeHelper.IsError(resultCode5))
                        {
                            Log.WriteLog(string.Format("快速授权失败 准备删除创建的对象失败 原因：{0}", LanguageManager.GetString(resultCode5)), LogLevel.Error);
                        }
                    }, identity);
                };

                // Runs after CreateCardObject; a created card always gets a freshly created
                // personnel, even if one with the same name exists.
                Action<YKTResultCode, Card> createObjectResultAction = (resultCode, newCardInfo) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        Personnel personnel = (Personnel)BaseObject.Create(ObjectType.Personnel);
                        personnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        personnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as BitmapImage);
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(personnel, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        // The bind failed, so the card created for this attempt is
                                        // deleted; the new personnel is kept.
                                        deleteAction(newCardInfo.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(record.CardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                // Personnel creation failed: the new card is unlinked, marked
                                // NoUse, saved, then deleted after the save reports back.
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = (byte)CardState.NoUse;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                {
                                    deleteAction(newCardInfo.Identity);
                                }, newCardInfo);
                                resultAction(record.CardNo, resultCode2);
                            }
                        });
                    }
                    else
                    {
                        Log.WriteLog(string.Format("快速授权失败 原因：{0}", LanguageManager.GetString(resultCode)), LogLevel.Error);
                        resultAction(record.CardNo, resultCode);
                    }
                };

                // Lookup by card number decides whether a card object must be created first.
                BaseViewNode node = CardHelper.Single.GetCardInfo(record.CardNo);
                if (node == null)
                {
                    //生成临时卡号
                    CardHelper.Single.CreateCardObject(record, createObjectResultAction);
                }
                else
                {
                    BaseViewNode bindingPersonnel = PersonnelTreeHelper.Single.GetBindingPersonnel((node.ObjectInfo as Card).CardNo);
                    if (bindingPersonnel != null)
                    {
                        authorize((node.ObjectInfo as Card), (bindingPersonnel.ObjectInfo as Personnel));
                    }
                    else
                    {
                        //未绑定人员,初始化门禁刷卡人员账号
                        Personnel personnel = (Personnel)BaseObject.Create(ObjectType.Personnel);

                        // The existing card is kept whatever happens below; a failed bind deletes
                        // only the new personnel.
                        Card newCardInfo = (node.ObjectInfo as Card);

                        personnel.Name = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key3235), record.CardNo);
                        personnel.HeadPortraitBuff = ImageHelper.BitmapImageToByteArray(ImageConfig.Single.GetResource("icon_personnel_head", false, 200, 200) as BitmapImage);
                        PersonnelTreeHelper.Single.CreateNoDistributionPersonnel(personnel, (resultCode2, newPersonnel) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode2))
                            {
                                PersonnelTreeHelper.Single.BindingCardInfo(newCardInfo, newPersonnel.ID, resultCode3 =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode3))
                                    {
                                        authorize(newCardInfo, newPersonnel);
                                    }
                                    else
                                    {
                                        deleteAction(newPersonnel.Identity);
                                        Log.WriteLog(string.Format("绑定卡号失败 原因：{0}", LanguageManager.GetString(resultCode3)), LogLevel.Error);
                                        resultAction(record.CardNo, resultCode3);
                                    }
                                });
                            }
                            else
                            {
                                // The existing card is unlinked and marked NoUse; the save's
                                // result is ignored and the personnel creation code is reported.
                                newCardInfo.PersonnelID = 0;
                                newCardInfo.CardState = (byte)CardState.NoUse;
                                YKTCmdHelper.Cmd0x0005((newObject, resultCode6) =>
                                    {
                                    }, newCardInfo);
                                resultAction(record.CardNo, resultCode2);
                            }
                        });
                    }
                }
            }
            else
            {
                // A null record reports an empty card number with DBError.
                resultAction(string.Empty, YKTResultCode.DBError);
            }
        }

        /// <summary>
        /// 撤销授权
        /// </summary>
        /// <param name="authorizeList">撤销授权集合</param>
        /// <param name="resultAction">授权结果返回</param>
        public override void RemoveAuthorize(List<AuthorizeRecord> authorizeList, Action<List<Tuple<YKTResultCode,AuthorizeRecord>>, bool> resultAction)
        {
            // Removes authorizations in one request covering all controllers and reports every
            // result in a single call flagged true.
            List<Tuple<YKTResultCode, AuthorizeRecord>> resultList = new List<Tuple<YKTResultCode, AuthorizeRecord>>();
            Dictionary<string, List<CardAuthorize>> authorizeDic = new Dictionary<string, List<CardAuthorize>>();
            authorizeList.ForEach(c =>
            {
                // Only BLAuthorizeRecord items are sent; any other record type is left out and
                // gets no result tuple.
                if (c is BLAuthorizeRecord)
                {
                    BaseViewNode node = DeviceTreeHelper.Single.GetNode(c.DeviceGuid);
                    if (node != null)
                    {
                        if (node.ObjectInfo != null)
                        {
                            // The device node must hold an MJNetDevice; any other object makes the
                            // as-cast null and reading IP throws.
                            string deviceKey = (node.ObjectInfo as MJNetDevice).IP;

                            if (!authorizeDic.ContainsKey(deviceKey))
                            {
                                authorizeDic.Add(deviceKey, new List<CardAuthorize>() { (c as BLAuthorizeRecord).CreateCardAuthorize()});
                            }
                            else
                            {
                                authorizeDic[deviceKey].Add((c as BLAuthorizeRecord).CreateCardAuthorize());
                            }
                        }
                    }
                }
            });

            YKTCmdHelper.Cmd0x000B((resultBag) =>
            {
                // A failed request reports an empty result list; no per-record error is created.
                if (YKTResultCodeHelper.IsOK(resultBag.Head.ResultCode))
                {
                    // The reply maps each controller IP to one result code for that controller's
                    // whole group.
                    Dictionary<string, YKTResultCode> resultDic = resultBag.MessageData[0] as Dictionary<string, YKTResultCode>;
                    foreach (var keyPair in resultDic)
                    {
                        // Records are matched to a controller's group by card number alone, so
                        // every record whose card number occurs in the group receives that group's
                        // code.
                        List<AuthorizeRecord> authorizeFindList = authorizeList.FindAll(c => authorizeDic[keyPair.Key].Find(d => d.CardNo == c.CardNo) != null);
                        if (authorizeFindList != null)
                        {
                            authorizeFindList.ForEach(c =>
                            {
                                resultList.Add(new Tuple<YKTResultCode, AuthorizeRecord>(keyPair.Value, c));
                            });
                        }
                    }
                }

                // Called once, with true, whether or not the request succeeded.
                resultAction(resultList, true);

            }, DeviceType, new object[] { authorizeDic });

        }

        /// <summary>
        /// 撤销授权
        /// </summary>
        /// <param name="node">撤销授权门集合</param>
        public override void RemoveAuthorize(BaseViewNode node)
        {
        }
        
        /// <summary>
        /// 转换授权信息
        /// </summary>
        /// <param name="cardAuthorize"></param>
        /// <returns></returns>
        public AuthorizeCardInfo ConvertAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            // Converts one entry into the controller's card structure; AuthorizeParams must be a
            // BLAuthorizeParamsInfo, since a null from the as-cast makes the property reads below
            // throw.
            BLAuthorizeParamsInfo m_BLAuthorizeParamsInfo = cardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo;
            OpenDoorAuthorize m_AuthorizeType;//获取授权的门号
            // SDID 1 to 4 selects the matching door flag; any other value falls back to Door1.
            switch (cardAuthorize.SDID)
            {
                case 1:
                    m_AuthorizeType = OpenDoorAuthorize.Door1;
                    break;
                case 2:
                    m_AuthorizeType = OpenDoorAuthorize.Door2;
                    break;
                case 3:
                    m_AuthorizeType = OpenDoorAuthorize.Door3;
                    break;
                case 4:
                    m_AuthorizeType = OpenDoorAuthorize.Door4;
                    break;
                default:
                    m_AuthorizeType = OpenDoorAuthorize.Door1;
                    break;
            }

            AuthorizeCardInfo m_AuthorizeCardInfo = new AuthorizeCardInfo();
            m_AuthorizeCardInfo.CardNo = cardAuthorize.CardNo;
            m_AuthorizeCardInfo.Password = cardAuthorize.Password;
            m_AuthorizeCardInfo.TermOfValidity = m_BLAuthorizeParamsInfo.ValidityTime;
            // Marks the door's slot with 1, using SDID as a 1-based index: SDID 2 sets element 1.
            // SDID must therefore be at least 1 and within the array's length.
            m_AuthorizeCardInfo.OpenDoorTimeInterval[cardAuthorize.SDID - 1] = 0x01;
            m_AuthorizeCardInfo.Frequency = (ushort)m_BLAuthorizeParamsInfo.OpenDoorCount;
            m_AuthorizeCardInfo.Authorize = m_AuthorizeType;
            m_AuthorizeCardInfo.Privilege = (AuthorizePrivilege)m_BLAuthorizeParamsInfo.Privilege;
            // Every converted entry is sent with Normal status.
            m_AuthorizeCardInfo.Status = AuthorizeStatus.Normal;
            m_AuthorizeCardInfo.HolidayLimit = m_BLAuthorizeParamsInfo.HolidayLimit;

            return m_AuthorizeCardInfo;
        }

        /// <summary>
        /// 将授权信息转换为通用的授权对象
        /// </summary>
        /// <param name="m_AuthorizeCardInfo"></param>
        /// <returns></returns>
        public AuthorizeRecord CreateAuthorizeRecord(AuthorizeCardInfo m_AuthorizeCardInfo)
        {
            // Converts a card read from the controller into a BLAuthorizeRecord for the door in
            // CurrentNode; without CurrentNode or its object the record is returned empty.
            BLAuthorizeRecord record = new BLAuthorizeRecord();
            if (CurrentNode != null)
            {
                if (CurrentNode.ObjectInfo != null)
                {
                    // The door's Tag serves as its 1-based door number; it must be at least 1 for
                    // the index below.
                    int doorIndex = ((Door)(CurrentNode.ObjectInfo as BHCommDoor)).Tag;

                    record.CardNo = m_AuthorizeCardInfo.CardNo;
                    record.Password = m_AuthorizeCardInfo.Password;
                    // Reads the slot that ConvertAuthorizeCardInfo writes: door Tag 3 reads
                    // element 2.
                    record.TimeInterval = m_AuthorizeCardInfo.OpenDoorTimeInterval[doorIndex - 1];
                    record.OpenDoorCount = m_AuthorizeCardInfo.Frequency;
                    record.Privilege = m_AuthorizeCardInfo.Privilege;
                    record.HolidayLimit = m_AuthorizeCardInfo.HolidayLimit;
                    record.BrushCardTime = m_AuthorizeCardInfo.LastReadCardTime;
                    record.Authorize = m_AuthorizeCardInfo.Authorize;
                    record.ValidityTime = m_AuthorizeCardInfo.TermOfValidity;

                    // Identities are filled only when the door node has a parent in the tree; the
                    // device identity comes from the door object's Parent.
                    if (CurrentNode.Parent != null)
                    {
                        record.DoorGuid = CurrentNode.ObjectInfo.Identity;
                        record.DeviceGuid = CurrentNode.ObjectInfo.Parent;
                    }

                    // Personnel name and photo are added only when the card is known, bound to a
                    // positive PersonnelID, and that personnel is present in the tree's personnel
                    // dictionary.
                    BaseViewNode cardNode = CardHelper.Single.GetCardInfo(m_AuthorizeCardInfo.CardNo);
                    if (cardNode != null)
                    {
                        Card card = cardNode.ObjectInfo as Card;
                        Dictionary<int, BaseViewNode> personnelObjDic;
                        if (card.PersonnelID > 0 && PersonnelTreeHelper.Single.AllNodeDic.TryGetValue(ObjectType.Personnel, out personnelObjDic) && personnelObjDic.ContainsKey(card.PersonnelID))
                        {
                            Personnel personnel = personnelObjDic[card.PersonnelID].ObjectInfo as Personnel;
                            record.HeadPortrait = ImageHelper.GetBitmapImage(personnel.HeadPortraitBuff);
                            record.PersonnelName = personnel.Name;
                        }
                    }
                }
            }
            return record;
        }
    }
}
