/*
 * Handles a public command that grants a card access to a door, creating the person and card
 * records when needed. Analyze turns the JSON request into CurrentParams, and ExcuteCmd then
 * settles who holds the card. That holder is a new person and card when PersonnelID is 0, the
 * owner found by card number, or an existing person whose bound card is kept, added or replaced.
 * Every path ends in one shared grant step, which looks up the door, picks a controller handler by
 * the door's parent type, sends the grant and then saves it. BindPersonnel, BindCard and
 * CurrentDoor are filled along the way and read by CreateCardAuthorize, so all three must be set
 * before a record is built. Results come back through the resultAction callback, not a return
 * value.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.Communication;
using Selnetix.Language;
using System;
using System.Text;
using Selnetix.YKT.Windows;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// One command object per request; its properties hold state that the asynchronous callbacks
    /// fill in and CreateCardAuthorize reads, so overlapping runs on one instance would share these
    /// values.
    /// </summary>
    public class AddAuthorize : BaseCmdInfo
    {
        #region Public Property
        /// <summary>
        /// Read throughout ExcuteCmd for TypeID, ID, CardNo, PersonnelID and Name, and by
        /// CreateCardAuthorize for Password.
        /// </summary>
        public AuthorizeParam CurrentParams
        {
            get;
            set;
        }

        /// <summary>
        /// Person the grant or revoke is for; set by the grant step and by DelAuthorize just before
        /// a record is built, and it supplies the record's name and personnel ID.
        /// </summary>
        public Personnel BindPersonnel
        {
            get;
            set;
        }

        /// <summary>
        /// Door found by the lookup in the grant or revoke step; its Tag becomes the record's SDID.
        /// </summary>
        public Door CurrentDoor
        {
            get;
            set;
        }

        /// <summary>
        /// Card being granted or revoked; it supplies the card ID and card number for the record.
        /// </summary>
        public Card BindCard
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Passes the raw command info to the base class; the properties stay null until Analyze
        /// and ExcuteCmd set them.
        /// </summary>
        public AddAuthorize(CmdInfo info)
            : base(info)
        {

        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Identifies this handler as the AddAuthorize command; the same key also appears in the
        /// log messages below.
        /// </summary>
        public override PublicCmdKey Key
        {
            get { return PublicCmdKey.AddAuthorize; }
        }

        /// <summary>
        /// Parses the JSON payload into CurrentParams. When parsing fails or gives null,
        /// CurrentParams keeps its previous value, which is null on a fresh instance, so ExcuteCmd
        /// then answers OperatorFaild.
        /// </summary>
        public override void Analyze(string value)
        {
            try
            {
                // Deserializes into AuthorizeParam; a result of any other type becomes null
                // through the as cast below.
                var obj = JsonHelper.ToObject(value, typeof(AuthorizeParam));
                if (obj != null)
                {
                    CurrentParams = obj as AuthorizeParam;
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller sees no error until
                // ExcuteCmd runs.
                Log.WriteLog(string.Format("解析公开命令类型：{0}，值：{1} 异常， 原因：{2}", Key, value, ex.Message), LogLevel.Info);
            }
        }

        /// <summary>
        /// Each branch below ends either in a direct resultAction call or in a further asynchronous
        /// step that makes one.
        /// </summary>
        public override void ExcuteCmd(Action<YKTResultCode> resultAction)
        {
            try
            {
                // CurrentParams is null when Analyze was never called or its parse failed.
                if (CurrentParams != null)
                {
                    #region 授权和删除授权处理
                    // This is the shared grant step used by every personnel path. The chosen
                    // person and card reach CreateCardAuthorize only through the BindPersonnel and
                    // BindCard properties set here.
                    Action<Personnel, Card> authorizeAction = (personnel2, cardInfo2) =>
                    {
                        BindPersonnel = personnel2;
                        BindCard = cardInfo2;
                        // Only the Door target type is handled. Any other TypeID falls through
                        // to default, which answers ParamsError.
                        switch ((ObjectType)CurrentParams.TypeID)
                        {
                            case ObjectType.Door: //直接授权门
                                {
                                    //是否有门节点
                                    var doorID = new IdentityGUID(ObjectType.Door, CurrentParams.ID);
                                    // Looks up the door by type and the requested ID; a null
                                    // result, for example an ID with no door, ends in ParamsError.
                                    GetObject(doorID, (resultCode, getObj) =>
                                    {
                                        Log.WriteLog("正在获取设备", LogLevel.Info);
                                        if (getObj != null)
                                        {
                                            Log.WriteLog("获取到设备 标识：" + getObj.Identity.ToString(), LogLevel.Info);
                                            CurrentDoor = getObj as Door;
                                            // The door's parent is its controller. A DK402 parent
                                            // uses DK402ServerHandler and any other parent type
                                            // uses SP_DK402ServerHandler; the grant, save and
                                            // error handling are otherwise the same.
                                            if (getObj.Parent.TypeID == ObjectType.DK402)
                                            {
                                                // Null when no service handler exists for this
                                                // controller identity, which ends in ParamsError.
                                                var dev = GetDevServiceHandler<DK402ServerHandler>(getObj.Parent);
                                                if (dev != null)
                                                {
                                                    var cardAuthorize = CreateCardAuthorize(getObj.Parent, getObj.Identity);
                                                    // The device is updated first and the database
                                                    // second. The record is saved only after the
                                                    // controller accepts it, so a device failure leaves
                                                    // no database row. A database failure after a device
                                                    // success is reported as DBError, while the grant
                                                    // stays on the device.
                                                    dev.Msg0x00040201Handler(cardAuthorize, resultCode2 =>
                                                        {
                                                            // Any non-OK device result is passed back unchanged
                                                            // and nothing is saved.
                                                            if (YKTResultCodeHelper.IsOK(resultCode2))
                                                            {
                                                                // Saves the grant record; dbOK carries only success
                                                                // or failure, mapped to OK or DBError.
                                                                CardAuthorize.AddCardAuthorize(cardAuthorize, dbOK =>
                                                                {
                                                                    if (dbOK)
                                                                    {
                                                                        resultAction(YKTResultCode.OK);
                                                                    }
                                                                    else
                                                                    {
                                                                        resultAction(YKTResultCode.DBError);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                resultAction(resultCode2);
                                                            }
                                                        });
                                                }
                                                else
                                                {
                                                    Log.WriteLog("未获取到设备处理器", LogLevel.Info);
                                                    resultAction(YKTResultCode.ParamsError);
                                                }
                                            }
                                            else
                                            {
                                                // Same flow as the DK402 branch, with extra log
                                                // lines around the device call.
                                                var dev = GetDevServiceHandler<SP_DK402ServerHandler>(getObj.Parent);
                                                if (dev != null)
                                                {
                                                    Log.WriteLog("执行授权命令", LogLevel.Info);
                                                    var cardAuthorize = CreateCardAuthorize(getObj.Parent, getObj.Identity);
                                                    dev.Msg0x00040201Handler(cardAuthorize, resultCode2 =>
                                                        {
                                                            if (YKTResultCodeHelper.IsOK(resultCode2))
                                                            {
                                                                Log.WriteLog("执行授权成功", LogLevel.Info);
                                                                CardAuthorize.AddCardAuthorize(cardAuthorize, dbOK =>
                                                                {
                                                                    if (dbOK)
                                                                    {
                                                                        resultAction(YKTResultCode.OK);
                                                                    }
                                                                    else
                                                                    {
                                                                        resultAction(YKTResultCode.DBError);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                // LanguageManager turns the result code into
                                                                // readable text for the log only; the caller still
                                                                // receives the raw code.
                                                                Log.WriteLog("执行授权失败 原因：" + LanguageManager.GetString(resultCode2), LogLevel.Info);
                                                                resultAction(resultCode2);
                                                            }
                                                        });
                                                }
                                                else
                                                {
                                                    Log.WriteLog("未获取到设备处理器", LogLevel.Info);
                                                    resultAction(YKTResultCode.ParamsError);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            resultAction(YKTResultCode.ParamsError);
                                        }
                                    });
                                }
                                break;
                            default:
                                // Reached for any TypeID other than Door, after BindPersonnel and
                                // BindCard have already been set.
                                resultAction(YKTResultCode.ParamsError);
                                break;
                        }
                    };

                    // DelAuthorize is wrapped as a delegate so the card-change path can revoke the
                    // old card before deleting it.
                    Action<Personnel, Card, Action<YKTResultCode>> unAuthorizeAction = DelAuthorize;
                    #endregion

                    // Looks up the card number first. The callback gets the card record and its
                    // owner, either of which may be null, and all person handling happens inside
                    // it.
                    Card.GetCardInfo(CurrentParams.CardNo, (cardInfo, personnel) =>
                    {
                        // PersonnelID 0 means the request asks for a new person built from Name
                        // and CardNo; any other value points at an existing person.
                        if (CurrentParams.PersonnelID == 0)
                        {
                            Log.WriteLog("添加新用户", LogLevel.Info);
                            // A new person needs a non-blank name and a card number that is at
                            // least six characters long and not yet on record. For example, CardNo
                            // "12345" has length 5 and is rejected with ParamsError before
                            // anything is created.
                            if (string.IsNullOrWhiteSpace(CurrentParams.Name) || cardInfo != null || string.IsNullOrWhiteSpace(CurrentParams.CardNo) || CurrentParams.CardNo.Length < 6)
                            {
                                resultAction(YKTResultCode.ParamsError);
                            }
                            else
                            {
                                // Creation runs in order: person, then card, then grant, each
                                // started from the previous step's success callback. A failure
                                // returns that step's code and skips the rest, leaving records
                                // made by earlier steps in place.
                                var personnelToCreate = BaseObject.Create(ObjectType.Personnel) as Personnel;
                                personnelToCreate.Name = CurrentParams.Name;
                                // New people are placed under organization node 1.
                                personnelToCreate.Parent = new IdentityGUID(ObjectType.Organize, 1);
                                // Gives the new person a portrait buffer of a single zero byte.
                                personnelToCreate.HeadPortraitBuff = new byte[1];
                                CreateObject(new IdentityGUID(ObjectType.Organize, 1), personnelToCreate, (resultCode, newPersonnel) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // The card is an IC card marked Used and linked to the new
                                        // person through PersonnelID, then created under card
                                        // manager node 1.
                                        var card = BaseObject.Create(ObjectType.Card) as Card;
                                        card.Name = CurrentParams.CardNo;
                                        card.CardNo = CurrentParams.CardNo;
                                        card.CardType = (int)CardType.IC;
                                        card.CardState = (int)CardState.Used;
                                        card.PersonnelID = newPersonnel.ID;
                                        CreateObject(new IdentityGUID(ObjectType.CardManager, 1), card, (resultCode2, newCard) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode2))
                                            {
                                                // The created objects come back as base types and
                                                // are cast for the grant step.
                                                authorizeAction(newPersonnel as Personnel, newCard as Card);
                                            }
                                            else
                                            {
                                                resultAction(resultCode2);
                                            }

                                        });
                                    }
                                    else
                                    {
                                        resultAction(resultCode);
                                    }

                                });
                            }
                        }
                        else
                        {
                            Log.WriteLog("修改用户", LogLevel.Info);
                            // When the card number is already on record with an owner, that owner
                            // and card are granted directly. In this case the grant uses the owner
                            // as found, whatever PersonnelID holds.
                            if (personnel != null && cardInfo != null)
                            {
                                //执行授权
                                authorizeAction(personnel, cardInfo);
                            }
                            else
                            {
                                // Otherwise the person is looked up by PersonnelID in the
                                // personnel tree; finding no node ends in ParamsError.
                                var getNode = PersonnelTree.Single.GetNode(CurrentParams.PersonnelID);
                                if (getNode != null)
                                {
                                    //判断是否存在未知卡号
                                    var getCardList = CardHelper.Single.GetBindingCardInfo(CurrentParams.PersonnelID);
                                    // Only the first card bound to the person is compared with the
                                    // requested card number.
                                    if (getCardList != null && getCardList.Count > 0)
                                    {
                                        //是否一致
                                        if (getCardList[0].CardNo == CurrentParams.CardNo)
                                        {
                                            // Same number: the existing binding is kept and only
                                            // the grant is sent.
                                            authorizeAction(getNode.ObjectInfo as Personnel, getCardList[0]);
                                        }
                                        else
                                        {
                                            //删除授权
                                            //先解除授权
                                            unAuthorizeAction(getNode.ObjectInfo as Personnel, getCardList[0], unAuthorizeResult =>
                                            {
                                                // A different number replaces the old card. The old
                                                // card is revoked on the door's controller, its
                                                // record is deleted, and then a new card is created
                                                // and granted, each step only after the previous one
                                                // reports OK.
                                                if (YKTResultCodeHelper.IsOK(unAuthorizeResult))
                                                {
                                                    //删除卡号
                                                    DeleteObject(getCardList[0].Identity, (resultCode4, delObj) =>
                                                    {
                                                        if (YKTResultCodeHelper.IsOK(resultCode4))
                                                        {
                                                            // The new number must not already belong to another
                                                            // card. If it does, the request fails with
                                                            // ParamsError after the old card has already been
                                                            // revoked and deleted.
                                                            var addCardInfo = CardHelper.Single.GetCardInfo(CurrentParams.CardNo);
                                                            if (addCardInfo == null)
                                                            {
                                                                var card = BaseObject.Create(ObjectType.Card) as Card;
                                                                card.Name = CurrentParams.CardNo;
                                                                card.CardNo = CurrentParams.CardNo;
                                                                card.CardType = (int)CardType.IC;
                                                                card.CardState = (int)CardState.Used;
                                                                // The replacement card is bound to the person found
                                                                // in the tree, with the same IC type and Used state
                                                                // as other new cards.
                                                                card.PersonnelID = getNode.ObjectInfo.ID;
                                                                CreateObject(new IdentityGUID(ObjectType.CardManager, 1), card, (resultCode2, newCard) =>
                                                                {
                                                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                                                    {
                                                                        authorizeAction(getNode.ObjectInfo as Personnel, newCard as Card);
                                                                    }
                                                                    else
                                                                    {
                                                                        resultAction(resultCode2);
                                                                    }
                                                                });
                                                            }
                                                            else
                                                            {
                                                                resultAction(YKTResultCode.ParamsError);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            resultAction(resultCode4);
                                                        }
                                                    });
                                                }
                                                else
                                                {
                                                    // A failed revoke stops the replacement, so the old
                                                    // card keeps its record.
                                                    resultAction(unAuthorizeResult);
                                                }
                                            });
                                        }
                                    }
                                    else
                                    {
                                        //增加卡号并授权
                                        var card = BaseObject.Create(ObjectType.Card) as Card;
                                        // A person with no bound card gets a new card with the
                                        // requested number, followed by the grant.
                                        card.Name = CurrentParams.CardNo;
                                        card.CardNo = CurrentParams.CardNo;
                                        card.CardType = (int)CardType.IC;
                                        card.CardState = (int)CardState.Used;
                                        card.PersonnelID = getNode.ObjectInfo.ID;
                                        CreateObject(new IdentityGUID(ObjectType.CardManager, 1), card, (resultCode2, newCard) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode2))
                                            {
                                                authorizeAction(getNode.ObjectInfo as Personnel, newCard as Card);
                                            }
                                            else
                                            {
                                                resultAction(resultCode2);
                                            }

                                        });
                                    }
                                }
                                else
                                {
                                    Log.WriteLog("未获取人员节点 ID：" + CurrentParams.PersonnelID, LogLevel.Info);
                                    resultAction(YKTResultCode.ParamsError);
                                }
                            }

                        }

                    });
                }
                else
                {
                    Log.WriteLog(string.Format("执行命令失败 类型：{0}， 原因：参数对象为空", Key), LogLevel.Info);
                    resultAction(YKTResultCode.OperatorFaild);
                }
            }
            catch (Exception ex)
            {
                // JsonHelper.ToJson records the parameters that were in use when the exception was
                // thrown.
                Log.WriteLog(string.Format("执行命令 类型：{0} 异常，原因：{1}，数据：{2}", Key, ex.Message, JsonHelper.ToJson(CurrentParams)), LogLevel.Info);
                // Any exception raised while this method runs is reported as OperatorFaild,
                // including one from a callback invoked before the method returns.
                resultAction(YKTResultCode.OperatorFaild);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds the grant or revoke record from BindPersonnel, BindCard and CurrentDoor, so all
        /// three must be set before this is called. Access is fixed to a user card, holiday limit on
        /// and no time group barred (PermissionLimit holds the barred group bits). The request password goes into AuthorizeParams,
        /// while the record's own Password field is always set to 0.
        /// </summary>
        public CardAuthorize CreateCardAuthorize(IdentityGUID devGuid, IdentityGUID doorGuid)
        {
            var cardAuthorize = new CardAuthorize();
            var authorizeParams = new DKAuthorizeParamsInfo();
            authorizeParams.AuthorizeType = (int)Selnetix.Mellatro.Struct.CardUserType.User;
            authorizeParams.HolidayLimit = (int)Selnetix.Mellatro.Struct.UseType.Yes;
            authorizeParams.PermissionLimit = 0;
            authorizeParams.Password = CurrentParams.Password;

            // PersonnelName and PersonnelID come from BindPersonnel, and CardID and CardNo from
            // BindCard. A null in either throws, and ExcuteCmd's catch turns that into
            // OperatorFaild when it happens before ExcuteCmd returns.
            cardAuthorize.PersonnelName = BindPersonnel.Name;
            cardAuthorize.AuthorizeParams = authorizeParams;
            cardAuthorize.DeviceGuid = devGuid;
            cardAuthorize.DoorGuid = doorGuid;
            cardAuthorize.PersonnelID = BindPersonnel.ID;
            cardAuthorize.CardID = BindCard.ID;
            cardAuthorize.CardNo = BindCard.CardNo;
            cardAuthorize.Password = 0;
            // The door's Tag value is copied unchanged into SDID.
            cardAuthorize.SDID = CurrentDoor.Tag;

            return cardAuthorize;
        }

        /// <summary>
        /// Sends the revoke message for the same door and controller rules used by the grant. If no
        /// device handler is found, or if TypeID is not Door, the callback gets ParamsError, as the
        /// grant answers.
        /// </summary>
        void DelAuthorize(Personnel personnel, Card cardInfo, Action<YKTResultCode> callback)
        {
            // These must be set before CreateCardAuthorize reads them; when the grant step runs
            // later, it overwrites them with the person and the new card.
            BindPersonnel = personnel;
            BindCard = cardInfo;
            switch ((ObjectType)CurrentParams.TypeID)
            {
                case ObjectType.Door: //直接授权门
                    {
                        //是否有门节点
                        var doorID = new IdentityGUID(ObjectType.Door, CurrentParams.ID);
                        GetObject(doorID, (resultCode, getObj) =>
                        {
                            if (getObj != null)
                            {
                                // CurrentDoor is replaced by the same door lookup that the grant
                                // uses.
                                CurrentDoor = getObj as Door;
                                if (getObj.Parent.TypeID == ObjectType.DK402)
                                {
                                    var dev = GetDevServiceHandler<DK402ServerHandler>(getObj.Parent);
                                    if (dev != null)
                                    {
                                        var cardAuthorize = CreateCardAuthorize(getObj.Parent, getObj.Identity);
                                        // Calls the controller's revoke handler and passes its
                                        // result straight to the callback; no database record is
                                        // removed here.
                                        dev.Msg0x00040202Handler(cardAuthorize, resultCode2 =>
                                        {
                                            callback(resultCode2);
                                        });
                                    }
                                    else
                                    {
                                        callback(YKTResultCode.ParamsError);
                                    }
                                }
                                else
                                {
                                    // Any parent other than DK402 uses SP_DK402ServerHandler,
                                    // matching the grant step.
                                    var dev = GetDevServiceHandler<SP_DK402ServerHandler>(getObj.Parent);
                                    if (dev != null)
                                    {
                                        var cardAuthorize = CreateCardAuthorize(getObj.Parent, getObj.Identity);
                                        dev.Msg0x00040202Handler(cardAuthorize, resultCode2 =>
                                        {
                                            callback(resultCode2);
                                        });
                                    }
                                    else
                                    {
                                        callback(YKTResultCode.ParamsError);
                                    }
                                }
                            }
                            else
                            {
                                callback(YKTResultCode.ParamsError);
                            }
                        });
                    }
                    break;
                default:
                    callback(YKTResultCode.ParamsError);
                    break;
            }
        }
        #endregion
    }
}
