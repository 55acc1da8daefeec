/*
 * Answers a delayed door command. The door is found by tag or by device IP plus channel, as in the
 * door-call handler, but a timer is armed for DelayTime minutes instead of acting at once. The
 * request, client, communicator and found type and ID are kept on the instance so the timer
 * callback can rebuild the work, which means ProcessMessageBag must set them before
 * StartExcuteTimeTime runs. When the timer fires, ExcuteCmd reaches the door's parent, picks the
 * child on the requested channel and has the subsystem call it, replying 0, or 1 if nothing
 * matched.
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
    public class MsgHandler_0005 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return DHMessageID.DH_0x00000005;
            }
        }

        /// <summary>
        /// 延迟时间；单位：分钟。
        /// </summary>
        public double DelayTime { get; set; }

        public bool IsBusy { get; set; }

        /// <summary>
        /// These properties hold the latest request so that m_Ping_Elapsed can reach them from the
        /// timer thread; a new request on the same instance replaces them.
        /// </summary>
        public DHClientHandler DHClientHandler { get; set; }

        public DHCommunication Communicator { get; set; }

        public DHMessageBag DHMSgBag { get; set; }

        /// <summary>
        /// Type and ID of the door found for the pending call, written just before the timer is
        /// started.
        /// </summary>
        public int TypeID { get; set; }

        public int ID { get; set; }

        #region 【执行命令】

        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="dhClientHandler">大华客户端。</param>
        /// <param name="communicator">数据通信。</param>
        /// <param name="messageBag">消息包。</param>
        public override void ProcessMessageBag(DHClientHandler dhClientHandler, DHCommunication communicator, DHMessageBag messageBag)
        {
            // MessageData must hold five items: tag, IP, int channel, int command number and a
            // delay in minutes. The delay must be boxed as a double, because unboxing an int as a
            // double throws.
            if (communicator != null && messageBag != null)
            {
                this.DHClientHandler = dhClientHandler;
                Communicator = communicator;
                DHMSgBag = messageBag;

                int rndMsgID = DHMessageID.DH_0x00010005;
                string doorTag = (string)messageBag.MessageData[0];
                string doorIP = (string)messageBag.MessageData[1];
                int channelNo = (int)messageBag.MessageData[2];//从1开始
                int cmdNo = (int)messageBag.MessageData[3];
                double delayTime = (double)messageBag.MessageData[4];

                // Stored before any lookup, because StartExcuteTimeTime reads DelayTime when it
                // sets the interval.
                DelayTime = delayTime;

                if (dhClientHandler.HasLogin)
                {
                    #region 门标识|门通道

                    // Tag layout as in the door-call handler: three characters of type, then the
                    // ID. A valid tag only records the door and arms the timer; the reply is sent
                    // later from ExcuteCmd.
                    if (!string.IsNullOrWhiteSpace(doorTag) && doorTag.Length  > 3)
                    {
                        string tmpDoorType = doorTag.Substring(0, 3);
                        string tmpDoorID = doorTag.Substring(3);

                        int doorTypeID, doorID;
                        if (int.TryParse(tmpDoorType, out doorTypeID) && int.TryParse(tmpDoorID, out doorID))
                        {
                            TypeID = doorTypeID;
                            ID = doorID;
                            StartExcuteTimeTime();
                        }
                        else
                        {
                            // A tag that does not parse still answers OK, with a
                            // trailing 1 in the payload.
                            dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                        }

                        // A tag of usable length ends the request here even when it fails to
                        // parse, so the IP is never tried.
                        return;
                    }

                    #endregion

                    #region IP地址

                    if (!string.IsNullOrWhiteSpace(doorIP))
                    {
                        string tmpSQL = string.Empty;
                        // Quotes are doubled for the SQL literal. MySQL also gets its backslashes
                        // doubled, because it reads them as escapes.
                        string tmpIP = doorIP.Replace("'", "''");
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
                            // A failed query or an unknown IP answers ObjectNotFound with no
                            // payload.
                            if (exception == null && preDataTable.Rows.Count > 0)
                            {
                                int tmpTypeID = DBHelper.GetData<int>(preDataTable.Rows[0]["TypeID"]);
                                int tmpID = DBHelper.GetData<int>(preDataTable.Rows[0]["ID"]);
                                GetObject(new IdentityGUID((ObjectType)tmpTypeID, tmpID), resultObj =>
                                    {
                                        if (resultObj != null)
                                        {
                                            List<IdentityGUID> childList = (resultObj as Container).Childs.ToList();

                                            // Children are checked one at a time. The search stops
                                            // at the first door whose Tag minus 1 equals the
                                            // channel; if none matches, the door is reported as not found.
                                            childList.AsynForeachList((identity, nextAction) =>
                                            {
                                                GetObject(identity, resultDoorObj =>
                                                {
                                                    // Channel 2 matches the child door whose Tag is 3. A
                                                    // match only arms the timer, and no reply is sent
                                                    // until ExcuteCmd runs.
                                                    if (resultDoorObj is Door && (resultDoorObj as Door).Tag - 1 == channelNo)
                                                    {
                                                        TypeID = resultDoorObj.TypeID;
                                                        ID = resultDoorObj.ID;
                                                        StartExcuteTimeTime();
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
                                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.ObjectNotFound, messageBag.Head.OrderID, (List<object>)null);
                            }
                        }, false);

                        return;
                    }

                    #endregion

                    // With neither a usable tag nor an IP the reply is 1 at once, and no timer is
                    // started.
                    dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                }
            }
        }

        /// <summary>
        /// Same lookup as in the door-call handler: the callback gets the cached object or null. It
        /// is never invoked when no manager serves the type.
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

        /// <summary>
        /// 执行命令。
        /// </summary>
        /// <param name="doorTypeID">门对象类型。</param>
        /// <param name="doorID">门对象ID.</param>
        internal void ExcuteCmd(DHClientHandler dhClientHandler, DHCommunication communicator, DHMessageBag messageBag, int doorTypeID, int doorID)
        {
            string doorTag = (string)messageBag.MessageData[0];
            string doorIP = (string)messageBag.MessageData[1];
            int channelNo = (int)messageBag.MessageData[2];//从1开始
            int cmdNo = (int)messageBag.MessageData[3];
            double delayTime = (double)messageBag.MessageData[4];

            int rndMsgID = DHMessageID.DH_0x00010005;

            // Only types derived from Door are accepted; any other type answers with
            // a trailing 1.
            if (BaseObject.IsSubclassOf((ObjectType)doorTypeID, ObjectType.Door))
            {
                GetObject(new IdentityGUID((ObjectType)doorTypeID, doorID), resultDoor =>
                {
                    // A missing or parentless door answers 1, because the channel search needs the
                    // parent's child list.
                    if (resultDoor != null && resultDoor.Parent != IdentityGUID.Empty)
                    {
                        GetObject(resultDoor.Parent, resultObj =>
                        {
                            // A parent that is not a Container also answers 1; a Container parent
                            // is then used as a YKTSubSystem for the call.
                            if (resultObj is Container)
                            {
                                List<IdentityGUID> childList = (resultObj as Container).Childs.ToList();

                                childList.AsynForeachList((identity, nextAction) =>
                                {
                                    GetObject(identity, resultDoorObj =>
                                    {
                                        if (resultDoorObj is Door && (resultDoorObj as Door).Tag - 1 == channelNo)
                                        {
                                            // TypeID and ID are overwritten with the door that is
                                            // actually called.
                                            TypeID = resultDoorObj.TypeID;
                                            ID = resultDoorObj.ID;
                                            // The door's subsystem runs the call, and the
                                            // platform is answered once it finishes, as in
                                            // the door-call handler.
                                            (resultObj as YKTSubSystem).CallObject(resultDoorObj.Identity, (resultCode) =>
                                            {
                                                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 0 });
                                            });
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
                        dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
                    }
                });
            }
            else
            {
                dhClientHandler.SendRespondMessageBag(communicator, rndMsgID, DHResultCode.OK, messageBag.Head.OrderID, new List<object>() { doorTag, doorIP, channelNo, 1 });
            }
        }

        #endregion

        #region 【延时执行】

        /// <summary>
        /// Creates the timer on first use and wires its handler only then, so later calls reuse it.
        /// Stopping first restarts the countdown, so a second request that arrives before the first
        /// fires replaces the pending call instead of adding one.
        /// </summary>
        public void StartExcuteTimeTime()
        {
            if (m_ExcuteTime == null)
            {
                m_ExcuteTime = new System.Timers.Timer();
                m_ExcuteTime.Elapsed += new System.Timers.ElapsedEventHandler(m_Ping_Elapsed);
            }
            StopExcuteTimeTime();
            // Minutes to milliseconds: 0.5 gives 30000 ms. A zero or negative delay falls back to
            // 100 ms, because a System.Timers.Timer interval must be positive.
            double interval = DelayTime * 60 * 1000;//单位：毫秒
            m_ExcuteTime.Interval = interval > 0 ? interval : 100;
            m_ExcuteTime.Start();
        }

        /// <summary>
        /// Relies on the timer existing, which StartExcuteTimeTime ensures before it calls this.
        /// </summary>
        public void StopExcuteTimeTime()
        {
            m_ExcuteTime.Stop();
        }

        /// <summary>
        /// Runs on a thread-pool thread. Stopping first makes the call fire once, since
        /// System.Timers.Timer repeats by default. Exceptions from ExcuteCmd are caught here and do
        /// not leave the handler.
        /// </summary>
        private void m_Ping_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            StopExcuteTimeTime();
            try
            {
                ExcuteCmd(this.DHClientHandler, Communicator, DHMSgBag, TypeID, ID);
            }
            catch (System.Exception)
            {

            }
        }
        /// <summary>
        /// Created lazily by StartExcuteTimeTime and kept for the rest of the instance's life.
        /// </summary>
        System.Timers.Timer m_ExcuteTime;

        #endregion
    }
}
