/*
 * Turns a device's basic information into a change-notifying record and moves it to and from a
 * flat byte layout. Each property setter stores its value and calls OnPropertyChanged with its own
 * name. Read walks a buffer through BaseParseUtility, sharing one offset across every call. Write
 * emits the same fields in the same order into a MemoryStream. Create fills a record from a
 * DeviceBaseInfo, so data can enter either from the device's bytes or from that plain holder.
 */
using Selnetix.Comm;
using System.Linq;

namespace Selnetix.F396.Struct
{
    /// <summary>
    /// The setters make no equality check, so every assignment calls OnPropertyChanged, even one
    /// that leaves the value unchanged. The string passed must equal the property name, so renaming
    /// a property means updating both.
    /// </summary>
    public class DevBaseInfoRecordF396 : BaseNotifyPropertyChanged, IStructSerializable
    {
        private string m_Name;
        private string m_Firmware;     //设备固件版本
        private string m_FpVer;        //指纹算法版本
        private string m_FaceVer;      //人脸算法版本
        private string m_PvVer;             //静脉算法版本
        private int m_MaxBufferLen;    //数据包最大长度
        /// <summary>
        /// No count here is checked against any limit; values are stored exactly as read or
        /// assigned, negatives included.
        /// </summary>
        private int m_UserLimit;
        private int m_FpLimit;
        private int m_FaceLimit;
        private int m_PwdLimit;
        private int m_CardLimit;
        private int m_LogLimit;
        private int m_UserCount;
        private int m_ManagerCount;
        private int m_FpCount;
        private int m_FaceCount;
        private int m_PwdCount;
        private int m_CardCount;
        private int m_LogCount;
        /// <summary>
        /// Kept apart from m_LogCount; no code here derives either log count from the other.
        /// </summary>
        private int m_AllLogCount;
        private string m_DeviceId;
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
        public string Firmware
        {
            get
            {
                return m_Firmware;
            }
            set
            {
                m_Firmware = value;
                this.OnPropertyChanged("Firmware");
            }
        }
        public string FpVer
        {
            get
            {
                return m_FpVer;
            }
            set
            {
                m_FpVer = value;
                this.OnPropertyChanged("FpVer");
            }
        }
        public string FaceVer
        {
            get
            {
                return m_FaceVer;
            }
            set
            {
                m_FaceVer = value;
                this.OnPropertyChanged("FaceVer");
            }
        }
        public string PvVer
        {
            get
            {
                return m_PvVer;
            }
            set
            {
                m_PvVer = value;
                this.OnPropertyChanged("PvVer");
            }
        }
        /// <summary>
        /// First of fifteen Int32 values in the byte layout, directly after the five version
        /// strings from Name to PvVer.
        /// </summary>
        public int MaxBufferLen
        {
            get
            {
                return m_MaxBufferLen;
            }
            set
            {
                m_MaxBufferLen = value;
                this.OnPropertyChanged("MaxBufferLen");
            }
        }
        //用户密码的容量
        public int UserLimit
        {
            get
            {
                return m_UserLimit;
            }
            set
            {
                m_UserLimit = value;
                this.OnPropertyChanged("UserLimit");
            }
        }
        public int FpLimit
        {
            get
            {
                return m_FpLimit;
            }
            set
            {
                m_FpLimit = value;
                this.OnPropertyChanged("FpLimit");
            }
        }
        public int FaceLimit
        {
            get
            {
                return m_FaceLimit;
            }
            set
            {
                m_FaceLimit = value;
                this.OnPropertyChanged("FaceLimit");
            }
        }
        public int PwdLimit
        {
            get
            {
                return m_PwdLimit;
            }
            set
            {
                m_PwdLimit = value;
                this.OnPropertyChanged("PwdLimit");
            }
        }
        public int CardLimit
        {
            get
            {
                return m_CardLimit;
            }
            set
            {
                m_CardLimit = value;
                this.OnPropertyChanged("CardLimit");
            }
        }
        public int LogLimit
        {
            get
            {
                return m_LogLimit;
            }
            set
            {
                m_LogLimit = value;
                this.OnPropertyChanged("LogLimit");
            }
        }

        //当前 的
        public int UserCount
        {
            get
            {
                return m_UserCount;
            }
            set
            {
                m_UserCount = value;
                this.OnPropertyChanged("UserCount");
            }
        }
        public int ManagerCount
        {
            get
            {
                return m_ManagerCount;
            }
            set
            {
                m_ManagerCount = value;
                this.OnPropertyChanged("ManagerCount");
            }
        }
        public int FpCount
        {
            get
            {
                return m_FpCount;
            }
            set
            {
                m_FpCount = value;
                this.OnPropertyChanged("FpCount");
            }
        }
        public int FaceCount
        {
            get
            {
                return m_FaceCount;
            }
            set
            {
                m_FaceCount = value;
                this.OnPropertyChanged("FaceCount");
            }
        }
        public int PwdCount
        {
            get
            {
                return m_PwdCount;
            }
            set
            {
                m_PwdCount = value;
                this.OnPropertyChanged("PwdCount");
            }
        }
        public int CardCount
        {
            get
            {
                return m_CardCount;
            }
            set
            {
                m_CardCount = value;
                this.OnPropertyChanged("CardCount");
            }
        }
        public int LogCount
        {
            get
            {
                return m_LogCount;
            }
            set
            {
                m_LogCount = value;
                this.OnPropertyChanged("LogCount");
            }
        }
        public int AllLogCount
        {
            get
            {
                return m_AllLogCount;
            }
            set
            {
                m_AllLogCount = value;
                this.OnPropertyChanged("AllLogCount");
            }
        }
        /// <summary>
        /// Last value of the layout: a string read and written after the fifteen ints. A field
        /// added at the end has to go after DeviceId in both Read and Write.
        /// </summary>
        public string DeviceId
        {
            get
            {
                return m_DeviceId;
            }
            set
            {
                m_DeviceId = value;
                this.OnPropertyChanged("DeviceId");
            }
        }

