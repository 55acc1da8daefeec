/*
 * Removes a card holder's door access. Analyze reads a JSON AuthorizeParam, and ExcuteCmd then
 * resolves the person and card from the card number and person ID and reports the outcome through
 * a result callback. When TypeID or ID is zero and a card or person is given, it loads that
 * person's CardAuthorize rows and sends a revoke message for each distinct card and controller
 * pair, one after another, reporting OK when the walk ends. Otherwise TypeID must name a door. A
 * remove message goes to the door's parent controller, and the stored authorization is deleted
 * only after the controller accepts. CreateCardAuthorize builds that message from CurrentParams,
 * BindPersonnel, BindCard and CurrentDoor, so all four must be set first.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// A command handler whose state is filled in stages: Analyze sets CurrentParams, and ExcuteCmd
    /// sets BindPersonnel, BindCard and CurrentDoor before CreateCardAuthorize reads them.
    /// </summary>
    public class RemoveAuthorize : BaseCmdInfo
    {
        public RemoveAuthorize(CmdInfo info) : base(info)
        {

        }

        /// <summary>
        /// Stays null until Analyze parses a value of the right type. ExcuteCmd checks it first and
        /// answers ParamsError while it is null.
        /// </summary>
        public AuthorizeParam CurrentParams { get; set; }

        /// <summary>
        /// Set by ExcuteCmd once a person is resolved. CreateCardAuthorize reads its Name and ID.
        /// </summary>
        public Personnel BindPersonnel
        {
            get;
            set;
        }

        /// <summary>
        /// Set inside the GetObject callback before CreateCardAuthorize runs, because
        /// CreateCardAuthorize copies its Tag into SDID.
        /// </summary>
        public Door CurrentDoor
        {
            get;
            set;
        }

        /// <summary>
        /// Set only on the door path. It is the card found by CardNo, or else the first card bound
        /// to the person.
        /// </summary>
        public Card BindCard
        {
            get;
            set;
        }

        public override PublicCmdKey Key
        {
            get
            {
                return PublicCmdKey.AddAuthorize;
            }
        }

        /// <summary>
        /// The JSON is parsed into AuthorizeParam. A parse failure is only logged, and
        /// CurrentParams stays as it was, so ExcuteCmd then reports ParamsError if it is still
        /// null.
        /// </summary>
        public override void Analyze(string value)
        {
            try
            {
                // The parsed object is read with an "as" cast, so a result of any other type
                // leaves CurrentParams null rather than throwing.
                object cmdParam = JsonHelper.ToObject(value, typeof(AuthorizeParam));
                if (cmdParam != null)
                {
                    CurrentParams = cmdParam as AuthorizeParam;
                }
            }
            catch (Exception ex)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("解析公开命令类型：{0}，值：{1} 异常， 原因：{2}", Key, value, ex.Message));
            }
        }

        /// <summary>
        /// Exactly one result code should be reported through resultAction. The outer catch logs
        /// an exception thrown here and reports OperatorFaild.
        /// </summary>
        public override void ExcuteCmd(Action<YKTResultCode> resultAction)
        {
            try
            {
                if (CurrentParams != null)
                {
                    // Either field being zero selects the revoke-everything path. If neither a
                    // card number nor a positive person ID is given, control falls through to the
                    // door path below, where TypeID 0 ends in ParamsError.
                    if (CurrentParams.TypeID == 0 || CurrentParams.ID == 0)
                    {
                        //通过人员Id、人员卡号，typeid=0，id=0
                        if (!string.IsNullOrWhiteSpace(CurrentParams.CardNo) || CurrentParams.PersonnelID > 0)
                        {
                            // Both lookups run even when only one input was given. The branches
                            // below choose the person from whichever of the two lookups resolved.
                            BaseViewNode cardViewNode = CardHelper.Single.GetCardInfo(CurrentParams.CardNo);
                            BaseViewNode personnelNode = PersonnelTree.Single.GetNode(CurrentParams.PersonnelID);

                            Personnel personnelInfo = null;

                            // When only the card resolves, the person is taken from the card's
                            // PersonnelID. A card with no person, or a person missing from the
                            // tree, ends with ObjectNotFound.
                            if (cardViewNode != null && personnelNode == null)
                            {
                                int cardPersonnelId = (cardViewNode.ObjectInfo as Card).PersonnelID;
                                if (cardPersonnelId > 0)
                                {
                                    BaseViewNode personnelViewNode = PersonnelTree.Single.GetNode(cardPersonnelId);
                                    if (personnelViewNode != null)
                                    {
                                        personnelInfo = personnelViewNode.ObjectInfo as Personnel;
                                    }
                                    else
                                    {
                                        resultAction(YKTResultCode.ObjectNotFound);
                                        return;
                                    }
                                }
                                else
                                {
                                    resultAction(YKTResultCode.ObjectNotFound);
                                    return;
                                }

                            }
                            else if (cardViewNode == null && personnelNode != null)
                            {
                                // The person is looked up again by the node's own ID. When that
                                // second lookup finds nothing, the command ends with
                                // ObjectNotFound.
                                BaseViewNode personnelViewNode = PersonnelTree.Single.GetNode(personnelNode.ObjectInfo.ID);
                                if (personnelViewNode != null)
                                {
                                    personnelInfo = personnelNode.ObjectInfo as Personnel;
                                }
                                else
                                {
                                    resultAction(YKTResultCode.ObjectNotFound);
                                    return;
                                }
                            }
                            else if (cardViewNode != null && personnelNode != null)
                            {
                                // When both resolve, the person from PersonnelID is used, even if
                                // the card is bound to someone else.
                                personnelInfo = personnelNode.ObjectInfo as Personnel;
                            }
                            else
                            {
                                // Neither the card number nor the person ID matched anything.
                                resultAction(YKTResultCode.ObjectNotFound);
                                return;
                            }


                            if (personnelInfo != null)
                            {
                                // Set before the query so the person stays recorded on the handler
                                // while the asynchronous query runs.
                                BindPersonnel = personnelInfo;
                                //查询所有权限
                                string selectCmdStr = string.Format(@" SELECT DeviceID
                                                                                  ,DeviceTypeID
                                                                                  ,CardNo
                                                                              FROM CardAuthorize where PersonnelID = {0}", personnelInfo.ID);
                                // The query result arrives in the callback. Every result code of
                                // this path is reported from there, not from this method.
                                DBHandler.Single.DBService.ExcuteSqlQuery(selectCmdStr, (dataTable, exception) =>
                                {
                                    //向对端设备发送 0x00040203 撤消该人所有权限
                                    if (exception == null)
                                    {
                                        // A person with no stored authorizations gets OK without
                                        // any controller being contacted.
                                        if (dataTable != null && dataTable.Rows.Count > 0)
                                        {
                                            HashSet<KeyValuePair<string, IdentityGUID>> devCardKeyPair = new HashSet<KeyValuePair<string, IdentityGUID>>();
                                            foreach (DataRow row in dataTable.Rows)
                                            {
                                                int devId = DBHelper.GetData<int>(row["DeviceID"]);
                                                ObjectType devTypeId = DBHelper.GetData<ObjectType>(row["DeviceTypeID"]);
                                                string cardNo = DBHelper.GetData<string>(row["CardNo"]);
                                                // Each card and controller pair is kept once, so a
                                                // card held by several controllers gets a revoke
                                                // message on each of them. For example, rows
                                                // (A,1,"123"), (B,2,"123") and (A,1,"456") give
                                                // three entries: "123" on devices 1 and 2, "456" on
                                                // device 1.
                                                devCardKeyPair.Add(new KeyValuePair<string, IdentityGUID>(cardNo, new IdentityGUID(devTypeId, devId, 0)));
                                            }

                                            // The set is copied to a list for the one-by-one walk.
                                            // The order of the walk follows the set's enumeration
                                            // and is not the order of the rows.
                                            var resultDevCardKeyPair = devCardKeyPair.ToList();

                                            // Items are processed one after another. Every path
                                            // through the item callback calls nextAction, either
                                            // directly or from the controller's reply callback.
                                            // Without that call the walk would never reach the
                                            // final callback that reports OK.
                                            CommFunction.AsynForeachList(resultDevCardKeyPair, (itemKeyPair, nextAction) =>
                                            {
                                                // Rows whose device type is DK402 go to the DK402
                                                // handler. Rows of every other device type go to the
                                                // SP_DK402 handler.
                                                if (itemKeyPair.Value.TypeID == ObjectType.DK402)
                                                {
                                                    var devHandler = GetDevServiceHandler<DK402ServerHandler>(itemKeyPair.Value);

                                                    // A controller with no service handler is skipped
                                                    // silently, and its card stays unrevoked on that
                                                    // device.
                                                    if (devHandler != null)
                                                    {
                                                        DK402CommInfo dk402KeyPair = new DK402CommInfo();
                                                        dk402KeyPair.CardNo1 = itemKeyPair.Key;
                                                        devHandler.Msg0x00040203Handler(dk402KeyPair, resultCode2 =>
                                                        {
                                                            // A failed revoke is only logged. The walk still
                                                            // continues, and the command as a whole still
                                                            // reports OK.
                                                            if (resultCode2.IsError())
                                                            {
                                                                Log.WriteLog("执行中间表命令撤权DK402失败 原因：" + LanguageManager.GetString(resultCode2));
                                                            }
                                                            nextAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        nextAction();
                                                    }
                                                }
                                                else
                                                {
                                                    // The same revoke message, 0x00040203, is sent
                                                    // through the SP_DK402 handler, with only the card
                                                    // number filled in.
                                                    var devHandler = GetDevServiceHandler<SP_DK402ServerHandler>(itemKeyPair.Value);

                                                    if (devHandler != null)
                                                    {
                                                        DK402CommInfo dk402KeyPair = new DK402CommInfo();
                                                        dk402KeyPair.CardNo1 = itemKeyPair.Key;
                                                        devHandler.Msg0x00040203Handler(dk402KeyPair, resultCode2 =>
                                                        {
                                                            // As on the DK402 branch, a failure here is logged
                                                            // and does not change the final OK.
                                                            if (resultCode2.IsError())
                                                            {
                                                                Log.WriteLog("执行中间表命令撤权DK402失败 原因：" + LanguageManager.GetString(resultCode2));
                                                            }
                                                            nextAction();
                                                        });
                                                    }
                                                    else
                                                    {
                                                        nextAction();
                                                    }
                                                }


                                            }, () =>
                                            {

                                                // Runs once after the last item has called
                                                // nextAction, so OK means every pair was attempted,
                                                // not that every attempt succeeded.
                                                resultAction(YKTResultCode.OK);
                                            });
                                        }
                                        else
                                        {
                                            resultAction(YKTResultCode.OK);
                                        }
                                    }
                                }, false);
                            }

                            // Returning here keeps this path from also running the door path
                            // below. The result is still pending in the query callback.
                            return;
                        }

                    }

                    //通过卡号、姓名（读卡、人员树双击），TypeID=501
                    BaseViewNode cardNode = CardHelper.Single.GetCardInfo(CurrentParams.CardNo);
                    // A person ID missing from the tree falls back to the person bound to the card.
                    BaseViewNode pNode = PersonnelTree.Single.GetNode(CurrentParams.PersonnelID) ?? (cardNode != null ? PersonnelTree.Single.GetNode((cardNode.ObjectInfo as Card).PersonnelID) : null);

                    // The person must resolve, either directly from PersonnelID or through the
                    // card's owner. Otherwise the card number is logged and ObjectNotFound is
                    // reported.
                    if (pNode != null)
                    {
                        BindPersonnel = pNode.ObjectInfo as Personnel;
                        // Without a matching card number, the first entry returned for the
                        // person's bound cards is used. If that result has no element at index 0,
                        // the exception reaches the outer catch, which reports OperatorFaild.
                        BindCard = (cardNode != null) ? cardNode.ObjectInfo as Card : CardHelper.Single.GetBindingCardInfo((pNode.ObjectInfo as Personnel).ID)[0];

                        // Only the Door type is handled. Any other TypeID answers ParamsError.
                        ObjectType typeId = (ObjectType)CurrentParams.TypeID;
                        switch (typeId)
                        {
                            case ObjectType.Door:

                                // The door is addressed by TypeID Door and CurrentParams.ID.
                                // getObj.Parent, the door's owning controller, then chooses the
                                // handler type.
                                IdentityGUID doorGuid = new IdentityGUID(ObjectType.Door, CurrentParams.ID, 0);
                                GetObject(doorGuid, (resultCode, getObj) =>
                                {
                                    if (getObj != null)
                                    {
                                        // This must be set before CreateCardAuthorize is called,
                                        // because CreateCardAuthorize dereferences CurrentDoor.
                                        CurrentDoor = getObj as Door;
                                        if (getObj.Parent.TypeID == ObjectType.DK402)
                                        {
                                            var devHandler = GetDevServiceHandler<DK402ServerHandler>(getObj.Parent);
                                            // A missing handler for the parent controller is
                                            // reported as ParamsError, and no message is sent.
                                            if (devHandler != null)
                                            {
                                                CardAuthorize cardAuthorize = CreateCardAuthorize(getObj.Parent, getObj.Identity);
                                                // The remove message 0x00040202 goes to the
                                                // controller first. Only a success code leads on to
                                                // the database delete, so a refused device leaves
                                                // the stored row in place.
                                                devHandler.Msg0x00040202Handler(cardAuthorize, (resultCode2) =>
                                                {
                                                    if (YKTResultCodeHelper.IsOK(resultCode2))
                                                    {
                                                        //删除卡权限
                                                        CardAuthorize.RemoveCardAuthorize(cardAuthorize, (isDelete) =>
                                                        {
                                                            if (isDelete)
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
                                                        // The controller's own failure code is passed
                                                        // straight through to the caller.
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
                                            // Any parent type other than DK402 is handled as an
                                            // SP_DK402 controller.
                                            var devHandler = GetDevServiceHandler<SP_DK402ServerHandler>(getObj.Parent);
                                            if (devHandler != null)
                                            {
                                                CardAuthorize cardAuthorize = CreateCardAuthorize(getObj.Parent, getObj.Identity);
                                                devHandler.Msg0x00040202Handler(cardAuthorize, (resultCode2) =>
                                                {
                                                    // Unlike the DK402 branch, ObjectNotFound from this
                                                    // controller is also treated as success. The stored
                                                    // row is then deleted, so a card the device does not
                                                    // know about can still be cleaned from the database.
                                                    if (resultCode2 == YKTResultCode.ObjectNotFound || YKTResultCodeHelper.IsOK(resultCode2))
                                                    {
                                                        //删除卡权限
                                                        CardAuthorize.RemoveCardAuthorize(cardAuthorize, (isDelete) =>
                                                        {
                                                            if (isDelete)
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
                                                resultAction(YKTResultCode.ParamsError);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // No object was found for the door identity, so nothing is
                                        // sent to any device.
                                        resultAction(YKTResultCode.ObjectNotFound);
                                    }
                                });

                                break;
                            default:
                                // Any TypeID other than Door, including 0 when the earlier branch
                                // was not taken, ends here.
                                resultAction(YKTResultCode.ParamsError);
                                break;
                        }
                    }
                    else
                    {
                        Log.WriteLog(string.Format("通过卡号：{0} 未获取到绑定的人员信息", CurrentParams.CardNo));
                        resultAction(YKTResultCode.ObjectNotFound);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("执行命令失败 类型：{0}， 原因：参数对象为空", Key));
                    resultAction(YKTResultCode.ParamsError);
                }
            }
            catch (Exception ex)
            {
                // Only exceptions thrown while this method is running are caught here. In that
                // case OperatorFaild is reported through the same callback.
                Log.WriteLog(string.Format("执行命令 类型：{0} 异常，原因：{1}", Key, ex.Message));
                resultAction(YKTResultCode.OperatorFaild);
            }

        }


        /// <summary>
        /// 产生卡权限
        /// </summary>
        public CardAuthorize CreateCardAuthorize(IdentityGUID devGuid, IdentityGUID doorGuid)
        {
            // Builds the remove request for one card on one door. It needs CurrentParams,
            // BindPersonnel, BindCard and CurrentDoor to be non-null, because each is dereferenced
            // without a check.
            CardAuthorize cardAuthorize = new CardAuthorize();
            DKAuthorizeParamsInfo authorInfo = new DKAuthorizeParamsInfo();
            // AuthorizeType, HolidayLimit and PermissionLimit are fixed values. Only the password
            // inside the parameters comes from the request.
            authorInfo.AuthorizeType = 50;
            authorInfo.HolidayLimit = 0x30;
            authorInfo.PermissionLimit = 0xFF;
            authorInfo.Password = CurrentParams.Password;
            cardAuthorize.PersonnelName = BindPersonnel.Name;
            cardAuthorize.AuthorizeParams = authorInfo;
            cardAuthorize.DeviceGuid = devGuid;
            cardAuthorize.DoorGuid = doorGuid;
            cardAuthorize.PersonnelID = BindPersonnel.ID;
            cardAuthorize.CardID = BindCard.ID;
            cardAuthorize.CardNo = BindCard.CardNo;
            // The record's own Password is always 0. The requested password travels only inside
            // AuthorizeParams.
            cardAuthorize.Password = 0;
            // SDID is copied from the door's Tag, which is why CurrentDoor has to be assigned
            // before this call.
            cardAuthorize.SDID = CurrentDoor.Tag;
            return cardAuthorize;
        }
    }
}
