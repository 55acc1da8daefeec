/*
 * Keeps an in-memory cache of attendance arrangements keyed by personnel ID and keeps it in step
 * with server change notifications. A lazily created singleton subscribes to the device tree
 * communication's message event in its constructor, but only if that communication exists. Both
 * Add(personnelID, action) and the notification handler fetch arrangements asynchronously through
 * Cmd0x0019 and keep only the first one returned. Add, Remove and Update take one shared lock for
 * their dictionary writes, while GetArrange reads without it. Notifications about personnel insert
 * new entries on add, drop them on delete and refresh only already cached entries on modify.
 */
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    public class AttendanceArrangeHelper
    {
        private static AttendanceArrangeHelper m_Single;
        public static AttendanceArrangeHelper Single
        {
            get
            {
                // The constructor runs before ArrangeDic is assigned below, so it must not touch
                // the dictionary; the instance is created and filled on first access only.
                if (m_Single == null)
                {
                    m_Single = new AttendanceArrangeHelper();
                    m_Single.ArrangeDic = new Dictionary<int, AttendanceArrange>();
                }
                return m_Single;
            }
        }

        private object ArrangeLock = new object();

        private AttendanceArrangeHelper()
        {
            // The constructor runs once, so if Communication is still null on first access, this
            // instance never subscribes and later notifications never reach the cache.
            if (DeviceTreeHelper.Single.Communication != null)
            {
                DeviceTreeHelper.Single.Communication.MessageBagReceived += Communication_MessageBagReceived;
            }
        }
        /// <summary>
        /// 人员id--排班
        /// </summary>
        public Dictionary<int, AttendanceArrange> ArrangeDic
        {
            get; set;
        }

        /// <summary>
        /// 从服务端获取某个人员的排班信息并加入到排班管理列表
        /// </summary>
        /// <param name="personnelID"></param>
        public void Add(int personnelID, Action action)
        {
            // The reply arrives in the callback; only attendanceList[0] is cached even if several
            // come back, and action runs in every case, including an empty reply or a person who
            // is already cached.
            YKTCmdHelper.Cmd0x0019((YKTResultCode resultCode, List<AttendanceArrange> attendanceList) =>
            {
                if (attendanceList != null && attendanceList.Count > 0)
                {
                    Add(attendanceList[0]);
                }
                action();
            }, new object[] { new List<int>() { personnelID } });
        }

        /// <summary>
        /// 添加到排班管理列表
        /// </summary>
        /// <param name="arrange"></param>
        public void Add(AttendanceArrange arrange)
        {
            try
            {

                System.Threading.Monitor.Enter(ArrangeLock);

                // A duplicate PersonnelID is ignored, so the first stored arrangement wins;
                // replacing it takes Update.
                if (arrange != null && !ArrangeDic.ContainsKey(arrange.PersonnelID))
                {
                    ArrangeDic.Add(arrange.PersonnelID, arrange);
                }


            }
            finally
            {
                System.Threading.Monitor.Exit(ArrangeLock);
            }

        }

        /// <summary>
        /// 从排班管理列表移除
        /// </summary>
        /// <param name="arrange"></param>
        public void Remove(AttendanceArrange arrange)
        {
            try
            {

                System.Threading.Monitor.Enter(ArrangeLock);
                // A null arrangement or an ID that is not cached is skipped, so removing an
                // unknown person does nothing.
                if (arrange != null && ArrangeDic.ContainsKey(arrange.PersonnelID))
                {
                    ArrangeDic.Remove(arrange.PersonnelID);
                }

            }
            finally
            {
                System.Threading.Monitor.Exit(ArrangeLock);
            }
        }

        public void Update(AttendanceArrange arrange)
        {
            try
            {

                System.Threading.Monitor.Enter(ArrangeLock);
                // Update only replaces an existing key and never inserts; a person removed before
                // a refresh arrives stays absent.
                if (arrange != null && ArrangeDic.ContainsKey(arrange.PersonnelID))
                {
                    ArrangeDic[arrange.PersonnelID] = arrange;
                }

            }
            finally
            {
                System.Threading.Monitor.Exit(ArrangeLock);
            }
        }

        /// <summary>
        /// Returns null when the ID is not cached; the lookup reads the dictionary without taking
        /// ArrangeLock.
        /// </summary>
        public AttendanceArrange GetArrange(int id)
        {
            AttendanceArrange arrange = null;

            if (ArrangeDic != null && ArrangeDic.Count > 0 && ArrangeDic.ContainsKey(id))
            {
                return ArrangeDic[id];
            }

            return arrange;
        }




        /// <summary>
        /// 通知消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead,
           YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    // MessageData[0] is the added object and MessageData[1] its XML text, which is
                    // read but not used here; only Personnel objects trigger a fetch of their
                    // arrangement by ID.
                    case 0xF001://通知-增加

                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            BaseObject addObject = e.MessageBag.MessageData[0] as BaseObject;
                            string addXml = e.MessageBag.MessageData[1] as string;
                            if (addObject.ObjectType == ObjectType.Personnel)
                            {

                                YKTCmdHelper.Cmd0x0019((YKTResultCode resultCode, List<AttendanceArrange> attendanceList) =>
                                {
                                    if (attendanceList != null && attendanceList.Count > 0)
                                    {
                                        Add(attendanceList[0]);
                                    }
                                }, new object[] { new List<int>() { addObject.ID } });

                            }


                        }

                        break;
                    case 0xF002://通知-删除
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            IdentityGUID deleteIdentity = (IdentityGUID)e.MessageBag.MessageData[0];
                            if (deleteIdentity.TypeID == ObjectType.Personnel)
                            {
                                // Keys equal PersonnelID, so this scan over a copied list of
                                // values finds the same entry a key lookup would; Remove then
                                // deletes it under the lock.
                                AttendanceArrange arrange = ArrangeDic.Values.ToList<AttendanceArrange>().Find(c => c.PersonnelID == deleteIdentity.ID);
                                if (arrange != null)
                                {
                                    Remove(arrange);
                                }

                            }


                        }
                        break;
                    case 0xF003://通知-修改
                        // Modify notices carry the old object at index 0 and the new one at index
                        // 1. The type is checked on the old object, but the ID comes from the new
                        // one.
                        if (e.MessageBag.MessageData.Count > 1)
                        {

                            BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;
                            if (oldObject.ObjectType == ObjectType.Personnel)
                            {
                                AttendanceArrange arrange = ArrangeDic.Values.ToList<AttendanceArrange>().Find(c => c.PersonnelID == newObject.Identity.ID);
                                if (arrange != null)
                                {
                                    // The refresh only starts for people already in the cache, so
                                    // modify notices never add entries. The fetched arrangement
                                    // goes through Update, which skips it if the entry was removed
                                    // in the meantime.
                                    YKTCmdHelper.Cmd0x0019((YKTResultCode resultCode, List<AttendanceArrange> attendanceList) =>
                                    {
                                        if (attendanceList != null && attendanceList.Count > 0)
                                        {
                                            Update(attendanceList[0]);
                                        }
                                    }, new object[] { new List<int>() { newObject.Identity.ID } });
                                }
                            }

                        }
                        break;
                }
            }
        }



    }
}
