/*
 * Wraps area and device-tree data into bindable rows for area screens. AreaManagerRecord.Create
 * turns an area object into a row whose door list holds the device-tree nodes found for that
 * area's doors. AreaDeviceRecord groups one main node with a list of other nodes.
 * AreaDeviceChildRecord copies name, location and, for one door type, a serial number out of a
 * single door node. Display strings such as DoorsName and SlaveName are rebuilt from the lists on
 * each read, and setters signal those dependent properties when the underlying list or value is
 * replaced.
 */
using System.Collections.Generic;
using System.Linq;
using System;

using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using System.Windows.Media;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 区域管理_区域列表
    /// </summary>
    public class AreaManagerRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// Keeps the area object this row was built from; Create sets it, and nothing in this class
        /// reads it.
        /// </summary>
        public AreaManagerObject CurrentObject { get; set; }

        /// <summary>
        /// 区域名称
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 区域名称
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 门列表
        /// </summary>
        private List<BaseViewNode> m_DoorList;
        /// <summary>
        /// 门列表
        /// </summary>
        public List<BaseViewNode> DoorList
        {
            get
            {
                return m_DoorList;
            }
            set
            {
                m_DoorList = value;
                // Only replacing the whole list raises notifications, while items added to the
                // existing list do not, so DoorsName and ControllerCount are signalled here
                // alongside DoorList.
                this.OnPropertyChanged("DoorList");
                this.OnPropertyChanged("DoorsName");
                this.OnPropertyChanged("ControllerCount");
            }
        }

        /// <summary>
        /// 门名称
        /// </summary>
        public string DoorsName
        {
            get
            {
                // Each location is prefixed with a newline, then everything up to and including
                // the first newline is cut off. Locations A and B therefore come out as A and B on
                // two lines with no leading break, and an empty list returns an empty string.
                // DoorList must not be null; the constructor ensures this.
                string tmpStr = string.Empty;
                if (this.DoorList.Count > 0)
                {
                    this.DoorList.ToList().ForEach(c =>
                    {
                        tmpStr = tmpStr + string.Format("\n{0}", c.Location);
                    });
                    tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n') + 1);
                }
                return tmpStr;
            }
        }
        /// <summary>
        /// 门数量 
        /// </summary>
        public int ControllerCount
        {
            get
            {
                // Equals the number of door nodes in DoorList.
                return this.DoorList.Count;
            }
        }

        /// <summary>
        /// 选中
        /// </summary>
        private bool m_IsChecked;
        public bool IsChecked
        {
            get
            {
                return this.m_IsChecked;
            }
            set
            {
                this.m_IsChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 转化
        /// </summary>
        /// <param name="areaObj"></param>
        /// <returns></returns>
        public static AreaManagerRecord Create(AreaManagerObject areaObj)
        {
            // areaObj must be non-null, because its Name is copied and its DoorList walked.
            AreaManagerRecord m_AreaManagerRecord;
            m_AreaManagerRecord = new AreaManagerRecord();
            m_AreaManagerRecord.CurrentObject = areaObj;
            m_AreaManagerRecord.Name = areaObj.Name;

            //记录
            BaseViewNode tmpNode;
            // Each door entry is resolved through DeviceTreeHelper.Single.GetNode, and entries
            // with no node are skipped, so the row can hold fewer doors than the area object.
            // Nodes are added to the list the constructor created, which raises no change
            // notification for DoorsName or ControllerCount.
            foreach (var item in areaObj.DoorList)
            {
                tmpNode = DeviceTreeHelper.Single.GetNode(item);
                if (tmpNode != null)
                {
                    m_AreaManagerRecord.DoorList.Add(tmpNode);
                }
            }
            return m_AreaManagerRecord;
        }

        /// <summary>
        /// 构造器
        /// </summary>
        public AreaManagerRecord()
        {
            // Assigned through the setter so DoorList is never null when DoorsName and
            // ControllerCount read it.
            this.DoorList = new List<BaseViewNode>();
        }
    }

    /// <summary>
    /// 区域管理_区域设备列表
    /// </summary>
    public class AreaDeviceRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 区域名称
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 区域名称
        /// </summary>
        public string Name
        {
            get
            {
                return m_Name;
            }
            set
            {
                m_Name = value;
                this.OnPropertyChanged("Name");
            }
        }
        /// <summary>
        /// 主控设备
        /// </summary>
        private BaseViewNode m_MainController;

        /// <summary>
        /// 主控设备
        /// </summary>
        public BaseViewNode MainController
        {
            get
            {
                return m_MainController;
            }
            set
            {
                m_MainController = value;
                this.OnPropertyChanged("MainController");
                this.OnPropertyChanged("MainName");
            }
        }

        /// <summary>
        /// 从控设备
        /// </summary>
        private List<BaseViewNode> m_SlaveList;

        /// <summary>
        /// 从控设备
        /// </summary>
        public List<BaseViewNode> SlaveList
        {
            get
            {
                return m_SlaveList;
            }
            set
            {
                m_SlaveList = value;
                this.OnPropertyChanged("SlaveList");
                this.OnPropertyChanged("SlaveName");
            }
        }

        /// <summary>
        /// 主控设备名称
        /// </summary>
        public string MainName
        {
            get
            {
                // Falls back to an empty string while no main node is set, which is the state
                // after construction.
                if (this.MainController != null)
                {
                    return this.MainController.Location;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// 从控设备名称
        /// </summary>
        public string SlaveName
        {
            get
            {
                // Same newline join as DoorsName: locations one per line with no leading break,
                // and empty when SlaveList is empty.
                string tmpStr = string.Empty;
                if (this.SlaveList.Count > 0)
                {
                    this.SlaveList.ToList().ForEach(c =>
                    {
                        tmpStr = tmpStr + string.Format("\n{0}", c.Location);
                    });
                    tmpStr = tmpStr.Substring(tmpStr.IndexOf('\n') + 1);
                }
                return tmpStr;
            }
        }

        /// <summary>
        /// 控制器数量
        /// </summary>
        public int ControllerCount
        {
            get
            {
                // Counts only the slave nodes; the main node is not included.
                return this.SlaveList.Count;
            }
        }

        public AreaDeviceRecord()
        {
            // SlaveList starts empty and MainController starts null.
            this.SlaveList = new List<BaseViewNode>();
        }
    }

    /// <summary>
    /// 区域管理_区域设备列表_子
    /// </summary>
    public class AreaDeviceChildRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 门结点
        /// </summary>
        public BaseViewNode DoorNode { get; set; }

        /// <summary>
        /// 门名称
        /// </summary>
        private string m_DoorName;
        /// <summary>
        /// 门名称
        /// </summary>
        public string DoorName
        {
            get
            {
                return m_DoorName;
            }
            set
            {
                m_DoorName = value;
                this.OnPropertyChanged("DoorName");
            }
        }

        /// <summary>
        /// 设备名
        /// </summary>
        private string m_Location;
        /// <summary>
        /// 设备名
        /// </summary>
        public string Location
        {
            get
            {
                return m_Location;
            }
            set
            {
                m_Location = value;
                this.OnPropertyChanged("Location");
            }
        }

        /// <summary>
        /// SN编号
        /// </summary>
        private string m_SN;
        /// <summary>
        /// SN编号
        /// </summary>
        public string SN
        {
            get
            {
                return m_SN;
            }
            set
            {
                m_SN = value;
                this.OnPropertyChanged("SN");
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        private SubordinateType m_Type;
        /// <summary>
        /// 类型
        /// </summary>
        public SubordinateType Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
                this.OnPropertyChanged("Type");
                // TypeDes and TypeBrush are derived from Type, so both are signalled with it.
                this.OnPropertyChanged("TypeDes");
                this.OnPropertyChanged("TypeBrush");
            }
        }
        /// <summary>
        /// 类型（名称）
        /// </summary>
        public string TypeDes
        {
            get
            {
                // The text comes from LanguageManager for the current Type value.
                return LanguageManager.GetString(this.Type);
            }
        }

        /// <summary>
        /// 类型笔刷
        /// </summary>
        public SolidColorBrush TypeBrush
        {
            get
            {
                var tmpType = this.Type;
                // Main maps to red; Sub and any other value map to lime. These are WPF's shared
                // Brushes instances, unlike ThroughBrush, which builds a new brush per read.
                switch (tmpType)
                {
                    case SubordinateType.Main:
                        return Brushes.Red;
                    case SubordinateType.Sub:
                    default:
                        return Brushes.Lime;
                }
            }
        }

        public AreaDeviceChildRecord(BaseViewNode doorNode)
        {
            // With a null node every field stays at its default.
            if (doorNode != null)
            {
                this.DoorNode = doorNode;
                this.DoorName = doorNode.NodeName;

                this.Location = doorNode.Location;

                // TypeID is cast to ObjectType, and only BHCommDoor fills SN; other types leave it
                // null.
                var doorTypeID = (ObjectType)doorNode.TypeID;
                switch (doorTypeID)
                {
                    case ObjectType.BHCommDoor:
                        {
                            // A BHCommDoor node must have a parent whose ObjectInfo is a
                            // BHCommDevice. Otherwise the as-cast yields null and reading SN
                            // throws.
                            this.SN = (doorNode.Parent.ObjectInfo as BHCommDevice).SN;
                            break;
                        }
                }
            }
        }
    }

}
