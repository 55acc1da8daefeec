/*
 * Answers a door-call request. The door is named either by a tag string or by a device IP plus a
 * channel number, and is found through the object cache, using the NetDevice table when an IP is
 * given. Each path that finds a cache manager sends one reply, asynchronously, echoing the tag, IP
 * and channel. The reply ends in 0 once the parent subsystem has called the door, or in 1 when no
 * door could be found. The tag is tried first and the IP only when the tag is absent or too short.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.MelnoNex.Cmd;
using Selnetix.MelnoNex.Protocol;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Selnetix.MelnoNex.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Holds no fields, so everything a request needs travels in closures and overlapping requests
    /// do not share state.
    /// </summary>
    public class MsgHandler_0004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return DHMessageID.DH_0x00000004;
            }
        }

        #region 【重写父类方法】

        /// <summary>
        /// Expects MessageData to hold, in order, a tag string, an IP string and an int channel; an
        /// unboxing cast throws if an item has another type. Returns once the lookup is started,
        /// and the reply goes out later from callbacks.
        /// </summary>
        public override void ProcessMessageBag(DHClientHandler dhClientHandler, DHCommunication communicator, DHMessageBag messageBag)
        {
            if (communicator != null && messageBag != null)
            {

                int rndMsgID = DHMessageID.DH_0x00010004;

                string doorTag = (string)messageBag.MessageData[0];
                string doorIP = (string)messageBag.MessageData[1];
                int channelNo = (int)messageBag.MessageData[2];//从1开始

                if (dhClientHandler.HasLogin)
                {
                    // End step shared by both lookup paths: given a door's type and ID, it fetches
                    // the door, then its parent, and asks the parent subsystem to call the door. A
                    // non-door type, a cache miss or a door without a parent answers 1.
                    Action<int, int> excuteAction = (doorTypeID, doorID) =>
                    {
                        #region 判断是否已经存在对应的门

                        // Only types derived from Door count as doors here.
                        if (BaseObject.IsSubclassOf((ObjectType)doorTypeID, ObjectType.Door))
                        {
                            GetObject(new IdentityGUID((ObjectType)doorTypeID, doorID), resultDoor =>
                                {
                                    if (resultDoor != null && resultDoor.Parent != IdentityGUID.Empty)
                                    {
                                        // The parent is used as a YKTSubSystem. The reply is sent
                                        // from CallObject's callback and carries 0 whatever
                                        // resultCode that callback receives.
                                        GetObject(resultDoor.Parent, resultObj =>
                                        {
                                            (resultObj as YKTSubSystem).CallObject(resultDoor.Identity, (resultCode) =>
                                            {
                                                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 0 });
                                            });
                                        });
                                    }
                                    else
                                    {
                                        dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                                    }
                                });
                        }
                        else
                        {
                            dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                        }

                        #endregion
                    };

                    #region 门标识|门通道

                    // Tag layout: the first three characters are the object type and the rest is
                    // the ID, so "005123" gives type 5, ID 123. A tag of three characters or fewer
                    // is skipped and the IP is tried instead.
                    if (!string.IsNullOrWhiteSpace(doorTag) && doorTag.Length > 3)
                    {
                        string tmpDoorType = doorTag.Substring(0, 3);
                        string tmpDoorID = doorTag.Substring(3);

                        int doorTypeID, doorID;
                        if (int.TryParse(tmpDoorType, out doorTypeID) && int.TryParse(tmpDoorID, out doorID))
                        {
                            excuteAction(doorTypeID, doorID);
                        }
                        else
                        {
                            dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                        }

                        // Once a tag of usable length is present the IP is never consulted, even
                        // if the tag fails to parse.
                        return;
                    }

                    #endregion

                    #region IP地址

                    if (!string.IsNullOrWhiteSpace(doorIP))
                    {
                        string tmpSQL = string.Empty;
                        // Single quotes are doubled so the IP stays inside the SQL string literal.
                        string tmpIP = doorIP.Replace("'", "''");
                        // Access, SQL Server and any unlisted type share the TOP 1 form. MySQL
                        // needs LIMIT 1 instead, and its backslashes are doubled because MySQL
                        // reads them as escapes inside string literals.
                        switch (DBServiceHelper.CurrentDBType)
                        {
                            case DataBaseType.Access:
                            case DataBaseType.SqlServer:
                            default:
                                tmpSQL = string.Format("select top 1 * from NetDevice where IP = '{0}'", tmpIP);
                                break;
                            case DataBaseType.MySql:
                                tmpSQL = string.Format("select  * from NetDevice where IP = '{0}' limit 1", tmpIP.Replace("\\", "\\\\"));
                                break;
                        }

                        DBHandler.Single.DBService.ExcuteSqlQuery(tmpSQL, (preDataTable, exception) =>
                        {
                            if (exception == null && preDataTable.Rows.Count > 0)
                            {
                                // The matched NetDevice row's TypeID and ID name the device
                                // object, whose children are the candidate doors.
                                int tmpTypeID = DBHelper.GetData<int>(preDataTable.Rows[0]["TypeID"]);
                                int tmpID = DBHelper.GetData<int>(preDataTable.Rows[0]["ID"]);
                                GetObject(new IdentityGUID((ObjectType)tmpTypeID, tmpID), resultObj =>
                                {
                                    if (resultObj != null)
                                    {
                                        List<IdentityGUID> childList = (resultObj as Container).Childs.ToList();

                                        // Children are searched in order and the search stops at
                                        // the first channel match. If nothing matches, the door is
                                        // reported as not found.
                                        childList.AsynForeachList((identity, nextAction) =>
                                        {
                                            GetObject(identity, resultDoorObj =>
                                            {
                                                // Door tags run one above the channel number:
                                                // channel 2 matches the child whose Tag is 3.
                                                if (resultDoorObj is Door && (resultDoorObj as Door).Tag - 1 == channelNo)
                                                {
                                                    // The matching door goes through the same call path
                                                    // as a tag, so the shared action fetches the door
                                                    // and its parent again.
                                                    excuteAction(resultDoorObj.TypeID, resultDoorObj.ID);
                                                }
                                                else
                                                {
                                                    nextAction();
                                                }
                                            });
                                        }, () =>
                                        {
                                            dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                                        });
                                    }
                                    else
                                    {
                                        dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                                    }
                                });
                            }
                            else
                            {
                                // Here a query error or an unknown IP answers OK with
                                // 1, unlike the execute handler, which answers ObjectNotFound.
                                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                            }
                        }, false);

                        return;
                    }

                    #endregion

                    // Reached with neither a usable tag nor an IP, so the reply is 1 straight
                    // away.
                    dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                }
            }
        }

        #endregion

        #region 【辅助方法】
        /// <summary>
        /// Resolves an identity through the cache manager registered for its type and hands the
        /// object, which may be null, to resultAction. If no manager serves the type, resultAction
        /// is never invoked, and the path that asked sends no reply.
        /// </summary>
        internal void GetObject(IdentityGUID identityGuid, Action<BaseObject> resultAction)
        {
            BaseObjectManager tmpInstanceManager;
            if (BaseObjectManager.TryGetInstanceManager(identityGuid.TypeID, out tmpInstanceManager))
            {
                tmpInstanceManager.TryGetCacheItem(identityGuid.TypeID, identityGuid.ID, (result, getObject) =>
                {
                    resultAction(getObject);
                });
            }
        }
        #endregion
    }
}
