/*
 * Holds time-windowed card grants and sends them to door controllers once their window opens. Add
 * keeps the shared list sorted by BeginTime under RecordLock. After StartCheckTime, a ten-minute
 * timer stops itself and walks a snapshot of the list one record at a time. It sends each active
 * record through Excute, then removes both sent and expired records before restarting. Excute
 * resolves the person and device, and CreateCardAuthorize builds one grant per bound card per
 * door, keyed by device IP. BHAuthorize then merges grants per card, ORs in door bits already
 * stored in the database, sends them and saves each accepted grant.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Devices;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Handler
{
    /// <summary>
    /// There is one shared instance, reached through Single. The constructor is private, so every
    /// caller works on the same list and timer.
    /// </summary>
    public class DelayAuthorizeHelper
    {
        private static DelayAuthorizeHelper m_Single;

        /// <summary>
        /// Guards DelayAuthorizeList in Add, Remove, the timer scan and the removal step that runs
        /// after the scan.
        /// </summary>
        private object RecordLock = new object();

        /// <summary>
        /// Created on the first StartCheckTime call and reused after that. It is stopped and
        /// restarted around each scan.
        /// </summary>
        private System.Timers.Timer m_CheckTimer;


        public static DelayAuthorizeHelper Single
        {
            get
            {
                // Created on first access; every later access returns the same instance.
                if (m_Single == null)
                    m_Single = new DelayAuthorizeHelper();
                return m_Single;
            }
        }


        /// <summary>
        /// Kept in ascending BeginTime order by Add, so the earliest window comes first.
        /// </summary>
        private List<DelayAuthorizeRecord> DelayAuthorizeList
        {
            get;
            set;
        }

        private DelayAuthorizeHelper()
        {
            DelayAuthorizeList = new List<DelayAuthorizeRecord>();
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="record"></param>
        public void Add(DelayAuthorizeRecord record)
        {
            lock (RecordLock)
            {
                DelayAuthorizeList.Add(record);
                // The list is re-sorted after every insert so it stays ordered by BeginTime.
                // List.Sort is not stable, so records with equal BeginTime may change places.
                DelayAuthorizeList.Sort(new Comparison<DelayAuthorizeRecord>((d1, d2) =>
                {
                    return d1.BeginTime.CompareTo(d2.BeginTime);
                }));
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="record"></param>
        private void Remove(DelayAuthorizeRecord record)
        {
            lock (RecordLock)
            {
                // Matches by Equals and removes only the first equal record. A record that is not
                // in the list is ignored.
                int index = DelayAuthorizeList.FindIndex(c => c.Equals(record));
                if (index != -1)
                    DelayAuthorizeList.RemoveAt(index);
            }
        }

        /// <summary>
        /// Reports through callback exactly once. It returns ServiceError for a null record, and
        /// NoBindError when the person name or device SN finds no node or the person has no bound
        /// cards. Otherwise it passes on the code from BHAuthorize, logging it first when it is an
        /// error.
        /// </summary>
        private void Excute(DelayAuthorizeRecord record, Action<YKT.Comm.YKTResultCode> callback)
        {
            if (record != null)
            {
                // The person is found by name; the device is found by its SN.
                BaseViewNode m_Person = PersonnelTree.Single.GetNodeByName(record.PersonnelName);
                BaseViewNode m_Device = DeviceTree.Single.GetNode(record.SN);
                if (m_Person != null && m_Device != null)
                {
                    List<Card> cardList = CardHelper.Single.GetBindingCardInfo(m_Person.Identity.ID);//获取已绑定的卡
                    if (cardList != null && cardList.Count > 0)
                    {
                        // Produces a one-entry map from the device IP to grants for every door of
                        // that device and every bound card.
                        var dic = CreateCardAuthorize(record, m_Person.ObjectInfo as Personnel, cardList, m_Device.ObjectInfo as MJNetDevice);
                        BHAuthorize(dic, (resultCode) =>
                        {
                            if (YKT.Comm.YKTResultCodeHelper.IsError(resultCode))
                            {
                                Log.WriteLog(string.Format("授权失败 原因：{0}", Language.LanguageManager.GetString(resultCode)), LogLevel.Error);
                            }
                            callback(resultCode);
                        });
                    }
                    else
                    {
                        callback(YKT.Comm.YKTResultCode.NoBindError);
                    }
                }
                else
                {
                    callback(YKT.Comm.YKTResultCode.NoBindError);
                }
            }
            else
            {
                callback(YKT.Comm.YKTResultCode.ServiceError);
            }
        }



        /// <summary>
        /// 创建已绑卡授权信息
        /// </summary>
        /// <param name="record"></param>
        /// <param name="personnel"></param>
        /// <param name="cardList"></param>
        /// <param name="mjdevice"></param>
        /// <returns></returns>
        private Dictionary<string, List<CardAuthorize>> CreateCardAuthorize(DelayAuthorizeRecord record, Personnel personnel, List<Card> cardList, MJNetDevice mjdevice)
        {
            // With 2 door nodes found and 3 bound cards, the map's single IP key holds 6
            // CardAuthorize entries.
            Dictionary<string, List<CardAuthorize>> m_Dic = new Dictionary<string, List<CardAuthorize>>();
            List<CardAuthorize> cardAuthorizeList = new List<CardAuthorize>();
            // Doors are the device's Childs. A child with no node in DeviceTree is skipped and
            // gets no grants.
            foreach (IdentityGUID door in mjdevice.Childs)
            {
                BaseViewNode doorNode = DeviceTree.Single.GetNode(door);
                if (doorNode != null)
                {
                    Door d = doorNode.ObjectInfo as Door;
                    // One params object is created per door and shared by all of that door's card
                    // grants, so a change made through one grant shows in all of them.
                    BLAuthorizeParamsInfo param = new BLAuthorizeParamsInfo();
                    param.OpenDoorTimeInterval = 0;
                    // Validity ends Hours after BeginTime. For example, BeginTime 08:00 with Hours
                    // 4 gives 12:00 on the same day.
                    param.ValidityTime = record.BeginTime.AddHours(record.Hours);
                    // 0xFFFF is 65535, the largest value that the later ushort cast to Frequency
                    // keeps unchanged.
                    param.OpenDoorCount = 0xFFFF;
                    param.Privilege = (int)AuthorizePrivilege.Normal;
                    param.HolidayLimit = false;
                    param.Status = (int)AuthorizeStatus.Normal;
                    param.Password = 0;


                    for (int i = 0; i < cardList.Count; i++)
                    {
                        CardAuthorize authorize = new CardAuthorize();
                        authorize.AuthorizeParams = param;
                        authorize.PersonnelName = personnel.Name;
                        authorize.DeviceGuid = mjdevice.Identity;
                        authorize.DoorGuid = d.Identity;
                        authorize.PersonnelID = personnel.ID;
                        authorize.CardID = cardList[i].ID;
                        authorize.CardNo = cardList[i].CardNo;
                        authorize.Password = 0;
                        // SDID comes from the door's Tag. It later selects both the door bit and
                        // the OpenDoorTimeInterval slot.
                        authorize.SDID = d.Tag;
                        cardAuthorizeList.Add(authorize);
                    }
                }
            }
            // Keyed by IP so BHAuthorize can look up the server handler for the device.
            m_Dic.Add(mjdevice.IP, cardAuthorizeList);
            return m_Dic;
        }

        /// <summary>
        /// Handles one IP at a time through AsynForeachList; the loop advances only when nextAction
        /// is called. At the end it reports the code of an entry in resultDic. When called from
        /// Excute there is just one IP. ConnectionNotOpen is returned when nothing was recorded.
        /// </summary>
        private void BHAuthorize(Dictionary<string, List<CardAuthorize>> authorizeDic, Action<YKT.Comm.YKTResultCode> resultAction)
        {
            Dictionary<string, Tuple<YKT.Comm.YKTResultCode, List<CardAuthorize>>> resultDic = new Dictionary<string, Tuple<YKT.Comm.YKTResultCode, List<CardAuthorize>>>();
            string cardStr = string.Empty;
            CommFunction.AsynForeachList(authorizeDic.Select(c => c.Key).ToList(), (ip, nextAction) =>
            {
                BH804ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                List<AuthorizeCardInfo> m_authorizeCardInfo = new List<AuthorizeCardInfo>();
                List<CardAuthorize> resultList = new List<CardAuthorize>();
                // Merges grants per card number. The first grant for a card is kept, and later
                // grants for other doors OR in their door bit and copy their interval slot. For
                // example, card A on SDID 1 and SDID 2 becomes one info with Door1|Door2.
                authorizeDic[ip].ForEach(c =>
                {
                    AuthorizeCardInfo info = ConvertToBHAuthorizeCardInfo(c);
                    AuthorizeCardInfo authorizeInfo = m_authorizeCardInfo.Find(d => d.CardNo == c.CardNo);
                    if (authorizeInfo != null)
                    {
                        authorizeInfo.Authorize |= info.Authorize;
                        authorizeInfo.OpenDoorTimeInterval[c.SDID - 1] = info.OpenDoorTimeInterval[c.SDID - 1];
                    }
                    else
                    {
                        m_authorizeCardInfo.Add(info);
                    }
                });
                m_authorizeCardInfo.ForEach(c =>
                {
                    // Single quotes are doubled so each card number can sit inside an SQL string
                    // literal. For example, 12'3 becomes '12''3'.
                    cardStr += string.Format("'{0}',", c.CardNo == null ? null : c.CardNo.Replace("'", "''"));
                });
                // Drops the trailing comma that the loop above leaves.
                cardStr = cardStr.Substring(0, cardStr.Length - 1);
                // Reads every stored grant for these cards, on any device. The rows for this
                // device are filtered out further down.
                string sql = string.Format(@"  select DeviceID,DeviceTypeID,CardNo,SDID from CardAuthorize where CardNo IN ({0})", cardStr);
                Dictionary<string, List<MessageBagProcessor.MBP0000_0001.QueryDoorTag>> doorDic = new Dictionary<string, List<MessageBagProcessor.MBP0000_0001.QueryDoorTag>>();
                // The rest of the per-IP work runs in this callback. Every branch inside it must
                // end in nextAction, or the loop over IPs stops.
                DBManager.DBHandler.Single.DBService.ExcuteSqlQuery(sql, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        if (dataTable != null && dataTable.Rows.Count > 0)
                        {
                            foreach (System.Data.DataRow dr in dataTable.Rows)
                            {
                                int DeviceID = Selnetix.Comm.Helper.DBHelper.GetData<int>(dr["DeviceID"]);
                                DataStructure.ObjectType TypeID = Selnetix.Comm.Helper.DBHelper.GetData<DataStructure.ObjectType>(dr["DeviceTypeID"]);
                                string CardNo = Selnetix.Comm.Helper.DBHelper.GetData<string>(dr["CardNo"]);
                                int SDID = Selnetix.Comm.Helper.DBHelper.GetData<int>(dr["SDID"]);
                                // Groups the stored rows by card number, one QueryDoorTag per row.
                                if (doorDic.ContainsKey(CardNo))
                                {
                                    doorDic[CardNo].Add(new MessageBagProcessor.MBP0000_0001.QueryDoorTag(TypeID, DeviceID, SDID));
                                }
                                else
                                {
                                    doorDic.Add(CardNo, new List<MessageBagProcessor.MBP0000_0001.QueryDoorTag>() { new MessageBagProcessor.MBP0000_0001.QueryDoorTag(TypeID, DeviceID, SDID) });
                                }
                            }
                            m_authorizeCardInfo.ForEach(c =>
                            {
                                if (doorDic.ContainsKey(c.CardNo))
                                {
                                    List<MessageBagProcessor.MBP0000_0001.QueryDoorTag> tagList = doorDic[c.CardNo];
                                    if (getHandler != null)
                                    {
                                        // Keeps only the rows for this handler's device by
                                        // rebuilding an IdentityGUID from the row's type and ID
                                        // with zero as the third part. The grant sent to the
                                        // device therefore keeps doors already on record next to
                                        // the new ones.
                                        foreach (MessageBagProcessor.MBP0000_0001.QueryDoorTag tag in tagList.FindAll(e => getHandler.Device.Identity == new DataStructure.IdentityGUID(e.Type, e.ID, 0)))
                                        {
                                            // Maps each stored SDID to its door flag, as a grant
                                            // sent to the device does.
                                            c.Authorize |= ToDoorFlag(tag.SDID);
                                        }
                                    }
                                }
                            });
                        }
                        // When there is no handler or it is disconnected, the whole grant list for
                        // this IP is recorded as failed under DeviceOffline.
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            // errorList holds the cards the device rejected. Only an OK overall
                            // code goes on to the result list and the database step.
                            getHandler.Msg0xBL804060Handler(m_authorizeCardInfo, (resultCode, errorList) =>
                            {
                                if (YKT.Comm.YKTResultCodeHelper.IsOK(resultCode))//授权操作成功
                                {
                                    errorList.ForEach(c =>
                                    {
                                        // Each rejected card is mapped back to its first
                                        // CardAuthorize for this IP and added to the result list.
                                        CardAuthorize tmp = authorizeDic[ip].Find(d => d.CardNo == c.CardNo);
                                        if (tmp != null)
                                        {
                                            resultList.Add(tmp);
                                        }
                                    });
                                    // The check keeps the first result recorded for an IP.
                                    if (!resultDic.ContainsKey(ip))
                                    {
                                        resultDic.Add(ip, new Tuple<YKT.Comm.YKTResultCode, List<CardAuthorize>>(resultCode, resultList));
                                    }

                                    // Saves grants one at a time, each after the previous save has
                                    // reported. Once all are done, it moves on to the next IP.
                                    CommFunction.AsynForeachList(authorizeDic[ip], (tmpAuthorize, nextAction2) =>
                                    {
                                        var info = errorList.Find(d => d.CardNo == tmpAuthorize.CardNo);
                                        // Every door grant of an accepted card is saved, not only
                                        // the merged one that was sent.
                                        if (info == null)//卡片授权成功则添加/更新到数据库
                                        {
                                            CardAuthorize.AddCardAuthorize(tmpAuthorize, (dbOK) =>
                                            {
                                                if (!dbOK)
                                                {
                                                    Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}", tmpAuthorize.PersonnelName, tmpAuthorize.CardNo), LogLevel.Error);
                                                }
                                                nextAction2();
                                            });
                                        }
                                        else
                                        {
                                            nextAction2();
                                        }
                                    }, () =>
                                    {
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    // A non-OK code adds nothing to resultDic. With a single IP,
                                    // the final result is then ConnectionNotOpen.
                                    nextAction();
                                }
                            });
                        }
                        else
                        {
                            if (!resultDic.ContainsKey(ip))
                            {
                                resultDic.Add(ip, new Tuple<YKT.Comm.YKTResultCode, List<CardAuthorize>>(YKT.Comm.YKTResultCode.DeviceOffline, authorizeDic[ip]));
                            }
                            nextAction();
                        }
                    }
                    else
                    {
                        // A query error also leaves resultDic unchanged and moves on to the next
                        // IP.
                        Log.WriteLog("授权时数据库错误！", Selnetix.Comm.LogLevel.Error);
                        nextAction();
                    }
                }, false);
            }, () =>
            {
                // With one IP, the first entry is that device's code.
                if (resultDic.Count > 0)
                {
                    resultAction(resultDic.First().Value.Item1);
                }
                else
                {
                    resultAction(YKT.Comm.YKTResultCode.ConnectionNotOpen);
                }
            });
        }

        /// <summary>
        /// Maps SDID 1 to 4 to one door bit each and 0xFF to all four bits. Any other value gives
        /// None, which adds nothing when ORed.
        /// </summary>
        private OpenDoorAuthorize ToDoorFlag(int sdid)
        {
            switch (sdid)
            {
                case 0xFF:      //设置所有门禁
                    return OpenDoorAuthorize.Door1 | OpenDoorAuthorize.Door2 | OpenDoorAuthorize.Door3 | OpenDoorAuthorize.Door4;
                case 1:
                    return OpenDoorAuthorize.Door1;
                case 2:
                    return OpenDoorAuthorize.Door2;
                case 3:
                    return OpenDoorAuthorize.Door3;
                case 4:
                    return OpenDoorAuthorize.Door4;
                default:
                    return OpenDoorAuthorize.None;
            }
        }

        /// <summary>
        /// 转换指定门禁数据
        /// </summary>
        /// <param name="cardAuthorize"></param>
        /// <returns></returns>
        private AuthorizeCardInfo ConvertToBHAuthorizeCardInfo(CardAuthorize cardAuthorize)
        {
            // Grants built by CreateCardAuthorize carry a BLAuthorizeParamsInfo, which this cast
            // expects.
            BLAuthorizeParamsInfo param = cardAuthorize.AuthorizeParams as BLAuthorizeParamsInfo;
            OpenDoorAuthorize authorize = ToDoorFlag(cardAuthorize.SDID);
            AuthorizeCardInfo info = new AuthorizeCardInfo()
            {
                CardNo = cardAuthorize.CardNo,
                Password = cardAuthorize.Password,
                TermOfValidity = param.ValidityTime,
                Frequency = (ushort)param.OpenDoorCount,
                Authorize = authorize,
                Privilege = (AuthorizePrivilege)param.Privilege,
                Status = (AuthorizeStatus)param.Status,
                HolidayLimit = param.HolidayLimit,
            };
            // For 0xFF, every interval slot is set to 1. Any other SDID writes the configured
            // interval into slot SDID-1, so SDID 3 writes index 2.
            if (cardAuthorize.SDID == 0xFF)
            {
                for (int i = 0; i < info.OpenDoorTimeInterval.Count; i++)
                {
                    info.OpenDoorTimeInterval[i] = 1;
                }
            }
            else
            {
                info.OpenDoorTimeInterval[cardAuthorize.SDID - 1] = (byte)param.OpenDoorTimeInterval;
            }
            return info;
        }

        #region 延迟授权表检测
        /// <summary>
        /// Creates the timer only once but starts it on every call. The Elapsed handler stops it
        /// while a scan runs and calls this method again when the scan is done.
        /// </summary>
        public void StartCheckTime()
        {
            Log.WriteLog("准备启动延迟授权表定时器（每10分钟执行一次）", LogLevel.Info);

            if (m_CheckTimer == null)
            {
                m_CheckTimer = new System.Timers.Timer();
                m_CheckTimer.Elapsed += this.m_Timer_Elapsed;
                // 600000 ms is 10 minutes.
                m_CheckTimer.Interval = 600000;
            }
            m_CheckTimer.Start();
        }

        /// <summary>
        /// Each record falls into one of three cases. If it has not begun, it is left for a later
        /// tick. If it is inside its window, it is sent through Excute and deleted whatever the
        /// result. If its window has ended, it is deleted unsent. For example, BeginTime 09:00 with
        /// Hours 2 is sent at a 10:30 tick and dropped at an 11:05 tick.
        /// </summary>
        private void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                Log.WriteLog("正在执行延迟授权表", LogLevel.Info);
                // Stopped first so that no new tick starts while this asynchronous scan is still
                // running.
                StopCheckTimer();

                // The scan runs over a copy of the list, and the completion block takes the lock
                // again before removing entries, since callbacks may run after this lock is
                // released.
                lock (RecordLock)
                {
                    if (DelayAuthorizeList != null && DelayAuthorizeList.Count > 0)
                    {
                        List<DelayAuthorizeRecord> deleteList = new List<DelayAuthorizeRecord>();
                        CommFunction.AsynForeachList(DelayAuthorizeList.ToList(), (item, nextAction) =>
                        {
                            if (item.BeginTime <= DateTime.Now)
                            {
                                if (item.BeginTime.AddHours(item.Hours) > DateTime.Now)
                                {
                                    //执行授权
                                    this.Excute(item, (resultCode) =>
                                    {
                                        deleteList.Add(item);
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    deleteList.Add(item);
                                    nextAction();
                                }
                            }
                            else
                            {
                                nextAction();
                            }
                        }, () =>
                        {
                            lock (RecordLock)
                            {
                                for (int i = 0; i < deleteList.Count; i++)
                                {
                                    // Each finished record is removed by an Equals match. An entry
                                    // that is already gone is skipped.
                                    int index = DelayAuthorizeList.FindIndex(c => c.Equals(deleteList[i]));

                                    if (index != -1)
                                        DelayAuthorizeList.RemoveAt(index);
                                }
                            }

                            // Restarting only here means the next countdown starts after the whole
                            // scan and its removals have finished.
                            StartCheckTime();
                        });
                    }
                    else
                    {
                        StartCheckTime();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("执行延迟授权定时器异常 原因：{0}", ex.Message), LogLevel.Error);
                // Restarting after an exception keeps the periodic checks going.
                StartCheckTime();
            }
        }

        private void StopCheckTimer()
        {
            m_CheckTimer.Stop();
        }
        #endregion
    }
}
