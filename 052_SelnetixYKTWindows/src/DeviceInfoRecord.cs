/*
 * Holds a device or door row for display: its objects and ID, name, location, port number,
 * address, a status, a result code and a result text. Setters signal changes for themselves and
 * for the display properties derived from them. COMDes and AddrDes show "-" for unset values, and
 * TextBrush is coloured by ResultCode. ResultStr is stored separately, so setting ResultCode
 * leaves it unchanged.
 */
using System.Text;
using System.Windows.Media;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    public class DeviceInfoRecord : BaseControllerParams
    {
        public int ID { get; set; }

        public BaseObject Device { get; set; }

        public BaseObject Door { get; set; }

        public ObjectType ObjectType { get; set; }

        private string m_Name;
        /// <summary>
        /// 设备名称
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

        private string m_Location;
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

        /// <summary>
        /// Starts as Unkown, so the row has a defined code before any result is set.
        /// </summary>
        YKTResultCode m_ResultCode = YKTResultCode.Unkown;
        public YKTResultCode ResultCode 
        {
            get { return m_ResultCode; }
            set 
            {
                m_ResultCode = value;
                OnPropertyChanged("ResultCode");
                // Only TextBrush is derived from ResultCode. ResultStr must be set on its own.
                OnPropertyChanged("TextBrush");
            }
        }

        /// <summary>
        /// 操作状态
        /// </summary>
        OperatorType m_Status = OperatorType.Wait;
        /// <summary>
        /// Status starts at Wait. StatusDes is its localized text and is signalled with it.
        /// </summary>
        public OperatorType Status
        {
            get { return m_Status; }
            set
            {
                m_Status = value;
                OnPropertyChanged("Status");
                OnPropertyChanged("StatusDes");
            }
        }

        public string StatusDes
        {
            get { return LanguageManager.GetString(Status); }
        }

        private string m_ResultStr;
        public string ResultStr 
        {
            get { return m_ResultStr; }
            set 
            {
                m_ResultStr = value;
                OnPropertyChanged("ResultStr");
            }
        }

        private int m_COM;
        public int COM 
        {
            get { return m_COM; }
            set 
            {
                m_COM = value;
                OnPropertyChanged("COM");
                OnPropertyChanged("COMDes");
            }
        }

        public string COMDes 
        {
            get 
            {
                // A port number of 0 or less shows "-", and 3 shows "COM3".
                if (COM > 0)
                {
                    return string.Format("COM{0}", COM);
                }
                return "-";
            }
        }

        private int m_Addr;
        public int Addr
        {
            get { return m_Addr; }
            set
            {
                m_Addr = value;
                OnPropertyChanged("Addr");
                OnPropertyChanged("AddrDes");
            }
        }

        public string AddrDes
        {
            get
            {
                // The address follows the same rule: 0 or negative shows "-", and 12 shows "12".
                if (Addr > 0)
                {
                    return Addr.ToString();
                }
                return "-";
            }
        }


        /// <summary>
        /// 颜色
        /// </summary>
        public SolidColorBrush TextBrush
        {
            get
            {
                // A new brush is built on every read: lime when ResultCode counts as success, red
                // otherwise.
                if (YKTResultCodeHelper.IsOK(ResultCode))
                {
                    return new SolidColorBrush(Colors.Lime);
                }
                else
                {
                    return new SolidColorBrush(Colors.Red);
                }
            }
        }
    }
}
