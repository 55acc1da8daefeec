/*
 * Keeps one process-wide store of privilege objects keyed by ID, together with the operator who is
 * signed in. CurrentPrivilege finds the operator's bound privilege in that store, and both
 * CheckPrivilege overloads test the requested flag bits against it, showing a message when access
 * is denied. The constructor subscribes to incoming communication messages, and those messages
 * add, remove or replace stored privileges and then raise PrivilegeChanged. The subscription
 * happens only if LKDeviceTreeHelper.Single.Communication already exists the first time Single is
 * read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
namespace Selnetix.YKT.Windows
{
    public class LKPrivilegeHelper
    {
        #region  财产
        private static LKPrivilegeHelper m_Single = null;

        public static LKPrivilegeHelper Single
        {
            get
            {
                // The instance is created on first read. The dictionary is assigned only after the
                // constructor returns, so the constructor must not use PrivilegeObjectDic.
                if (m_Single == null)
                {
                    m_Single = new LKPrivilegeHelper();
                    m_Single.PrivilegeObjectDic = new Dictionary<int, PrivilegeObject>();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 使用者
        /// </summary>
        public Operator CurrentOperator
        {
            get;
            set;
        }

        /// <summary>
        /// 权限锁
        /// </summary>
        private object PrivilegeLock = new object();


        /// <summary>
        /// 当前权限
        /// </summary>
        public PrivilegeObject CurrentPrivilege
        {
            get
            {
                // Returns null when there is no operator, when BindPrivilegeID is zero or
                // negative, or when that ID is not stored. The checks below then deny everyone
                // except a super admin.
                if (CurrentOperator != null && PrivilegeObjectDic != null && CurrentOperator.BindPrivilegeID > 0 && PrivilegeObjectDic.ContainsKey(CurrentOperator.BindPrivilegeID))
                    return PrivilegeObjectDic[CurrentOperator.BindPrivilegeID];
                else
                    return null;
            }
        }

        /// <summary>
        /// 权限字典
        /// </summary>
        public Dictionary<int, PrivilegeObject> PrivilegeObjectDic
        {
            get;
            set;
        }

        #endregion

        #region  构造函数

        private LKPrivilegeHelper()
        {
            if (LKDeviceTreeHelper.Single.Communication != null)
            {
                LKDeviceTreeHelper.Single.Communication.MessageBagReceived += new EventHandler<Selnetix.Communication.MessageBagEventArgs<Cloud.Protocol.CloudMessageHead, Cloud.Protocol.CloudMessageBag>>(Communication_MessageBagReceived);
            }
        }

        #endregion

        #region  公共方法

        /// <summary>
        /// 检查权限
        /// </summary>
        /// <param name="m_PrivilegeType"></param>
        /// <param name="m_PrivilegeTag"></param>
        /// <returns></returns>
        public bool CheckPrivilege(PrivilegeType m_PrivilegeType, PrivilegeTag m_PrivilegeTag, bool showMsg = true)
        {
            bool canhandle = false;

            //如果是超级管理模式　可以处理一切事务
            if (CurrentOperator != null && CurrentOperator.IsSuperAdmin)
            {
                return true;
            }

            if (CurrentPrivilege != null && CurrentPrivilege.PrivilegeDic != null)
            {
                if (CurrentPrivilege.PrivilegeDic.ContainsKey(m_PrivilegeType))
                {
                    // Every requested bit must be present. If the stored value has bits 2 and 4
                    // set and the tag asks for 2, the AND gives 2, which equals the tag. A tag
                    // asking for 1 and 2 leaves only 2 after the AND and fails.
                    canhandle = (CurrentPrivilege.PrivilegeDic[m_PrivilegeType] & m_PrivilegeTag) == m_PrivilegeTag;
                }
            }

            // A missing privilege, a missing type entry or missing bits all come here, and the
            // denial message appears unless showMsg is false.
            if (!canhandle)
            {
                if (showMsg)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1325));
                }
            }

            return canhandle;
        }

        public bool CheckPrivilege(int moduleType, PrivilegeTag m_PrivilegeTag, bool showMsg = true)
        {
            bool canhandle = false;
            // This default is kept when the current module matches none of the switch cases.
            var type = PrivilegeType.DeviceManager;
            var currentM = LKFrameworkWindow.CurrentControl.CurrentModuleType;

            // If moduleType differs from the active module, the result is false, and that holds
            // even for a super admin.
            if ((int)currentM == moduleType)
            {
                //如果是超级管理模式　可以处理一切事务
                if (CurrentOperator != null && CurrentOperator.IsSuperAdmin)
                {
                    return true;
                }

                // Maps the active module to the privilege type it is checked under. For example,
                // AuthorityManager maps to PrivilegeManager.
                switch (currentM)
                {
                    case ModuleType.DeviceManager:
                        type = PrivilegeType.DeviceManager;
                        break;
                    case ModuleType.PersonnelManager:
                        type = PrivilegeType.PersonnelManager;
                        break;
                    case ModuleType.AuthorityManager:
                        type = PrivilegeType.PrivilegeManager;
                        break;
                    case ModuleType.MonitorManager:
                        type = PrivilegeType.MonitorManager;
                        break;
                    case ModuleType.AttendanceManager:
                        type = PrivilegeType.AttendanceManager;
                        break;
                }

                if (CurrentPrivilege != null && CurrentPrivilege.PrivilegeDic != null)
                {
                    if (CurrentPrivilege.PrivilegeDic.ContainsKey(type))
                    {
                        canhandle = (CurrentPrivilege.PrivilegeDic[type] & m_PrivilegeTag) == m_PrivilegeTag;
                    }
                }
            }

            if (!canhandle)
            {
                if (showMsg)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1325));
                }
            }

            return canhandle;
        }

        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="privilege"></param>
        public void Add(PrivilegeObject privilege)
        {
            lock (PrivilegeLock)
            {
                // Null objects and already stored IDs are ignored, so the first object added for
                // an ID stays until Update or Remove changes it.
                if (privilege != null && !PrivilegeObjectDic.ContainsKey(privilege.ID))
                {
                    PrivilegeObjectDic.Add(privilege.ID, privilege);
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="privilege"></param>
        public void Remove(PrivilegeObject privilege)
        {
            lock (PrivilegeLock)
            {
                if (privilege != null && PrivilegeObjectDic.ContainsKey(privilege.ID))
                {
                    PrivilegeObjectDic.Remove(privilege.ID);
                }
            }
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="privilege"></param>
        public void Update(PrivilegeObject privilege)
        {
            lock (PrivilegeLock)
            {
                // Only an existing ID is replaced. An unknown ID is not added.
                if (privilege != null && PrivilegeObjectDic.ContainsKey(privilege.ID))
                {
                    PrivilegeObjectDic[privilege.ID] = privilege;
                }
            }
        }

        #region 权限发生了变化
        public event EventHandler PrivilegeChanged;

        /// <summary>
        /// The event is checked for subscribers before it is raised, and it is raised with an empty
        /// EventArgs.
        /// </summary>
        public void OnPrivilegeChanged()
        {
            if (PrivilegeChanged != null)
            {
                this.PrivilegeChanged(this, new EventArgs());
            }
        }

        #endregion

        #endregion

        #region 事件处理

        /// <summary>
        /// Dispatches on Head.MsgID. 61441 adds the first data item when it is a privilege object.
        /// 61442 removes the stored privilege whose Identity equals the IdentityGUID sent. 61443
        /// replaces a stored privilege with the second data item. PrivilegeChanged is raised only
        /// after a matching add, remove or replace, and every other message ID is ignored.
        /// </summary>
        void Communication_MessageBagReceived(object sender, Selnetix.Communication.MessageBagEventArgs<Cloud.Protocol.CloudMessageHead, Cloud.Protocol.CloudMessageBag> e)
        {
            var bag = e.MessageBag;
            if (bag != null)
            {
                int msgID = bag.Head.MsgID;
                switch (msgID)
                {
                    case 61441:
                        {
                            if (bag.MessageData.Count > 0)
                            {
                                BaseObject obj = bag.MessageData[0] as BaseObject;
                                if (obj.ObjectType == ObjectType.PrivilegeObject)
                                {
                                    this.Add(obj as PrivilegeObject);
                                    this.OnPrivilegeChanged();
                                }
                            }
                        }
                        break;
                    case 61442:
                        {
                            if (bag.MessageData.Count > 0)
                            {
                                var ids = (IdentityGUID)bag.MessageData[0];

                                if (ids.TypeID == ObjectType.PrivilegeObject)
                                {
                                    // The search runs over a list copy of the values and matches
                                    // on Identity rather than on the dictionary key.
                                    var removeObj = this.PrivilegeObjectDic.Values.ToList().Find((c) =>
                                    {
                                        return c.Identity == ids;
                                    });

                                    if (removeObj != null)
                                    {
                                        this.Remove(removeObj);
                                        this.OnPrivilegeChanged();
                                    }

                                }
                            }
                        }
                        break;
                    case 61443:
                        {
                            // The message must carry at least two items, with the old object first
                            // and the new one second.
                            if (bag.MessageData.Count > 1)
                            {
                                BaseObject oldData = bag.MessageData[0] as BaseObject;
                                BaseObject newData = bag.MessageData[1] as BaseObject;
                                if (oldData.ObjectType == ObjectType.PrivilegeObject)
                                {
                                    // The type is checked on the old object, but the stored entry
                                    // is found by the new object's Identity.
                                    var oldPriv = this.PrivilegeObjectDic.Values.ToList().Find((c) =>
                                    {
                                        return c.Identity == newData.Identity;
                                    });

                                    if (oldPriv != null)
                                    {
                                        this.Update(newData as PrivilegeObject);
                                        this.OnPrivilegeChanged();
                                    }
                                }
                            }
                        }

                        break;
                    default:
                        break;
                }
            }
        }

        #endregion

    }

    /// <summary>
    /// A plain set of properties for one privilege entry, with no behavior of its own.
    /// </summary>
    public class LKPrivilegeRecord
    {
        public int TypeID { get; set; }

        public int Index { get; set; }

        public string Name { get; set; }

        public string Icon { get; set; }

        public string Decript { get; set; }
    }
}
