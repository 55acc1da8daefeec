/*
 * Turns a device found on a serial port into a record for display, raising a property-change
 * notification whenever a shown value is set. The static factory copies the identity fields from a
 * SerialPortDeviceInfo. It takes the description from the device configuration entry that matches
 * the device's type number. A record is only produced when the configuration knows that type.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Windows
{
    public class SerialPortDeviceRecord : BaseNotifyPropertyChanged
    {
        private string m_SerialNumber;//序列号
        private int m_Address;//地址
        private string m_Model;//型号
        private string m_Descript;//描述
        private string m_Version;//版本号
        private string m_MAC;//MAC地址
        private bool m_IsChecked;//选中

        #region 字段
        public string SerialNumber
        {
            get { return m_SerialNumber; }
            set { m_SerialNumber = value; OnPropertyChanged("SerialNumber"); }
        }
        public int Address
        {
            get { return m_Address; }
            set { m_Address = value; OnPropertyChanged("Address"); }
        }
        /// <summary>
        /// TypeID is an auto-property, so unlike the other properties it raises no change
        /// notification when it is set.
        /// </summary>
        public ObjectType TypeID { get; set; }
        public string Model
        {
            get { return m_Model; }
            set { m_Model = value; OnPropertyChanged("Model"); }
        }
        public string Descript
        {
            get { return m_Descript; }
            set { m_Descript = value; OnPropertyChanged("Descript"); }
        }
        public string Version
        {
            get { return m_Version; }
            set { m_Version = value; OnPropertyChanged("Version"); }
        }
        public string MAC
        {
            get { return m_MAC; }
            set { m_MAC = value; OnPropertyChanged("MAC"); }
        }
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }
        #endregion 字段

        /// <summary>
        /// Returns null when devInfo is null or when DeviceConfig has no entry for its TypeID, so
        /// callers must check the result before using it.
        /// </summary>
        public static SerialPortDeviceRecord Create(SerialPortDeviceInfo devInfo)
        {
            if (devInfo != null)
            {
                // The ObjectType value is cast to int because the configuration lookup is keyed by
                // the numeric type.
                DeviceStruct deviceStruct = DeviceConfig.Single.GetDeviceStruct((int)devInfo.TypeID);
                if (deviceStruct != null)
                {
                    // IsChecked is not set here, so every new record starts unchecked (false).
                    return new SerialPortDeviceRecord
                    {
                        SerialNumber = devInfo.SerialNumber,
                        Model = devInfo.Model,
                        Version = devInfo.Version,
                        Descript = deviceStruct.Remark,
                        Address = devInfo.Address,
                        MAC = devInfo.MAC,
                        TypeID = devInfo.TypeID,
                    };
                }
            }
            return null;
        }
    }
}
