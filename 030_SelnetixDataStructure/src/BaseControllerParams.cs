/*
 * Holds a controller's network identity and display state for binding, raises a change
 * notification from every setter, and serializes those values in a fixed order. Setting Model also
 * looks the model up in the device configuration and, when a tree icon is found, replaces Icon; it
 * is the one property whose setter changes another. State drives the localized StateDesc text.
 * Read assigns through the property setters, so parsing a buffer fires the same notifications and
 * the same icon lookup as editing the values by hand.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.Language;
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Selnetix.DataStructure
{
    public class BaseControllerParams : BaseNotifyPropertyChanged, IStructSerializable
    {
        #region 属性
        /// <summary>
        /// 图标
        /// </summary>
        private string m_Icon = "path_device";
        public string Icon
        {
            get { return m_Icon; }
            set
            {
                m_Icon = value;
                OnPropertyChanged("Icon");
            }
        }
        /// <summary>
        /// MAC地址
        /// </summary>
        private string m_MAC;
        public string MAC
        {
            get { return m_MAC; }
            set
            {
                m_MAC = value;
                OnPropertyChanged("MAC");
            }
        }
        /// <summary>
        /// IP地址
        /// </summary>
        private string m_IP;
        public string IP
        {
            get { return m_IP; }
            set
            {
                m_IP = value;
                OnPropertyChanged("IP");
            }
        }
        /// <summary>
        /// 子网掩码
        /// </summary>
        private string m_SubMask;
        public string SubMask
        {
            get { return m_SubMask; }
            set
            {
                m_SubMask = value;
                OnPropertyChanged("SubMask");
            }
        }
        /// <summary>
        /// 网关
        /// </summary>
        private string m_Gateway;
        public string Gateway
        {
            get { return m_Gateway; }
            set
            {
                m_Gateway = value;
                OnPropertyChanged("Gateway");
            }
        }
        /// <summary>
        /// 序列号
        /// </summary>
        private string m_SerialNumber;
        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set
            {
                m_SerialNumber = value;
                OnPropertyChanged("SerialNumber");
            }
        }
        /// <summary>
        /// 型号
        /// </summary>
        private string m_Model;
        public string Model
        {
            get { return m_Model; }
            set
            {
                m_Model = value;
                OnPropertyChanged("Model");
                // Only a non-null configuration entry drives the icon lookup. An unknown model
                // leaves Icon as it was.
                DeviceStruct temp;

                if (DeviceConfig.Single.DeviceInfoDic.TryGetValue(m_Model, out temp) && temp != null)
                {
                    // The callback is the fallback lookup. It applies only when the type is a
                    // Device subtype, takes entry 100's Normal-status icon, and gives an empty
                    // string otherwise so that Icon stays unchanged.
                    string icon = TreeIconConfig.Single.GetResource(temp.TypeID, treeIconDic =>
                    {
                        TreeIconStruct objTreeIconStruct;
                        return BaseObject.IsSubclassOf((ObjectType)temp.TypeID, ObjectType.Device) && treeIconDic.TryGetValue(100, out objTreeIconStruct) ? objTreeIconStruct.StatusList[TreeIconStatus.Normal].Icon : string.Empty;
                    }, TreeIconStatus.Normal);

                    // A blank result from GetResource, such as the empty string the callback
                    // yields for a non-Device type, keeps the current Icon.
                    if (!string.IsNullOrWhiteSpace(icon))
                    {
                        Icon = icon;
                    }
                }
            }
        }

        /// <summary>
        /// 是否已加入路径中
        /// </summary>
        private bool m_UsePath = true;
        public bool UsePath
        {
            get { return m_UsePath; }
            set
            {
                m_UsePath = value;
                OnPropertyChanged("UsePath");
            }
        }

        /// <summary>
        /// 连接状态
        /// </summary>
        private DeviceConnState m_State = DeviceConnState.NoAdd;
        public DeviceConnState State
        {
            get { return m_State; }
            set
            {
                m_State = value;
                OnPropertyChanged("State");
                // StateDesc has no setter and is computed from State. Its notification has to be
                // raised here for bound views to refresh the text.
                OnPropertyChanged("StateDesc");
            }
        }

        public string StateDesc
        {
            get { return LanguageManager.GetString(State); }
        }

        /// <summary>
        /// 是否勾选
        /// </summary>
        private bool m_IsChecked;
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        /// <summary>
        /// 详情
        /// </summary>
        string m_Descript;
        public string Descript
        {
            get { return m_Descript; }
            set { m_Descript = value; OnPropertyChanged("Descript"); }
        }
        #endregion

        #region 读写
        /// <summary>
        /// Each field consumes bytes from offSet in the order Write emits them. Model is read after
        /// Icon, so when the configuration supplies an icon for the model, that icon replaces the
        /// one just read from the buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Icon = BaseParseUtility.ReadString(buffer, ref offSet);
            MAC = BaseParseUtility.ReadString(buffer, ref offSet);
            IP = BaseParseUtility.ReadString(buffer, ref offSet);
            SubMask = BaseParseUtility.ReadString(buffer, ref offSet);
            Gateway = BaseParseUtility.ReadString(buffer, ref offSet);
            SerialNumber = BaseParseUtility.ReadString(buffer, ref offSet);
            Model = BaseParseUtility.ReadString(buffer, ref offSet);
            UsePath = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            // Stored as an Int32. The cast accepts values that have no named DeviceConnState
            // member.
            State = (DeviceConnState)BaseParseUtility.ReadInt32(buffer, ref offSet);
            Descript = BaseParseUtility.ReadString(buffer, ref offSet);
            IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
        }

        /// <summary>
        /// The order here is the wire layout. Adding or moving a field requires the same change in
        /// Read, otherwise every later field is parsed from the wrong bytes.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            BaseParseUtility.WriteObject(ms, Icon);
            BaseParseUtility.WriteObject(ms, MAC);
            BaseParseUtility.WriteObject(ms, IP);
            BaseParseUtility.WriteObject(ms, SubMask);
            BaseParseUtility.WriteObject(ms, Gateway);
            BaseParseUtility.WriteObject(ms, SerialNumber);
            BaseParseUtility.WriteObject(ms, Model);
            BaseParseUtility.WriteObject(ms, UsePath);
            // The enum is narrowed to int so that it matches the ReadInt32 call Read makes at this
            // position.
            BaseParseUtility.WriteObject(ms, (int)State);
            BaseParseUtility.WriteObject(ms, Descript);
            BaseParseUtility.WriteObject(ms, IsChecked);
            return ms.ToArray();
        }
        #endregion
    }
}
