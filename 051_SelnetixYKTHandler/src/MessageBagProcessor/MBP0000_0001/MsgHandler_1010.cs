/*
 * Handles the request that creates any missing card objects for one person and then writes that
 * person's door authorizations to controllers. ProcessMessageBag reads the person ID and the
 * authorization list. CreateCardObject then keeps the authorizations whose card is new or already
 * belongs to that person. The kept items are split by door type and regrouped by device IP in
 * ConvertToAuthorize. AuthorizeForBH and AuthorizeForS7 handle these groups: they walk the IPs,
 * send to each device's server handler and save the authorizations to the database. Every step
 * continues through callbacks passed to CommFunction.AsynForeachList rather than through return
 * values, so the reply with ID 0x2010 is sent from the innermost completion delegate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Timers;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.HCC;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.DataBase;
using System.Data;
using Selnetix.CustomControl;
using Selnetix.YKT.DBManager;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 0x00001010	创建卡对象并授权，可省去0x1001创建卡对象的消息
    /// </summary>
    public class MsgHandler_1010 : BaseMessageBagProcessor
    {
        /// <summary>
        /// The incoming message ID this processor answers. Every reply it sends uses 0x2010
        /// instead, set in rndMsgID below.
        /// </summary>
        public override int MsgID
        {
            get { return 0x1010; }
        }

        public override string Descript
        {
            // The text comes from the language resource, so it changes with the active language.
            get { return LanguageManager.GetString(CommKey.Comm_Key2412); }
        }

        /// <summary>
        /// The reply depends on how far processing gets. If the SDK setting is off, the handler
        /// logs and returns without replying. An empty MessageData gives ParamsError, and a person
        /// missing from PersonnelTree gives ObjectNotFound. Any exception thrown while the request
        /// is set up also gives ParamsError. Otherwise the reply is OK once every door-type group
        /// has been walked.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // With a null communicator or message bag, the handler does nothing: it writes no log
            // and sends no reply.
            if (communicator == null || messageBag == null)
            {
            }
            else
            {
                //授权需要先创建卡对象。与创建卡对象的消息耦合

                if (!SystemSettingConfig.Single.UseSDK)
                {
                    // Returning here sends no response for this order ID, unlike the other failure
                    // paths.
                    Log.WriteLog("未开启SDK功能", LogLevel.Error); return;
                }
                // The same response ID is used for OK, ObjectNotFound and ParamsError replies.
                int rndMsgID = 0x2010;
                try
                {
                    // MessageData is expected to hold the personnel ID as an int at index 0 and a
                    // List<CardAuthorize_SDK> at index 1.
                    if (messageBag.MessageData.Count > 0)
                    {
                        // A non-int value at index 0 throws an InvalidCastException, which the
                        // catch below turns into a ParamsError reply.
                        int personnelID = (int)messageBag.MessageData[0];
                        // With only one element, reading index 1 throws and also ends in
                        // ParamsError. A value of another type becomes null through the as cast.
                        List<CardAuthorize_SDK> list = messageBag.MessageData[1] as List<CardAuthorize_SDK>;

                        // An unknown person gets ObjectNotFound, and no cards are created.
                        var personNode = PersonnelTree.Single.GetNode(personnelID);
                        if (personNode != null)
                        {
                            // The callback's newList holds only the authorizations whose card was
                            // just created or already belongs to personnelID. Authorizations for
                            // cards owned by other people are removed before any device work.
                            CreateCardObject(yktClientHandler, communicator, personnelID, list, delegate(List<CardAuthorize_SDK> newList)
                            {
                                var person = personNode.ObjectInfo;

                                // constructList gets one inner list per door type present, in
                                // DK402, S7, BH order, and empty types are left out. Example: two
                                // S7 authorizations and one BH authorization give two groups, [S7,
                                // S7] then [BH].
                                List<List<CardAuthorize_SDK>> constructList = new List<List<CardAuthorize_SDK>>();

                                // Authorizations on doors of any other type match none of these
                                // three filters and are dropped.
                                List<CardAuthorize_SDK> dk402DoorAuthorizes = newList.FindAll(c => c.DoorGuid.TypeID == ObjectType.DK402Door);
                                List<CardAuthorize_SDK> s7DoorAuthorizes = newList.FindAll(c => c.DoorGuid.TypeID == ObjectType.S7Door);
                                List<CardAuthorize_SDK> bhDoorAuthorizes = newList.FindAll(c => c.DoorGuid.TypeID == ObjectType.BHCommDoor);
                                if (dk402DoorAuthorizes.Count > 0)
                                {
                                    constructList.Add(dk402DoorAuthorizes);
                                }
                                if (s7DoorAuthorizes.Count > 0)
                                {
                                    constructList.Add(s7DoorAuthorizes);
                                }
                                if (bhDoorAuthorizes.Count > 0)
                                {
                                    constructList.Add(bhDoorAuthorizes);
                                }
                                // The log detail is filled before the asynchronous device work
                                // starts, so it is already set when the final reply passes
                                // operatorLog along.
                                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key2243),
                                                                          ObjectType.Personnel, personnelID);

                                // Groups are processed one after another. Each branch below must
                                // invoke nextAction, or the final OK reply is never sent.
                                CommFunction.AsynForeachList<List<CardAuthorize_SDK>>(constructList, delegate(List<CardAuthorize_SDK> authorizeListItem, Action nextAction)
                                {
                                    if (authorizeListItem == null || authorizeListItem.Count <= 0)
                                    {
                                        nextAction.Invoke();
                                        return;
                                    }

                                    // The group is regrouped by device IP, because the BH and S7
                                    // paths look up one server handler per IP.
                                    Dictionary<string, List<CardAuthorize>> authorizeDic = ConvertToAuthorize(authorizeListItem);
                                    // Every item in a group shares one door type, so the first
                                    // item's type decides the branch. DK402 groups reach default
                                    // and are passed over without being sent to any device.
                                    switch (authorizeListItem[0].DoorGuid.TypeID)
                                    {
                                        case ObjectType.BHCommDoor:
                                            // The per-IP result dictionary passed back here is not
                                            // used; only the fact that the walk completed matters.
                                            AuthorizeForBH(yktClientHandler, communicator, authorizeDic, delegate(Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>> resultDic)
                                            {
                                                nextAction.Invoke();
                                            });
                                            break;
                                        case ObjectType.S7Door:
                                            AuthorizeForS7(yktClientHandler, communicator, authorizeDic, delegate(Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>> resultDic)
                                            {
                                                nextAction.Invoke();
                                            });
                                            break;
                                        default:
                                            nextAction.Invoke();
                                            break;
                                    }
                                }, delegate()
                                {
                                    // The reply is always OK once every group has
                                    // finished. Per-device results are not included.
                                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
                                                                           messageBag.Head.OrderID,
                                                                           operatorLog,
                                                                           new List<object>(), 0);
                                });
                            });
                        }
                        else
                        {
                            // The person ID was not found in PersonnelTree, so no card is created
                            // and nothing is sent to devices.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                   YKTResultCode.ObjectNotFound,
                                                                   messageBag.Head.OrderID, operatorLog,
                                                                   new List<object>(), 0);
                        }
                    }
                    else
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError,
                                                               messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                    }
                }
                catch (Exception ex)
                {
                    // This catch only covers exceptions thrown while the request is being set up
                    // in this call. The outcome is the same ParamsError reply as for an empty
                    // MessageData.
                    Log.WriteLog(string.Format("处理 SDK_0x00000010 命令异常 原因：{0}", ex.Message), LogLevel.Error);
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.ParamsError,
                                                           messageBag.Head.OrderID, operatorLog, new List<object>(), 0);
                }
            }
        }

        /// <summary>
        /// 将授权集合转换成设备对应的授权字典集合
        /// </summary>
        /// <param name="cardAuthorizeList"></param>
        /// <returns></returns>
        public Dictionary<string, List<CardAuthorize>> ConvertToAuthorize(List<CardAuthorize_SDK> cardAuthorizeList)
        {
            // Builds a map from device IP to the CardAuthorize list for that device. A null or
            // empty input returns an empty map. An item is skipped when its device, door or card
            // lookup fails, or when its conversion returns null. Example: items A on the device at
            // IP X, B at IP Y and C at IP X give {X: [A, C], Y: [B]}, keeping input order within
            // each list.
            Dictionary<string, List<CardAuthorize>> resultDic = new Dictionary<string, List<CardAuthorize>>();

            if (cardAuthorizeList != null && cardAuthorizeList.Count > 0)
            {
                foreach (var authorizeItem in cardAuthorizeList)
                {
                    // ConvertToSDK turns the SDK item into a CardAuthorize. SDID and CardID are
                    // filled below, after all four lookups succeed.
                    CardAuthorize authorize = CardAuthorize_SDK.ConvertToSDK(authorizeItem);
                    var node = DeviceTree.Single.GetNode(authorizeItem.DeviceGuid);
                    var doorNode = DeviceTree.Single.GetNode(authorizeItem.DoorGuid);
                    var cardNode = CardHelper.Single.GetCardInfo(authorizeItem.CardNo);

                    if (node != null && doorNode != null && cardNode != null && authorize != null)
                    {
                        // SDID is the door's Tag. Later code treats SDID 1 to 4 as a single door
                        // bit and 0xFF as all four doors, and uses SDID - 1 as an index into
                        // OpenDoorTimeInterval.
                        authorize.SDID = (doorNode.ObjectInfo as Door).Tag;
                        authorize.CardID = cardNode.Identity.ID;

                        //只处理设备层说授权
                        if (BaseObject.IsSubclassOf(node.ObjectInfo.ObjectType, ObjectType.Device))
                        {
                            // The node is cast with as MJNetDevice, and its IP becomes the key
                            // that DeviceServerManager uses to find the server handler.
                            MJNetDevice device = node.ObjectInfo as MJNetDevice;
                            // The first authorization for an IP creates that IP's list, and later
                            // ones are appended to it.
                            if (!resultDic.ContainsKey(device.IP))
                            {
                                resultDic.Add(device.IP, new List<CardAuthorize>() { authorize });
                            }
                            else
                            {
                                resultDic[device.IP].Add(authorize);
                            }
                        }
                    }
                }
            }

            return resultDic;
        }

        /// <summary>
        /// For each IP, the cards' authorizations are merged into one AuthorizeCardInfo per card
        /// and completed with still-valid doors already stored for that controller. They are then
        /// written through Msg0xBL804060Handler, and accepted authorizations are saved to the
        /// database. resultAction gets the per-IP failures after the last IP. When HasLogin is
        /// false, neither the walk nor resultAction runs.
        /// </summary>
        private void AuthorizeForBH(YKTClientHandler yktClientHandler, YKTCommunication communicator,
                                    Dictionary<string, List<CardAuthorize>> authorizeDic,
                                    Action<Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>> resultAction)
        {
            // Entries are added only for failures: DeviceOffline, or OperatorFaild for the cards
            // the controller rejected. An IP where everything succeeded gets no entry.
            Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>> resultDic =
                new Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>();

            if (yktClientHandler.HasLogin)
            {
                string cardStr = string.Empty;
                // IPs are walked in the dictionary's enumeration order, one at a time.
                List<string> ipList = authorizeDic.Select(c => c.Key).ToList();

                CommFunction.AsynForeachList<string>(ipList, delegate(string ip, Action nextAction)
                {
                    BH804ServerHandler bhServerHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);

                    // m_authorizeCardInfo is rebuilt for each IP, and resultList collects that
                    // IP's failed authorizations.
                    List<AuthorizeCardInfo> m_authorizeCardInfo = new List<AuthorizeCardInfo>();
                    List<CardAuthorize> resultList = new List<CardAuthorize>();

                    (authorizeDic[ip]).ForEach(delegate(CardAuthorize c)
                    {
                        // Several authorizations for one card number are merged into a single
                        // entry. Example: card K with SDID 1 and then SDID 3 gives one entry with
                        // Authorize Door1|Door3, and slots 0 and 2 of OpenDoorTimeInterval are set
                        // from each item.
                        AuthorizeCardInfo tmpAuthorize = ConvertToAuthorizeCardInfo(c);
                        AuthorizeCardInfo existAuthorize = m_authorizeCardInfo.Find(d => d.CardNo == c.CardNo);
                        if (existAuthorize != null)
                        {
                            // OR-ing keeps every door already granted to the card in this request.
                            // Only the slot for the new door's SDID is copied.
                            existAuthorize.Authorize = existAuthorize.Authorize | tmpAuthorize.Authorize;
                            existAuthorize.OpenDoorTimeInterval[c.SDID - 1] = tmpAuthorize.OpenDoorTimeInterval[c.SDID - 1];
                        }
                        else
                        {
                            m_authorizeCardInfo.Add(tmpAuthorize);
                        }
                    });
                    // cardStr is shared across IPs, so it is cleared before each IP's list is
                    // built.
                    cardStr = string.Empty;
                    // Each card number is quoted for the SQL IN list: backslashes are doubled,
                    // single quotes are doubled, and a null becomes an empty string. Example: 123
                    // and O'K give '123','O''K',. The Substring below removes the trailing comma.
                    m_authorizeCardInfo.ForEach(c => { cardStr += string.Format("'{0}',", (c.CardNo ?? string.Empty).Replace("\\", "\\\\").Replace("'", "''")); });
                    cardStr = cardStr.Substring(0, cardStr.Length - 1);

                    //没有取到授权对象
                    if (bhServerHandler == null || !bhServerHandler.IsConnect)
                    {
                        // For an offline or missing controller, every authorization for this IP is
                        // reported as DeviceOffline and nothing is written or saved.
                        resultDic.Add(ip,
                                      new Tuple<YKTResultCode, List<CardAuthorize>>(
                                          YKTResultCode.DeviceOffline, authorizeDic[ip]));
                        nextAction.Invoke();
                        return;
                    }
                    // The query returns the stored authorizations for these cards on every device.
                    // The callback below narrows them to this controller.
                    string tmpCardSqlString = string.Format(@"  select * from CardAuthorize where CardNo IN ({0})", cardStr);

                    // devDic maps a card number to its stored rows, each kept with its device
                    // type, device ID and SDID.
                    Dictionary<string,List<QueryDoorTag>> devDic = new Dictionary<string, List<QueryDoorTag>>();

                    DBHandler.Single.DBService.ExcuteSqlQuery(tmpCardSqlString,
                        delegate(DataTable dataTable, Exception exception)
                        {
                            if (exception == null)
                            {
                                if(dataTable != null && dataTable.Rows.Count>0)
                                {
                                    foreach (DataRow dataRow in dataTable.Rows)
                                    {
                                        //设备ID
                                        var devId = DBHelper.GetData<int>(dataRow["DeviceID"]);

                                        var devType = DBHelper.GetData<ObjectType>(dataRow["DeviceTypeID"]);

                                        var cardNo = DBHelper.GetData<string>(dataRow["CardNo"]);

                                        var sdid = DBHelper.GetData<int>(dataRow["SDID"]);

                                        CardAuthorize authorize = new CardAuthorize();
                                        // FillObject loads the full stored authorization from the
                                        // row, including its AuthorizeParams, which are checked
                                        // below for validity time.
                                        authorize.FillObject(dataRow, null);

                                        if (devDic.ContainsKey(cardNo))
                                        {
                                            devDic[cardNo].Add(new QueryDoorTag(authorize,devType,devId,sdid));
                                        }
                                        else
                                        {
                                            devDic.Add(cardNo, new List<QueryDoorTag>(){new QueryDoorTag(authorize,devType,devId,sdid)});
                                        }
                                    }
                                }

                                // For each merged card, doors stored for this same controller are
                                // folded into the write. Rows match when
                                // IdentityGUID(DeviceTypeID, DeviceID, 0) equals the handler's
                                // device identity.
                                m_authorizeCardInfo.ForEach(c =>
                                {
                                    if (devDic.ContainsKey(c.CardNo))
                                    {
                                        var tmpList = devDic[c.CardNo];

                                        // FindAll returns an empty list rather than null when
                                        // nothing matches, so the loop then simply does nothing.
                                        var findList =
                                            tmpList.FindAll(e => bhServerHandler.Device.Identity == new IdentityGUID(e.Type, e.ID, 0));
                                        if (findList != null)
                                        {
                                            foreach (var queryDoorTag in findList)
                                            {
                                                //取门禁组授权
                                                var doorAuthorize = ConverToOpenDoorAuthorize(queryDoorTag.SDID);

                                                // A stored door is taken in only if it adds a bit
                                                // the card lacks. Example: Authorize Door1 and a
                                                // stored SDID of 2 give old 1 and new 1|2. Since the
                                                // values differ, the stored door can be added.
                                                var m_oldValue = (int)c.Authorize;
                                                var m_newValue = (int)(c.Authorize | doorAuthorize);

                                                // The stored row must also have BL parameters whose
                                                // ValidityTime has not passed. Expired stored doors
                                                // are left out of the write.
                                                if (m_oldValue != m_newValue
                                                    && queryDoorTag.Authorize.AuthorizeParams is BLAuthorizeParamsInfo
                                                    && (queryDoorTag.Authorize.AuthorizeParams as BLAuthorizeParamsInfo).ValidityTime >= DateTime.Now)
                                                {
                                                    // The stored row gets the parameters of this IP's
                                                    // first requested authorization. It is then appended
                                                    // to authorizeDic[ip], so it is saved again with
                                                    // those parameters after the write.
                                                    queryDoorTag.Authorize.AuthorizeParams =
                                                        authorizeDic[ip][0].AuthorizeParams;
                                                    authorizeDic[ip].Add(queryDoorTag.Authorize);
                                                    // Updating c.Authorize here means a later stored row
                                                    // for the same door no longer changes the value and
                                                    // is not appended twice.
                                                    c.Authorize |= doorAuthorize;
                                                }
                                            }
                                        }
                                    }
                                });

                                //写入门禁组
                                bhServerHandler.Msg0xBL804060Handler(m_authorizeCardInfo,
                                                                     delegate(YKTResultCode resultCode,
                                                                              List<AuthorizeCardInfo> errorList)
                                                                     {
                                                                         // When an error list is returned, cards named in it
                                                                         // are reported as OperatorFaild. Those cards are
                                                                         // then skipped when saving to the database, so the
                                                                         // database only records what the controller
                                                                         // accepted.
                                                                         if (errorList != null )
                                                                         {
                                                                              // Every authorization for each rejected card is
                                                                              // collected with FindAll, including the stored ones
                                                                              // appended above.
                                                                              errorList.ForEach(c =>
                                                                              {
                                                                                  var tmp = authorizeDic[ip].FindAll(
                                                                                      d => d.CardNo == c.CardNo);
                                                                                  if (tmp != null)
                                                                                  {
                                                                                      resultList.AddRange(tmp);
                                                                                  }
                                                                              });
                                                                             

                                                                             // The OperatorFaild entry is added only when at
                                                                             // least one authorization failed and the IP has no
                                                                             // entry yet.
                                                                             if (!resultDic.ContainsKey(ip)&&resultList.Count>0)
                                                                             {
                                                                                 resultDic.Add(ip,
                                                                                               new Tuple
                                                                                                   <YKTResultCode,
                                                                                                   List
                                                                                                   <CardAuthorize>>(
                                                                                                   YKTResultCode.
                                                                                                       OperatorFaild,
                                                                                                   resultList));
                                                                             }
                                                                             // Authorizations are saved one at a time, skipping
                                                                             // any whose card is in errorList. A failed save is
                                                                             // logged and the walk continues. The next IP starts
                                                                             // only after the last save.
                                                                             CommFunction.AsynForeachList<CardAuthorize>(
                                                                                 authorizeDic[ip],
                                                                                 delegate(
                                                                                     CardAuthorize tmpAuthorize,
                                                                                     Action nextAction2)
                                                                                 {
                                                                                     var existAuthorize = errorList.Find(
                                                                                         c =>
                                                                                         c.CardNo ==
                                                                                         tmpAuthorize.CardNo);
                                                                                     if (existAuthorize == null)
                                                                                     {
                                                                                         CardAuthorize.AddCardAuthorize(
                                                                                             tmpAuthorize, (dbOK) =>
                                                                                             {
                                                                                                 if (!dbOK)
                                                                                                 {
                                                                                                     Log.WriteLog(
                                                                                                         string.Format(
                                                                                                             "添加/更新人员授权失败 人员：{0} 卡号：{1}",
                                                                                                             tmpAuthorize.PersonnelName,
                                                                                                             tmpAuthorize.CardNo),LogLevel.Error);
                                                                                                 }
                                                                                                 nextAction2.Invoke();
                                                                                             });
                                                                                     }
                                                                                     else
                                                                                     {
                                                                                         nextAction2.Invoke();
                                                                                     }
                                                                                 }, () =>
                                                                                        {
                                                                                            nextAction.Invoke();
                                                                                        });
                                                             
                                                                         }
                                                                         else if (!resultDic.ContainsKey(ip) &&
                                                                                  m_authorizeCardInfo.Count > 0)
                                                                         {
                                                                             //授权下载超时的授权
                                                                             m_authorizeCardInfo.ForEach(c =>
                                                                             {
                                                                                 // A null error list reports every merged card as
                                                                                 // DeviceOffline, one authorization per card (Find
                                                                                 // returns the first match). Nothing is saved to the
                                                                                 // database on this path.
                                                                                 var tmp = authorizeDic[ip].Find(
                                                                                     d => d.CardNo == c.CardNo);
                                                                                 if (tmp != null)
                                                                                 {
                                                                                     resultList.Add(tmp);
                                                                                 }
                                                                             });

                                                                             resultDic.Add(ip,
                                                                                           new Tuple
                                                                                               <YKTResultCode,
                                                                                               List<CardAuthorize>>(
                                                                                               YKTResultCode.
                                                                                                   DeviceOffline,
                                                                                               resultList));
                                                                             nextAction.Invoke();
                                                                         }
                                                                         else
                                                                         {
                                                                             // This is reached when the error list is null and
                                                                             // either an entry already exists or no cards were
                                                                             // merged. The walk moves on without saving.
                                                                             nextAction.Invoke();
                                                                         }
                                                                     });
                                }
                                else
                                {
                                    // When the card query fails, nothing is written to this
                                    // controller, no result entry is added, and the walk moves on.
                                    Log.WriteLog("授权时数据库错误！", LogLevel.Error);
                                    nextAction.Invoke();
                                }
                            }, false);
                }, delegate()
                {
                    resultAction.Invoke(resultDic);
                });
            }
        }

        /// <summary>
        /// STD协议下 卡授权对象转换为门禁授权对象
        /// </summary>
        /// <param name="cardAuthorize"></param>
        /// <returns></returns>
        private AuthorizeCardInfo ConvertToAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            // Builds the controller record for one card on one door, and requires AuthorizeParams
            // to be a BLAuthorizeParamsInfo. Example: SDID 3 with an interval of 5 gives Authorize
            // Door3 and slot 2 set to 5.
            BLAuthorizeParamsInfo blParameter = cardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo;
            OpenDoorAuthorize doorAuthorize = default(OpenDoorAuthorize);

            // SDID 1 to 4 selects one door bit and 0xFF selects all four. Any other value leaves
            // the default, which sets no door bit.
            switch (cardAuthorize.SDID)
            {
                case 0xFF:
                    doorAuthorize = OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
                    break;
                case 1:
                    doorAuthorize = OpenDoorAuthorize.Door1;
                    break;
                case 2:
                    doorAuthorize = OpenDoorAuthorize.Door2;
                    break;
                case 3:
                    doorAuthorize = OpenDoorAuthorize.Door3;
                    break;
                case 4:
                    doorAuthorize = OpenDoorAuthorize.Door4;
                    break;
            }
            AuthorizeCardInfo result = new AuthorizeCardInfo();
            result.CardNo = cardAuthorize.CardNo;
            result.Password = cardAuthorize.Password;
            result.TermOfValidity = blParameter.ValidityTime;
            // The cast keeps only the low 16 bits of OpenDoorCount when the count exceeds ushort
            // range in an unchecked context.
            result.Frequency = (ushort)blParameter.OpenDoorCount;
            result.Authorize = doorAuthorize;
            result.Privilege = (AuthorizePrivilege)blParameter.Privilege;
            result.Status = (AuthorizeStatus)blParameter.Status;
            result.HolidayLimit = blParameter.HolidayLimit;

            // For all doors, every interval slot is set to 1 and the parameter's interval is
            // ignored. A single door sets only slot SDID - 1.
            if (cardAuthorize.SDID == 0xFF)
            {
                for (int i = 0; i < result.OpenDoorTimeInterval.Count; i++)
                {
                    result.OpenDoorTimeInterval[i] = 1;
                }
            }
            else
            {
                result.OpenDoorTimeInterval[cardAuthorize.SDID - 1] = (byte)blParameter.OpenDoorTimeInterval;
            }

            return result;
        }

        /// <summary>
        /// Uses the same SDID-to-door-bit mapping as ConvertToAuthorizeCardInfo. It is applied to
        /// SDIDs read from stored database rows.
        /// </summary>
        private OpenDoorAuthorize ConverToOpenDoorAuthorize(int sdid)
        {
            OpenDoorAuthorize doorAuthorize = default(OpenDoorAuthorize);

            switch (sdid)
            {
                case 0xFF:
                    doorAuthorize = OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
                    break;
                case 1:
                    doorAuthorize = OpenDoorAuthorize.Door1;
                    break;
                case 2:
                    doorAuthorize = OpenDoorAuthorize.Door2;
                    break;
                case 3:
                    doorAuthorize = OpenDoorAuthorize.Door3;
                    break;
                case 4:
                    doorAuthorize = OpenDoorAuthorize.Door4;
                    break;
            }
            return doorAuthorize;
        }

        /// <summary>
        /// For each IP, every authorization is sent through the S7 server handler and then saved to
        /// the database. resultAction gets the per-IP dictionary after the last IP. When HasLogin
        /// is false, neither the walk nor resultAction runs.
        /// </summary>
        private void AuthorizeForS7(YKTClientHandler yktClientHandler, YKTCommunication communicator,
                                    Dictionary<string, List<CardAuthorize>> authorizeDic,
                                    Action<Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>> resultAction)
        {
            // This dictionary holds DeviceOffline for unreachable controllers and an OK entry for
            // each connected IP.
            Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>> resultDic =
                new Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>();

            if (yktClientHandler.HasLogin)
            {
                // IPs are handled one at a time, in the dictionary's enumeration order.
                List<string> ipList = authorizeDic.Select(c => c.Key).ToList();

                CommFunction.AsynForeachList<string>(ipList, delegate(string ip, Action nextAction)
                {
                    List<CardAuthorize> cardAuthorizeList = authorizeDic[ip];
                    // The server handler is looked up by the same IP string used as the key in
                    // ConvertToAuthorize.
                    OS_S7ServerHandler s7ServerHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(ip);
                    //没有取到授权对象
                    if (s7ServerHandler == null || !s7ServerHandler.IsConnect)
                    {
                        // An offline IP gets DeviceOffline with its whole list. Nothing is sent or
                        // saved for it.
                        if (!resultDic.ContainsKey(ip))
                        {
                            resultDic.Add(ip,
                                          new Tuple<YKTResultCode, List<CardAuthorize>>(
                                              YKTResultCode.DeviceOffline, cardAuthorizeList));
                        }
                        nextAction.Invoke();
                        return;
                    }

                    // Authorizations for one IP are sent one after another. Each send's callback
                    // invokes nextAction2 to move on.
                    CommFunction.AsynForeachList<CardAuthorize>(cardAuthorizeList, delegate(CardAuthorize authorizeInfo, Action nextAction2)
                    {
                        // The card type comes from the first item's S7AuthorizeParamsInfo and is
                        // used for every item in the list. Main selects 0x20, User 0x21 and
                        // NumOfTime 0x22.
                        UserCardTypeS7 userCardType =
                            (UserCardTypeS7)
                            (cardAuthorizeList[0].AuthorizeParams as S7AuthorizeParamsInfo).AuthorizeType;

                        // A new resultList is made for each item. An error code from the device
                        // adds the item to it.
                        List<CardAuthorize> resultList = new List<CardAuthorize>();
                        // The current thread pauses for 5 ms before each send and for 10 ms after
                        // it is issued.
                        Thread.Sleep(5);
                        switch (userCardType)
                        {
                            case UserCardTypeS7.Main:
                                s7ServerHandler.Msg0x00000020Handler(authorizeInfo,
                                delegate(YKTResultCode resultCode)
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultList.Add(authorizeInfo);
                                    }
                                    nextAction2.Invoke();
                                });
                                break;
                            case UserCardTypeS7.User:
                                s7ServerHandler.Msg0x00000021Handler(authorizeInfo,
                                delegate(YKTResultCode resultCode)
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultList.Add(authorizeInfo);
                                    }
                                    nextAction2.Invoke();
                                });
                                break;
                            case UserCardTypeS7.NumOfTime:
                                s7ServerHandler.Msg0x00000022Handler(authorizeInfo,
                                delegate(YKTResultCode resultCode)
                                {
                                    if (YKTResultCodeHelper.IsError(resultCode))
                                    {
                                        resultList.Add(authorizeInfo);
                                    }
                                    nextAction2.Invoke();
                                });
                                break;
                        }
                        Thread.Sleep(10);

                        // Only the first item to get here adds the entry for this IP, with
                        // OK.
                        if (!resultDic.ContainsKey(ip))
                        {
                            resultDic.Add(ip,
                                          new Tuple<YKTResultCode, List<CardAuthorize>>(
                                              YKTResultCode.OK, resultList));
                        }
                    }, delegate()
                    {
                        // Every authorization for this IP is saved, whatever the device returned.
                        // A failed save is logged and the walk continues, and the next IP starts
                        // after the last save.
                        CommFunction.AsynForeachList<CardAuthorize>(authorizeDic[ip],
                        delegate(CardAuthorize tmpAuthorize, Action nextAction3)
                        {
                            CardAuthorize.AddCardAuthorize(tmpAuthorize,
                                                           delegate(bool dbOK)
                                                           {
                                                               if (!dbOK)
                                                               {
                                                                   Log.WriteLog(
                                                                       string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}",
                                                                                     tmpAuthorize.PersonnelName,
                                                                                     tmpAuthorize.CardNo), LogLevel.Error);
                                                               }
                                                               nextAction3.Invoke();
                                                           });
                        }, delegate()
                        {
                            nextAction.Invoke();
                        });
                    });
                }, delegate()
                {
                    resultAction.Invoke(resultDic);
                });
            }
        }

        /// <summary>
        /// Keeps the authorizations for cards that are new or already belong to this person. Each
        /// missing card is created through CreateObject under CardManager 1. Example: for person 7,
        /// card A not found, B owned by 7 and C owned by 9 give [A, B], and A is created.
        /// </summary>
        private void CreateCardObject(YKTClientHandler yktClientHandler, YKTCommunication communicator, int personnel, List<CardAuthorize_SDK> authorizeList, Action<List<CardAuthorize_SDK>> resultAction)
        {
            // tmpList collects the kept authorizations in walk order and is passed to resultAction
            // when the walk ends.
            List<CardAuthorize_SDK> tmpList = new List<CardAuthorize_SDK>();

            CommFunction.AsynForeachList<CardAuthorize_SDK>(authorizeList, delegate(CardAuthorize_SDK authorize, Action nextAction)
            {
                
                // The card is looked up by number only. An existing card is checked for its owner,
                // not recreated.
                var existingCardNode =  CardHelper.Single.GetCardInfo(authorize.CardNo); 
                //卡不存在，自动创建门卡信息
                if (existingCardNode == null)
                {
                    // The new card is named after its number, linked to the person, and given the
                    // fixed CardType and CardState values shown.
                    var card = BaseObject.Create(ObjectType.Card) as Card;
                    card.Name = authorize.CardNo;
                    card.CardNo = authorize.CardNo;
                    card.CardType = 1;
                    card.CardState = 2;
                    card.Remark = string.Empty;
                    card.PersonnelID = personnel;
                    //卡对象创建
                    yktClientHandler.CreateObject(new IdentityGUID(ObjectType.CardManager, 1, 0), card,
                        delegate(YKTResultCode createResultCode, BaseObject createEntity)
                        {
                            // A failed creation is only logged and the walk moves on. The
                            // authorization stays in tmpList either way.
                            if (YKTResultCodeHelper.IsError(createResultCode))
                            {
                                Log.WriteLog("SDK创建卡对象失败 原因：" + LanguageManager.GetString(createResultCode), LogLevel.Error);
                            }
                            nextAction.Invoke();
                        });
                    // The authorization is added right after the create request is issued, not
                    // from inside its callback.
                    tmpList.Add(authorize);
                }
                else
                {
                    var oldCard = existingCardNode.ObjectInfo as Card;
                    // A card owned by another person is dropped from the list without any log
                    // entry.
                    if (oldCard.PersonnelID == personnel)
                    {
                        tmpList.Add(authorize);
                    }
                    nextAction.Invoke();
                }
                
            }, delegate()
            {
                // This runs after every item has invoked nextAction, including those waiting on
                // card creation.
                resultAction.Invoke(tmpList);
            });
        }
    }
}
