/*
 * Holds a selectable door entry for a list, with the identities of the door and its parent device,
 * the door's Tag as SDID, and the device model. Create reads a door node and accepts it only when
 * its parent node's object is an MJNetDevice or an MJSerialPortDevice. The second factory builds
 * an entry from a device node itself. Both factories return null when the node does not match, so
 * callers must check the result.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    public class DoorInfoRecord : BaseNotifyPropertyChanged
    {
        public IdentityGUID DeviceGuid { get; set; }
        public IdentityGUID DoorGuid { get; set; }
        public int SDID { get; set; }

        string m_Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        string m_Location;
        /// <summary>
        /// 位置
        /// </summary>
        public string Location 
        {
            get { return m_Location; }
            set 
            {
                m_Location = value;
                OnPropertyChanged("Location");
            }
        }

        string m_Model;
        /// <summary>
        /// 型号
        /// </summary>
        public string Model 
        {
            get { return m_Model; }
            set 
            {
                m_Model = value;
                OnPropertyChanged("Model");
            }
        }

        bool m_IsChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked 
        {
            get { return m_IsChecked; }
            set 
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// 创建
        /// </summary>
        public static DoorInfoRecord Create(BaseViewNode doorNode)
        {
            DoorInfoRecord result = null;
            // Null is returned when the node, its parent or the parent's object is missing. It is
            // also returned when the parent object is neither of the two device types.
            if (doorNode != null && doorNode.Parent != null && doorNode.Parent.ObjectInfo != null)
            {
                if (doorNode.Parent.ObjectInfo is MJNetDevice)
                {
                    result = new DoorInfoRecord();
                    MJNetDevice device = doorNode.Parent.ObjectInfo as MJNetDevice;
                    // SDID is copied from the Tag of the node's Door object, and DoorGuid takes
                    // that object's identity.
                    result.SDID = (doorNode.ObjectInfo as Door).Tag;
                    result.Model = device.Model;
                    result.Name = doorNode.NodeName;
                    result.Location = doorNode.Location;
                    result.DeviceGuid = device.Identity;
                    result.DoorGuid = doorNode.ObjectInfo.Identity;
                }
                else  if (doorNode.Parent.ObjectInfo is MJSerialPortDevice)
                {
                    result = new DoorInfoRecord();
                    MJSerialPortDevice device = doorNode.Parent.ObjectInfo as MJSerialPortDevice;
                    result.SDID = (doorNode.ObjectInfo as Door).Tag;
                    result.Model = device.Model;
                    result.Name = doorNode.NodeName;
                    result.Location = doorNode.Location;
                    result.DeviceGuid = device.Identity;
                    result.DoorGuid = doorNode.ObjectInfo.Identity;
                }
            }
            return result;
        }

        /// <summary>
        /// 创建
        /// </summary>
        public static DoorInfoRecord CreateToCU5816(BaseViewNode cu5816Node)
        {
            DoorInfoRecord result = null;
            // Only a node whose own object is an MJNetDevice yields a record. SDID stays 0 and
            // DoorGuid is left unassigned, and name and location come from the device node.
            if (cu5816Node != null && cu5816Node.ObjectInfo is MJNetDevice)
            {
                result = new DoorInfoRecord();
                MJNetDevice device = cu5816Node.ObjectInfo as MJNetDevice;
                result.Model = device.Model;
                result.Name = cu5816Node.NodeName;
                result.Location = cu5816Node.Location;
                result.DeviceGuid = device.Identity;
            }
            return result;
        }
    }
}
