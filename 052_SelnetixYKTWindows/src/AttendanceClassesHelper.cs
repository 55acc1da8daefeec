/*
 * Keeps an in-memory table of attendance class objects keyed by integer ID, held in one lazily
 * created shared instance, and keeps that table in step with add, delete and modify messages from
 * the device communication channel. The constructor subscribes to the message event only if the
 * communication object already exists when Single is first read, so that object must be set up
 * before then. Add, Remove and Update share one lock. After an add message for attendance classes,
 * or a delete or modify message that matches a stored entry, ClassesChanged is raised through
 * OnRuleChanged so listeners can reload.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selnetix.YKT.Windows
{
    public class AttendanceClassesHelper
    {
        /// <summary>
        /// Backing field for Single, created on its first read.
        /// </summary>
        private static AttendanceClassesHelper m_Single;
        public static AttendanceClassesHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new AttendanceClassesHelper();
                    // The dictionary is assigned after construction, so the private constructor
                    // must not touch ClassesDic.
                    m_Single.ClassesDic = new System.Collections.Generic.Dictionary<int, AttendanceClasses>();
                }

                return m_Single;
            }
        }

        public System.Collections.Generic.Dictionary<Int32, AttendanceClasses> ClassesDic { get; set; }

        /// <summary>
        /// Held by Add, Remove and Update around every change to ClassesDic.
        /// </summary>
        Object ClassesLock = new object();

        private AttendanceClassesHelper()
        {            
            // The subscription is made once, at first construction; if Communication is null then,
            // this table never receives messages.
            if (DeviceTreeHelper.Single.Communication != null)
            {
                DeviceTreeHelper.Single.Communication.MessageBagReceived += Communication_MessageBagReceived;
            }
        }

        public void Add(AttendanceClasses classes)
        {
            lock (ClassesLock)
            {
                // Null input and an ID already present are both ignored, so a duplicate keeps the
                // object that was stored first.
                if (classes != null && !ClassesDic.ContainsKey(classes.ID))
                {
                    ClassesDic.Add(classes.ID, classes);
                }
            }
        }

        public void Remove(AttendanceClasses classes)
        {
            lock (ClassesLock)
            {
                if (classes != null && ClassesDic.ContainsKey(classes.ID))
                {
                    ClassesDic.Remove(classes.ID);
                }
            }
        }

        /// <summary>
        /// Replaces only an ID already present; an unknown ID is not inserted.
        /// </summary>
        public void Update(AttendanceClasses classes)
        {
            lock (ClassesLock)
            {
                if (classes != null && ClassesDic.ContainsKey(classes.ID))
                {
                    ClassesDic[classes.ID] = classes;
                }
            }
        }

        /// <summary>
        /// Returns null when the dictionary is null or empty, or when the ID is missing.
        /// </summary>
        public AttendanceClasses GetClasses(int id)
        {
            AttendanceClasses classes = null;
            if (ClassesDic != null && ClassesDic.Count > 0 && ClassesDic.ContainsKey(id))
                return ClassesDic[id];
            return classes;
        }

        public event EventHandler ClassesChanged;

        /// <summary>
        /// Raises ClassesChanged with empty EventArgs; with no subscribers it does nothing.
        /// </summary>
        public void OnRuleChanged()
        {
            if (ClassesChanged != null)
            {
                ClassesChanged(this, new EventArgs());
            }
        }

        void Communication_MessageBagReceived(object sender, Communication.MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                // Message IDs other than the three cases below are ignored.
                switch (e.MessageBag.Head.MsgID)
                {
                    case 0xF001:
                        //增加
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            var newObject = e.MessageBag.MessageData[0] as BaseObject;

                            //如果是班次信息
                            if (newObject.ObjectType == ObjectType.AttendanceClasses)
                            {
                                Add(newObject as AttendanceClasses);

                                OnRuleChanged();
                            }
                        }
                        break;
                    case 0xF002:
                        //删除
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            IdentityGUID deleteIdentity = (IdentityGUID)e.MessageBag.MessageData[0];

                            if (deleteIdentity.TypeID == ObjectType.AttendanceClasses)
                            {
                                // A delete message carries only an IdentityGUID, so the entry is
                                // found by comparing Identity across a snapshot of the values and
                                // then removed by its ID.
                                List<AttendanceClasses> tempList = ClassesDic.Values.ToList();
                                AttendanceClasses matchedItem = tempList.Find(c => c.Identity == deleteIdentity);

                                if (matchedItem != null)
                                {
                                    Remove(matchedItem);

                                    OnRuleChanged();
                                }
                            }
                        }
                        break;
                    case 0xF003:
                        //修改
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            BaseObject oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            BaseObject newObject = e.MessageBag.MessageData[1] as BaseObject;

                            // Only the old object's type is checked; the lookup and the
                            // replacement both use the new object.
                            if (oldObject.ObjectType == ObjectType.AttendanceClasses)
                            {
                                List<AttendanceClasses> tempList = ClassesDic.Values.ToList();
                                AttendanceClasses matchedItem = tempList.Find(c => c.Identity == newObject.Identity);

                                if (matchedItem != null)
                                {
                                    // Update keys on the new object's ID, so the entry is replaced
                                    // only if that ID is stored.
                                    Update(newObject as AttendanceClasses);

                                    OnRuleChanged();
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
