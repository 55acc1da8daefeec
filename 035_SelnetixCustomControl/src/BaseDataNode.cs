/*
 * Builds a bindable tree-node model from a type ID, name, ID and service ID, and picks its icon
 * from the tree icon configuration when constructed. NewDataNode is the path from a business
 * object: it passes the object's fields to the constructor and then copies its creation and
 * modification times. Property setters raise change notifications. The time setters also notify
 * their formatted text companions, so bound views refresh both.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using System;


namespace Selnetix.CustomControl
{
    /// <summary>
    /// 左侧树节点
    /// </summary>
    [Serializable]
    public class BaseDataNode : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Leaves every field at its default: ID, TypeID and ServiceID are 0, Icon and NodeName are
        /// null, and no icon lookup runs.
        /// </summary>
        public BaseDataNode()
        { }

        /// <summary>
        /// 初始化新的节点树信息
        /// </summary>
        /// <param name="typeID">类型ID</param>
        /// <param name="name">节点名称</param>
        /// <param name="id">倒叙邓ID</param>
        /// <param name="serviceID">服务ID</param>
        public BaseDataNode(int typeID, string name, int id = 0, int serviceID = 0)
        {
            this.ID = id;
            this.TypeID = typeID;
            this.ServiceID = serviceID;
            this.NodeName = name;

            // The icon is requested for the Normal status. The lambda receives the configured icon
            // dictionary, keyed by type ID, and resolves an icon from the category the node's type
            // belongs to.
            var iconName = TreeIconConfig.Single.GetResource(
                typeID,
                treeIconDic =>
                {
                    // The MJNetDevice test comes first and returns in both branches. A type that
                    // passes it never reaches the Device lookup, even when no MJNetDevice icon is
                    // configured.
                    if (BaseObject.IsSubclassOf((ObjectType)typeID, ObjectType.MJNetDevice))
                    {
                        var tempIcon = new TreeIconStruct();
                        if (treeIconDic.TryGetValue((int)ObjectType.MJNetDevice, out tempIcon))
                        {
                            return tempIcon.StatusList[TreeIconStatus.Normal].Icon;
                        }

                        return string.Empty;
                    }

                    if (BaseObject.IsSubclassOf((ObjectType)typeID, ObjectType.Device))
                    {
                        var tempIcon = new TreeIconStruct();
                        if (treeIconDic.TryGetValue((int)ObjectType.Device, out tempIcon))
                        {
                            return tempIcon.StatusList[TreeIconStatus.Normal].Icon;
                        }
                    }

                    // Types matching neither category, and Device types with no configured Device
                    // entry, yield an empty string.
                    return string.Empty;
                },
                TreeIconStatus.Normal);

            // Only a non-blank result is assigned. When no icon is found, Icon stays null and no
            // Icon change notification is raised.
            if (!string.IsNullOrWhiteSpace(iconName))
            {
                this.Icon = iconName;
            }
        }

        /// <summary>
        /// 节点ID  默认：0
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 对象类型
        /// </summary>
        public int TypeID { get; set; }

        /// <summary>
        /// 节点对应服务ID
        /// </summary>
        public int ServiceID { get; set; }

        private string m_Icon;
        /// <summary>
        /// 节点ICON图标
        /// </summary>
        public string Icon
        {
            get { return this.m_Icon; }
            set
            {
                this.m_Icon = value;
                OnPropertyChanged("Icon");
            }
        }

        private string m_NodeName;
        /// <summary>
        /// 节点名称
        /// </summary>
        public string NodeName
        {
            get { return this.m_NodeName; }
            set
            {
                this.m_NodeName = value;
                OnPropertyChanged("NodeName");
            }
        }

        private DateTime m_CreateTime;
        /// <summary>
        /// 创建时间
        /// </summary>
        public DateTime CreateTime
        {
            get
            {
                return this.m_CreateTime;
            }
            set
            {
                this.m_CreateTime = value;
                OnPropertyChanged("CreateTime");
                // CreateTimeDes has no setter of its own, so it is notified here to make bindings
                // reread the formatted text.
                OnPropertyChanged("CreateTimeDes");
            }
        }

        /// <summary>
        /// 创建时间 描述时间格式
        /// </summary>
        public string CreateTimeDes
        {
            get
            {
                // Gives year-month-day joined by hyphens, then the time in 24-hour form. A default
                // DateTime renders as year 0001 at midnight.
                return this.CreateTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        private DateTime m_ModifyTime;
        /// <summary>
        /// 最后一次修改时间
        /// </summary>
        public DateTime ModifyTime
        {
            get
            {
                return this.m_ModifyTime;
            }
            set
            {
                this.m_ModifyTime = value;
                OnPropertyChanged("ModifyTime");
                OnPropertyChanged("ModifyTimeDes");
            }
        }

        /// <summary>
        /// 最后一次修改时间 描述时间格式
        /// </summary>
        public string ModifyTimeDes
        {
            get
            {
                return this.ModifyTime.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }

        /// <summary>
        /// 返回字符字符串
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // For ID 5 and TypeID 3 this yields "ID：5 TypeID：3", with full-width colons.
            return string.Format("ID：{0} TypeID：{1}", this.ID, this.TypeID);
        }

        /// <summary>
        /// 从业务对象 BaseObject 创建一个树节点元素 BaseDataNode
        /// </summary>
        /// <param name="baseObject">业务对象</param>
        /// <returns>返回树节点集合</returns>
        public static BaseDataNode NewDataNode(BaseObject baseObject)
        {
            // A null object gives a null node rather than an exception, so callers must check the
            // result.
            if (baseObject != null)
            {
                // The object initializer runs after the constructor, so the icon is already
                // resolved when the two time setters raise their notifications.
                return new BaseDataNode(baseObject.TypeID, baseObject.Name, baseObject.ID, baseObject.ServiceID)
                {
                    CreateTime = baseObject.CreateDateTime,
                    ModifyTime = baseObject.ModifyDateTime
                };
            }

            return null;
        }
    }
}