        #region IStructSerializable 成员

        /// <summary>
        /// Fills the record from buffer in one fixed sequence: five strings from Name to PvVer,
        /// fifteen Int32 values from MaxBufferLen to AllLogCount, then DeviceId. offSet goes by ref
        /// into every helper call, so each call starts where the last one stopped. The caller gets
        /// back the position just after DeviceId, ready for whatever follows in the same buffer.
        /// Values are assigned through the setters, so OnPropertyChanged runs 21 times and a
        /// listener can see a half-filled record between calls.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Firmware = BaseParseUtility.ReadString(buffer, ref offSet);
            this.FpVer = BaseParseUtility.ReadString(buffer, ref offSet);
            this.FaceVer = BaseParseUtility.ReadString(buffer, ref offSet);
            this.PvVer = BaseParseUtility.ReadString(buffer, ref offSet);
            // Here the layout switches from strings to ints. Swapping any ReadString and ReadInt32
            // would misalign every later field, since all of them share the one offset.
            this.MaxBufferLen = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.UserLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.FpLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.FaceLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.PwdLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.CardLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.LogLimit = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.UserCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.ManagerCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.FpCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.FaceCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.PwdCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.CardCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.LogCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.AllLogCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.DeviceId = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// Produces the byte form by handing the 21 values to WriteObject in exactly Read's order,
        /// strings as strings and ints as ints, on a fresh MemoryStream. Read and Write must be
        /// changed together, or bytes written by one no longer line up with what the other reads.
        /// </summary>
        public byte[] Write()
        {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Name through PvVer come first, to match the five ReadString calls at the start of
            // Read.
            BaseParseUtility.WriteObject(stream, this.Name);
            BaseParseUtility.WriteObject(stream, this.Firmware);
            BaseParseUtility.WriteObject(stream, this.FpVer);
            BaseParseUtility.WriteObject(stream, this.FaceVer);
            BaseParseUtility.WriteObject(stream, this.PvVer);
            // From here fifteen ints follow, in the order of Read's ReadInt32 calls.
            BaseParseUtility.WriteObject(stream, this.MaxBufferLen);
            BaseParseUtility.WriteObject(stream, this.UserLimit);
            BaseParseUtility.WriteObject(stream, this.FpLimit);
            BaseParseUtility.WriteObject(stream, this.FaceLimit);
            BaseParseUtility.WriteObject(stream, this.PwdLimit);
            BaseParseUtility.WriteObject(stream, this.CardLimit);
            BaseParseUtility.WriteObject(stream, this.LogLimit);
            BaseParseUtility.WriteObject(stream, this.UserCount);
            BaseParseUtility.WriteObject(stream, this.ManagerCount);
            BaseParseUtility.WriteObject(stream, this.FpCount);
            BaseParseUtility.WriteObject(stream, this.FaceCount);
            BaseParseUtility.WriteObject(stream, this.PwdCount);
            BaseParseUtility.WriteObject(stream, this.CardCount);
            BaseParseUtility.WriteObject(stream, this.LogCount);
            BaseParseUtility.WriteObject(stream, this.AllLogCount);
            BaseParseUtility.WriteObject(stream, this.DeviceId);
            // ToArray copies out every byte written, whatever the stream's current position.
            return stream.ToArray();
        }
        /// <summary>
        /// Makes a new record and copies each of the 21 DeviceBaseInfo values into the property
        /// with the matching name; strings are shared by reference. devInfo must not be null,
        /// because the first read of devInfo.name would throw NullReferenceException. Each copy
        /// goes through a setter, so OnPropertyChanged runs once per field on the new record.
        /// </summary>
        public static DevBaseInfoRecordF396 Create(DeviceBaseInfo devInfo)
        {
            DevBaseInfoRecordF396 record = new DevBaseInfoRecordF396();
            record.Name = devInfo.name;
            record.Firmware = devInfo.firmware;
            record.FpVer = devInfo.fpVer;
            record.FaceVer = devInfo.faceVer;
            record.PvVer = devInfo.pvVer;
            record.MaxBufferLen = devInfo.maxBufferLen;
            record.UserLimit = devInfo.userLimit;
            record.FpLimit = devInfo.fpLimit;
            record.FaceLimit = devInfo.faceLimit;
            record.PwdLimit = devInfo.pwdLimit;
            record.CardLimit = devInfo.cardLimit;
            record.LogLimit = devInfo.logLimit;
            // Counts are copied after the limits, the same grouping that Read and Write use.
            record.UserCount = devInfo.userCount;
            record.ManagerCount = devInfo.managerCount;
            record.FpCount = devInfo.fpCount;
            record.FaceCount = devInfo.faceCount;
            record.PwdCount = devInfo.pwdCount;
            record.CardCount = devInfo.cardCount;
            record.LogCount = devInfo.logCount;
            record.AllLogCount = devInfo.allLogCount;
            record.DeviceId = devInfo.deviceId;
            return record;
        }
        #endregion

    }
}
