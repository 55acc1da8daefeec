/*
 * Handles the remove-personnel command: Analyze turns a JSON string into an AuthorizeParam, and
 * ExcuteCmd then works out which person to remove from either the card number or the personnel ID.
 * Before removing that person, ExcuteCmd reads the person's CardAuthorize rows and sends a revoke
 * message for each distinct card and device pair to the matching DK402 or SP_DK402 handler.
 * DeleteObject is called only after that list has been walked, or at once when there are no rows.
 * Results go back through the resultAction callback rather than a return value.
 * CreateCardAuthorize builds an authorization record from the bound person, card, door and
 * parameters.
 */
using Selnetix.CustomControl;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.YKT.Devices;
using Selnetix.DataStructure;
using Selnetix.YKT.DBManager;
using System.Data;
using Selnetix.Comm.Helper;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// Analyze must run before ExcuteCmd, since ExcuteCmd reads only CurrentParams and reports
    /// ObjectNotFound when it is null.
    /// </summary>
    public class RemovePersonnel : BaseCmdInfo
    {
        public RemovePersonnel(CmdInfo info) : base(info)
        { }
        /// <summary>
        /// Filled by Analyze. When parsing fails or yields null, it keeps whatever value it had
        /// before.
        /// </summary>
        public AuthorizeParam CurrentParams
        {
            get;
            set;
        }
        /// <summary>
        /// Set by ExcuteCmd once the person to remove is resolved, and read by CreateCardAuthorize
        /// for the name and ID.
        /// </summary>
        public Personnel BindPersonnel
        {
            get;
            set;
        }
        /// <summary>
        /// Not assigned in this class; CreateCardAuthorize reads its Tag, so a caller must set it
        /// first.
        /// </summary>
        public Door CurrentDoor
        {
            get;
            set;
        }
        /// <summary>
        /// Not assigned in this class; CreateCardAuthorize reads its ID and CardNo, so a caller
        /// must set it first.
        /// </summary>
        public Card BindCard
        {
            get;
            set;
        }
        public override PublicCmdKey Key
        {
            get { return PublicCmdKey.RemovePersonnel; }
        }
        public override void Analyze(string value)
        {
            try
            {
                // A null result or a parse exception leaves CurrentParams unchanged, so ExcuteCmd
                // then sees the earlier value.
                object rs = Selnetix.Comm.JsonHelper.ToObject(value, typeof(AuthorizeParam));
                if (rs != null)
                {
                    this.CurrentParams = rs as AuthorizeParam;
                }
            }
            catch (Exception ex)
            {
                Selnetix.Comm.Log.WriteLog(string.Format("解析公开命令类型：{0}，值：{1} 异常， 原因：{2}", this.Key, value, ex.Message), Selnetix.Comm.LogLevel.Error);
            }
        }
        public override void ExcuteCmd(Action<YKTResultCode> resultAction)
        {
            try
            {
                if (this.CurrentParams != null)
                {
                    // At least one key is needed: a non-blank card number or a positive personnel
                    // ID. With neither, the command ends with ObjectNotFound.
                    if (!string.IsNullOrWhiteSpace(CurrentParams.CardNo) || CurrentParams.PersonnelID > 0)
                    {
                        // Assigned only when a person is resolved. It is the last step and runs
                        // either after every device revoke or at once when no authorization rows
                        // exist.
                        Action ExcutePersonAccessAction = null;
                        //1、获取卡信息
                        var cardNode = CardHelper.Single.GetCardInfo(this.CurrentParams.CardNo);
                        //2、获取人员信息
                        BaseViewNode personNode = PersonnelTree.Single.GetNode(this.CurrentParams.PersonnelID);
                        // Stays null in every failure branch below, each of which has already
                        // reported PersonnelNoExist, so the later block is skipped.
                        var tmpPersonnel = (Personnel)null;
                        //情况一：开卡没开人，开人没开卡(按开卡的权限来撤除，优先以开人的ID为主)
                        if (cardNode != null && personNode == null)
                        {
                            // The card's own PersonnelID decides who is removed. For example, a
                            // found card with PersonnelID 12 removes person 12 even if the
                            // request's PersonnelID matched nobody. A zero ID, or one missing from
                            // the tree, gives PersonnelNoExist.
                            int tmpPersonnelID = (cardNode.ObjectInfo as Card).PersonnelID;
                            if (tmpPersonnelID > 0)
                            {
                                var tmpNode = PersonnelTree.Single.GetNode(tmpPersonnelID);
                                if (tmpNode != null)
                                {
                                    tmpPersonnel = tmpNode.ObjectInfo as Personnel;
                                }
                                else
                                {
                                    resultAction(YKTResultCode.PersonnelNoExist);
                                }
                            }
                            else
                            {
                                resultAction(YKTResultCode.PersonnelNoExist);
                            }
                        }
                        //情况二开人没开卡
                        else if (cardNode == null && personNode != null)
                        {
                            // Looks the person up again by the ID held in the found node; the
                            // Personnel used is taken from the first node.
                            BaseViewNode localPersonNode = PersonnelTree.Single.GetNode(personNode.ObjectInfo.ID);
                            if (localPersonNode != null)
                            {
                                tmpPersonnel = personNode.ObjectInfo as Personnel;
                            }
                            else
                            {
                                resultAction(YKTResultCode.PersonnelNoExist);
                            }
                        }
                        else //情况三 开人开卡
                        {
                            // Reached when both lookups succeed or both fail. Either way the
                            // result is PersonnelNoExist and nothing is removed.
                            resultAction(YKTResultCode.PersonnelNoExist);
                        }


                        //有撤权的人员
                        if (tmpPersonnel != null)
                        {
                            // Deletion is wrapped so it can wait until the device revokes finish;
                            // its result code is what the caller finally receives.
                            ExcutePersonAccessAction = () =>
                             {
                                 this.DeleteObject(tmpPersonnel, (resultCode, delObj) =>
                                 {
                                     resultAction(resultCode);
                                 });
                             };

                            this.BindPersonnel = tmpPersonnel;
                            ////1要先获取撤权前的授权设备
                            string sqlStr = $@" SELECT DeviceID
                                                                ,DeviceTypeID
                                                                ,CardNo
                                                            FROM CardAuthorize where PersonnelID = {tmpPersonnel.ID}";

                            // The query runs first and DeleteObject only inside its callback, so
                            // the authorization rows are read before the person is deleted.
                            DBHandler.Single.DBService.ExcuteSqlQuery(sqlStr, (dataTable, exception) =>
                            {
                                if (exception == null)
                                {
                                    if (dataTable != null && dataTable.Rows.Count > 0)
                                    {
                                        //删除中间表
                                        var querySet = new HashSet<KeyValuePair<string, IdentityGUID>>();
                                        ///DeviceID
                                        ///DeviceTypeID
                                        ///CardNo
                                        foreach (DataRow itemRow in dataTable.Rows)
                                        {
                                            // DeviceTypeID is converted to an ObjectType, which
                                            // chooses the handler used for that pair below.
                                            int devID = itemRow["DeviceID"].GetData<int>();
                                            ObjectType devTypeID = itemRow["DeviceTypeID"].GetData<ObjectType>();
                                            string cardNo = itemRow["CardNo"].GetData<string>();
                                            // Rows are kept once per card and device, so a card
                                            // held by several devices gets a revoke request on
                                            // each of them; several doors of one device give one.
                                            querySet.Add(new KeyValuePair<string, IdentityGUID>(cardNo, new IdentityGUID(devTypeID, devID)));
                                        }
                                        var queryList = querySet.ToList();
                                        // Receives one card and device pair plus a continuation.
                                        // Every branch calls nextAction once, whether the handler
                                        // is missing, the revoke fails or it succeeds, so the walk
                                        // over queryList can move on.
                                        Action<KeyValuePair<string, IdentityGUID>, Action> itemAction = (itemKeyPair, nextAction) =>
                                         {
                                             //判断授权的设备是数据库设备还是旧设备
                                             if (itemKeyPair.Value.TypeID == ObjectType.DK402)
                                             {
                                                 // Only type DK402 goes to DK402ServerHandler; every
                                                 // other device type is sent to SP_DK402ServerHandler
                                                 // below. A device with no handler is skipped.
                                                 var devBinder = this.GetDevServiceHandler<DK402ServerHandler>(itemKeyPair.Value);
                                                 if (devBinder != null)
                                                 {
                                                     var dk402Info = new DK402CommInfo();
                                                     dk402Info.CardNo1 = itemKeyPair.Key;
                                                     // Sends the revoke message with the card number in
                                                     // CardNo1. A failed result is only logged and stops
                                                     // neither the remaining pairs nor the deletion.
                                                     devBinder.Msg0x00040203Handler(dk402Info, resultCode2 =>
                                                     {
                                                         if (resultCode2.IsError()) //如果执行失败只写日志处理
                                                         {
                                                             Log.WriteLog("执行中间表命令撤权DK402失败 原因："
                                                                  + LanguageManager.GetString(resultCode2), LogLevel.Error);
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
                                                 // Same revoke as in the DK402 branch, sent through
                                                 // the SP_DK402 handler.
                                                 var spDevBinder = this.GetDevServiceHandler<SP_DK402ServerHandler>(itemKeyPair.Value);
                                                 if (spDevBinder != null)
                                                 {
                                                     var dk402Info = new DK402CommInfo();
                                                     dk402Info.CardNo1 = itemKeyPair.Key;
                                                     spDevBinder.Msg0x00040203Handler(dk402Info, resultCode2 =>
                                                     {
                                                         if (resultCode2.IsError()) //如果执行失败只写日志处理
                                                         {
                                                             Log.WriteLog("执行中间表命令撤权DK402失败 原因："
                                                                  + LanguageManager.GetString(resultCode2), LogLevel.Error);
                                                         }
                                                         nextAction();
                                                     });
                                                 }
                                                 else
                                                 {
                                                     nextAction();
                                                 }
                                             }
                                         };
                                        // Deletion runs in the completion callback, after the last
                                        // pair has been handled.
                                        queryList.AsynForeachList(itemAction, () =>
                                        {
                                            ExcutePersonAccessAction();
                                        });
                                    }
                                    else
                                    {
                                        // No authorization rows means there is nothing to revoke
                                        // on devices, so the person is deleted at once.
                                        ExcutePersonAccessAction();
                                    }
                                }
                            }, false);

                        }
                    }
                    else
                    { resultAction(YKTResultCode.ObjectNotFound); }
                }
                else
                {
                    // Null here means Analyze was not called, or it could not produce an
                    // AuthorizeParam.
                    Selnetix.Comm.Log.WriteLog(string.Format("执行命令失败 类型：{0}， 原因：参数对象为空", this.Key), Selnetix.Comm.LogLevel.Error);
                    resultAction(YKTResultCode.ObjectNotFound);
                }
            }
            catch (Exception exc)
            {
                // Any exception thrown while the command is being dispatched is logged and
                // reported as Exception.
                Selnetix.Comm.Log.WriteLog(string.Format("执行命令 类型：{0} 异常，原因：{1}", this.Key, exc.Message), Selnetix.Comm.LogLevel.Error);
                resultAction(YKTResultCode.Exception);
            }
        }
        /// <summary>
        /// 构造设备授权对象
        /// </summary>
        /// <param name="devGuid"></param>
        /// <param name="doorGuid"></param>
        /// <returns></returns>
        public CardAuthorize CreateCardAuthorize(IdentityGUID devGuid, IdentityGUID doorGuid)
        {
            // Needs CurrentParams, BindPersonnel, BindCard and CurrentDoor. ExcuteCmd sets only
            // BindPersonnel, so the others must be assigned before this call.
            var cardAuthorize = new CardAuthorize();
            var dkAuthorizeParamsInfo = new DKAuthorizeParamsInfo();
            // AuthorizeType, HolidayLimit and PermissionLimit are the same fixed values for every
            // record built here; only Password comes from the request.
            dkAuthorizeParamsInfo.AuthorizeType = 50;
            dkAuthorizeParamsInfo.HolidayLimit = 48;
            dkAuthorizeParamsInfo.PermissionLimit = 255;
            dkAuthorizeParamsInfo.Password = this.CurrentParams.Password;
            cardAuthorize.PersonnelName = this.BindPersonnel.Name;

            cardAuthorize.AuthorizeParams = dkAuthorizeParamsInfo;
            cardAuthorize.DeviceGuid = devGuid;
            cardAuthorize.DoorGuid = doorGuid;
            cardAuthorize.PersonnelID = this.BindPersonnel.ID;
            cardAuthorize.CardID = this.BindCard.ID;
            cardAuthorize.CardNo = this.BindCard.CardNo;
            // The record's own Password is 0; the request's password is carried only inside
            // AuthorizeParams.
            cardAuthorize.Password = 0;
            // The door's Tag is stored as the record's SDID.
            cardAuthorize.SDID = this.CurrentDoor.Tag;
            return cardAuthorize;
        }
    }
}
