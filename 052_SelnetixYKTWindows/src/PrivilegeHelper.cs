/*
 * Tracks the signed-in operator and a cache of privilege objects keyed by ID, and answers
 * permission checks for privilege flags, modules and tree nodes. GetPrivilegeObj fills the cache
 * by fetching the organize root and then each of its children in turn. Later additions, removals
 * and updates arrive through the communication layer's MessageBagReceived event; they are applied
 * under a lock, and then PrivilegeChanged is raised. CurrentPrivilege is resolved from the cache
 * through the operator's BindPrivilegeID, so it is null until the matching object has been loaded.
 * Super admins pass every check, except the module check when the module is not the one on screen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class PrivilegeHelper
    {
        private static PrivilegeHelper m_Single;

        public static PrivilegeHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new PrivilegeHelper();
                    // The dictionary is created together with the instance, so Add, Remove and
                    // Update can index it without a null check.
                    m_Single.PrivilegeObjectDic = new Dictionary<int, PrivilegeObject>();
                }
                return m_Single;
            }
        }

        public event EventHandler PrivilegeChanged;

        public Operator CurrentOperator { get; set; }

        public PrivilegeObject CurrentPrivilege
        {
            get
            {
                // Returns null when no operator is set, when BindPrivilegeID is zero or negative,
                // or when that ID is not in the cache yet.
                if (CurrentOperator != null && PrivilegeObjectDic != null
                    && CurrentOperator.BindPrivilegeID > 0 && PrivilegeObjectDic.ContainsKey(CurrentOperator.BindPrivilegeID))
                {
                    return PrivilegeObjectDic[CurrentOperator.BindPrivilegeID];
                }
                else
                {
                    return null;
                }
            }
        }
        public Dictionary<int, PrivilegeObject> PrivilegeObjectDic { get; set; }

        /// <summary>
        /// Add, Remove and Update serialize their writes on this lock.
        /// </summary>
        private object PrivilegeLock = new object();

        private PrivilegeHelper()
        {
            // Subscription happens only here, when the singleton is first created; if
            // Communication is still null at that moment, this instance handles no messages.
            // Removing before adding keeps the handler from being attached twice.
            if (YKTCmdHelper.Communication != null)
            {
                YKTCmdHelper.Communication.MessageBagReceived -= new EventHandler<MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communication_MessageBagReceived);
                YKTCmdHelper.Communication.MessageBagReceived += new EventHandler<MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communication_MessageBagReceived);
            }
        }

        public void GetPrivilegeObj(Action<bool> resultAction)
        {
            YKTCmdHelper.Cmd0x0006(serviceObj =>
            {
                // A null root ends the load with false and leaves the cache as it was.
                if (serviceObj == null)
                {
                    Selnetix.Comm.Log.WriteLog("未获取到人员根节点");
                    resultAction(false);
                    return;
                }
                var serviceNode = new ServiceViewNode(serviceObj, YKTCmdHelper.Communication);

                var organize = serviceNode.ObjectInfo as Organize;
                // Children are copied to a list, so the walk works on the identities present at
                // this moment.
                var childs = organize.Childs.ToList();

                Action<IdentityGUID, Action> idenFunc = (item, nextAction) => {
                    YKTCmdHelper.Cmd0x0006(getObject =>
                    {
                        if (getObject != null)
                        {
                            // Only identities whose type is not a tree type, and whose fetched
                            // object is a PrivilegeObject, are cached. Add skips IDs already
                            // present, so running the load again adds nothing twice.
                            if (!BaseObject.IsTreeObjectOf(item.TypeID) && getObject.ObjectType == ObjectType.PrivilegeObject)
                            {
                                Single.Add(getObject as PrivilegeObject);
                            }
                        }
                        // nextAction is called on every path, including a null result, so one
                        // missing child does not stop the remaining fetches.
                        nextAction();
                    }, item);
                };

                Action completed = () => {
                    // True reports that the walk finished, even when no privilege object was
                    // found.
                    resultAction(true);
                };
                Selnetix.Comm.CommFunction.AsynForeachList<IdentityGUID>(childs, idenFunc, completed);

            }, new IdentityGUID(ObjectType.Organize, 1, 0));
        }

        public bool CheckPrivilege(PrivilegeType m_PrivilegeType, PrivilegeTag m_PrivilegeTag, bool showMsg = true)
        {
            bool bFlag = false;
            // A super admin gets true at once, and no dialog is shown.
            if (CurrentOperator != null && CurrentOperator.IsSuperAdmin)
            {
                return true;
            }
            else if (CurrentPrivilege != null && CurrentPrivilege.PrivilegeDic != null
                && CurrentPrivilege.PrivilegeDic.ContainsKey(m_PrivilegeType))
            {
                // The stored value must contain every bit of the requested tag. With granted
                // 0b0101, tag 0b0100 gives 0b0100 and passes, while tag 0b0110 gives 0b0100 and
                // fails. A missing privilege or a missing type counts as denied.
                bFlag = (CurrentPrivilege.PrivilegeDic[m_PrivilegeType] & m_PrivilegeTag) == m_PrivilegeTag;
            }
            if (bFlag == false)
            {
                // A denial shows the CommKey.Comm_Key1325 message unless showMsg is false.
                if (showMsg)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1325));
                }
            }
            return bFlag;
        }

        /// <summary>
        /// Decides whether a tree node may be used, and never shows a dialog. An objType of
        /// Organize selects the personnel rules; any other value selects the device rules. Group,
        /// card and personnel identities, and any MJNetDevice subtype, are always allowed. A node
        /// already present in the matching tree helper is also allowed; otherwise the identity must
        /// be listed in DepartmentDic or DevDic. Without a super admin or a current privilege, the
        /// answer is false.
        /// </summary>
        public bool CheckPrivilege(ObjectType objType, IdentityGUID identity)
        {
            if (CurrentOperator != null && CurrentOperator.IsSuperAdmin)
            {
                return true;
            }
            else if (CurrentPrivilege != null)
            {
                if (objType == ObjectType.Organize)
                {
                    if (identity.TypeID == ObjectType.Group
                        || identity.TypeID == ObjectType.Card
                        || identity.TypeID == ObjectType.Personnel)
                    {
                        return true;
                    }
                    else if (PersonnelTreeHelper.Single.GetNode(identity) != null)
                    {
                        return true;
                    }
                    else
                    {
                        return CurrentPrivilege.DepartmentDic.Contains(identity);
                    }
                }
                else
                {
                    if (BaseObject.IsSubclassOf(identity.TypeID, ObjectType.MJNetDevice))
                    {
                        return true;
                    }
                    else if (DeviceTreeHelper.Single.GetNode(identity) != null)
                    {
                        return true;
                    }
                    else
                    {
                        return CurrentPrivilege.DevDic.Contains(identity);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Uses the same rules as the two-argument overload, except that the tree lookup uses
        /// parentIdentity. A child whose parent is already in the tree is allowed; only otherwise
        /// is the child itself looked up in DepartmentDic or DevDic.
        /// </summary>
        public bool CheckPrivilege(ObjectType objType, IdentityGUID childIdentity, IdentityGUID parentIdentity)
        {
            if (CurrentOperator != null && CurrentOperator.IsSuperAdmin)
            {
                return true;
            }
            else if (CurrentPrivilege != null)
            {
                if (objType == ObjectType.Organize)
                {
                    if (childIdentity.TypeID == ObjectType.Group
                        || childIdentity.TypeID == ObjectType.Card
                        || childIdentity.TypeID == ObjectType.Personnel)
                    {
                        return true;
                    }
                    var parentNode = PersonnelTreeHelper.Single.GetNode(parentIdentity);
                    if (parentNode != null)
                    {
                        return true;
                    }
                    else
                    {
                        return CurrentPrivilege.DepartmentDic.Contains(childIdentity);
                    }
                }
                else
                {
                    if (BaseObject.IsSubclassOf(childIdentity.TypeID, ObjectType.MJNetDevice))
                    {
                        return true;
                    }
                    var parentNode = DeviceTreeHelper.Single.GetNode(parentIdentity);
                    if (parentNode != null)
                    {
                        return true;
                    }
                    else
                    {
                        return CurrentPrivilege.DevDic.Contains(childIdentity);
                    }
                }
            }
            return false;
        }

        public bool CheckPrivilege(int moduleType, PrivilegeTag m_PrivilegeTag, bool showMsg = true)
        {
            bool bFlag = false;
            PrivilegeType comPrivilegeType = PrivilegeType.DeviceManager;
            ModuleType curModuleType = YKTFrameworkWindow.CurrentControl.CurrentModuleType;
            // Only the module now shown in YKTFrameworkWindow can pass. A different moduleType
            // returns false even for a super admin, and still shows the message when showMsg is
            // true.
            if (moduleType == (int)curModuleType)
            {
                if (CurrentOperator != null && CurrentOperator.IsSuperAdmin)
                {
                    return true;
                }

                // Maps the module to its privilege type, with AuthorityManager mapping to
                // PrivilegeManager. A module not listed here keeps the DeviceManager default, so
                // it is checked against device-management rights.
                switch (curModuleType)
                {
                    case ModuleType.DeviceManager:
                        comPrivilegeType = PrivilegeType.DeviceManager;
                        break;
                    case ModuleType.PersonnelManager:
                        comPrivilegeType = PrivilegeType.PersonnelManager;
                        break;
                    case ModuleType.AuthorityManager:
                        comPrivilegeType = PrivilegeType.PrivilegeManager;
                        break;
                    case ModuleType.MonitorManager:
                        comPrivilegeType = PrivilegeType.MonitorManager;
                        break;
                    case ModuleType.AttendanceManager:
                        comPrivilegeType = PrivilegeType.AttendanceManager;
                        break;
                }
                if (CurrentPrivilege != null && CurrentPrivilege.PrivilegeDic != null && CurrentPrivilege.PrivilegeDic.ContainsKey(comPrivilegeType))
                {
                    // Uses the same full-mask rule as the PrivilegeType overload: every bit of the
                    // tag must be granted.
                    bFlag = (CurrentPrivilege.PrivilegeDic[comPrivilegeType] & m_PrivilegeTag) == m_PrivilegeTag;
                }
            }

            if (bFlag == false)
            {
                if (showMsg)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1325));
                }
            }
            return bFlag;
        }

        /// <summary>
        /// Null objects and already-known IDs are ignored, so the first object stored for an ID
        /// stays until Update or Remove.
        /// </summary>
        public void Add(PrivilegeObject privilege)
        {
            lock (PrivilegeLock)
            {
                if (privilege != null)
                {
                    if (!PrivilegeObjectDic.ContainsKey(privilege.ID))
                        PrivilegeObjectDic.Add(privilege.ID, privilege);
                }
            }
        }

        /// <summary>
        /// Removes by ID alone; a null object or an unknown ID changes nothing.
        /// </summary>
        public void Remove(PrivilegeObject privilege)
        {
            lock (PrivilegeLock)
            {
                if (privilege != null)
                {
                    if (PrivilegeObjectDic.ContainsKey(privilege.ID))
                        PrivilegeObjectDic.Remove(privilege.ID);
                }
            }
        }

        /// <summary>
        /// Replaces only an existing entry; an object with an unknown ID is not inserted.
        /// </summary>
        public void Update(PrivilegeObject privilege)
        {
            lock (PrivilegeLock)
            {
                if (privilege != null)
                {
                    if (PrivilegeObjectDic.ContainsKey(privilege.ID))
                        PrivilegeObjectDic[privilege.ID] = privilege;
                }
            }
        }

        public void ShowMsg()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1325));
        }

        /// <summary>
        /// Runs the subscribed handlers synchronously on the calling thread.
        /// </summary>
        public void OnPrivilegeChanged()
        {
            if (PrivilegeChanged != null)
            {
                PrivilegeChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// Applies pushed changes to the cache, and ignores other message IDs. The removal and
        /// update branches raise PrivilegeChanged only when a cached entry matched. The first
        /// branch raises it after every privilege object, even when Add skipped a known ID.
        /// </summary>
        void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead, YKTMessageBag> e)
        {
            if (e.MessageBag != null)
            {
                switch (e.MessageBag.Head.MsgID)
                {
                    case 0xF001:
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // The first data item is taken as the new object, and only
                            // PrivilegeObject types are cached.
                            var newObject = e.MessageBag.MessageData[0] as BaseObject;
                            {
                                if (newObject.ObjectType == ObjectType.PrivilegeObject)
                                {
                                    this.Add(newObject as PrivilegeObject);
                                    OnPrivilegeChanged();
                                }
                            }
                        }
                        break;
                    case 0xF002:
                        if (e.MessageBag.MessageData.Count > 0)
                        {
                            // This message carries an identity rather than an object, so the
                            // cached entry is found by comparing Identity and is then removed by
                            // its ID.
                            var deleteIdentity = (IdentityGUID)e.MessageBag.MessageData[0];
                            {
                                if (deleteIdentity.TypeID == ObjectType.PrivilegeObject)
                                {
                                    var curPrivilegeObj = PrivilegeObjectDic.Values.ToList().Find(c => c.Identity == deleteIdentity);
                                    if (curPrivilegeObj != null)
                                    {
                                        Remove(curPrivilegeObj);
                                        OnPrivilegeChanged();
                                    }
                                    
                                }
                            }
                        }
                        break;
                    case 0xF003:
                        // Both items are needed: index 0 is the old object, whose type decides,
                        // and index 1 is the new one.
                        if (e.MessageBag.MessageData.Count > 1)
                        {
                            var oldObject = e.MessageBag.MessageData[0] as BaseObject;
                            var newObject = e.MessageBag.MessageData[1] as BaseObject;

                            if (oldObject.ObjectType == ObjectType.PrivilegeObject)
                            {
                                // The entry is matched on the new object's Identity, and Update
                                // then replaces it by ID. An object not cached yet is ignored
                                // rather than added.
                                var curPrivilegeObj = PrivilegeObjectDic.Values.ToList().Find(c => c.Identity == newObject.Identity);
                                if (curPrivilegeObj != null)
                                {
                                    Update(newObject as PrivilegeObject);
                                    OnPrivilegeChanged();
                                }
                            }
                        }
                        break;
                }
            }
        }
    }
}
