/*
 * Holds the parameters of one BL-series controller found by a search, raises a property-change
 * notification from every setter declared here, and converts the whole record to and from a flat
 * byte array. Read and Write walk the same 22 fields in the same order through BaseParseUtility,
 * so a buffer produced by Write can be fed back to Read. The fields not declared here come first,
 * followed by the BL-specific ones. This layout is the class's own and differs from the device
 * reply, which SearchToBL decodes byte by byte into a new instance. SN is SerialNumber with every
 * occurrence of Model removed: Model "AB-12345" and SerialNumber "AB-1234500000042" give
 * "00000042".
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System;
using System.IO;

namespace Selnetix.Search
{
    /// <summary>
    /// 道闸控制器返回的参数
    /// </summary>
    public class BLControllerParams : BaseControllerParams, IStructSerializable
    {
        /// <summary>
        /// 默认密码
        /// </summary>
        public const string DEFAULT_PWD="FFFFFFFF";
        /// <summary>
        /// 不包括机型的SN
        /// </summary>
        public string SN { get { return SerialNumber.Replace(Model, ""); } }

        #region 属性

        /// <summary>
        /// Module identity. SearchToBL fills it from the four bytes right after the opening 0x7E of
        /// a reply, read in reversed byte order. SetNetIdentity writes it as the module ID and
        /// again, byte-reversed, in the packet-number slot.
        /// </summary>
        private uint m_Identity;
        public uint Identity
        {
            get { return m_Identity; }
            set { m_Identity = value; OnPropertyChanged("Identity"); }
        }

        /// <summary>
        /// Decoded from four BCD bytes of the reply. SetNetIdentity encodes it back to BCD in the
        /// user-ID slot.
        /// </summary>
        private string m_Password;
        public string Password
        {
            get { return m_Password; }
            set { m_Password = value; OnPropertyChanged("Password"); }
        }

        /// <summary>
        /// DNS and ReserveDNS hold dotted-decimal text built from four raw reply bytes each.
        /// </summary>
        private string m_DNS;
        public string DNS
        {
            get { return m_DNS; }
            set { m_DNS = value; OnPropertyChanged("DNS"); }
        }

        private string m_ReserveDNS;
        public string ReserveDNS
        {
            get { return m_ReserveDNS; }
            set { m_ReserveDNS = value; OnPropertyChanged("ReserveDNS"); }
        }

        /// <summary>
        /// The reply carries the mode as a single byte that is cast to TcpWorkMode, but Read and
        /// Write here store it as a 32-bit int.
        /// </summary>
        private TcpWorkMode m_Mode;
        public TcpWorkMode Mode
        {
            get { return m_Mode; }
            set { m_Mode = value; OnPropertyChanged("Mode"); }
        }

        /// <summary>
        /// LocalTcpPort, LocalUdpPort and TargetPort are read from the reply as 16-bit values in
        /// reversed byte order.
        /// </summary>
        private ushort m_LocalTcpPort;
        public ushort LocalTcpPort
        {
            get { return m_LocalTcpPort; }
            set { m_LocalTcpPort = value; OnPropertyChanged("LocalTcpPort"); }
        }

        private ushort m_LocalUdpPort;
        public ushort LocalUdpPort
        {
            get { return m_LocalUdpPort; }
            set { m_LocalUdpPort = value; OnPropertyChanged("LocalUdpPort"); }
        }

        private ushort m_TargetPort;
        public ushort TargetPort
        {
            get { return m_TargetPort; }
            set { m_TargetPort = value; OnPropertyChanged("TargetPort"); }
        }

        private string m_TargetIP;
        public string TargetIP
        {
            get { return m_TargetIP; }
            set { m_TargetIP = value; OnPropertyChanged("TargetIP"); }
        }

        /// <summary>
        /// Set to true when the reply's byte for it is nonzero.
        /// </summary>
        private bool m_UseAutoIP;
        public bool UseAutoIP
        {
            get { return m_UseAutoIP; }
            set { m_UseAutoIP = value; OnPropertyChanged("UseAutoIP"); }
        }

        /// <summary>
        /// Taken from a 99-byte reply field, with NUL padding turned into spaces and then trimmed.
        /// </summary>
        private string m_TargetDomainName;
        public string TargetDomainName
        {
            get { return m_TargetDomainName; }
            set { m_TargetDomainName = value; OnPropertyChanged("TargetDomainName"); }
        }
        #endregion
        /// <summary>
        /// Consumes the fields starting at offSet and leaves offSet just past the last one, so a
        /// caller can read several records from one buffer in sequence. The order must match Write
        /// exactly, because any swap would shift every later field. Enums are restored from Int32
        /// values.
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
            State = (DeviceConnState)BaseParseUtility.ReadInt32(buffer, ref offSet);
            Descript = BaseParseUtility.ReadString(buffer, ref offSet);
            IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            Identity = BaseParseUtility.ReadUInt32(buffer, ref offSet);
            Password = BaseParseUtility.ReadString(buffer, ref offSet);
            DNS = BaseParseUtility.ReadString(buffer, ref offSet);
            ReserveDNS = BaseParseUtility.ReadString(buffer, ref offSet);
            Mode = (TcpWorkMode)BaseParseUtility.ReadInt32(buffer, ref offSet);
            LocalTcpPort = BaseParseUtility.ReadUInt16(buffer, ref offSet);
            LocalUdpPort = BaseParseUtility.ReadUInt16(buffer, ref offSet);
            TargetPort = BaseParseUtility.ReadUInt16(buffer, ref offSet);
            TargetIP = BaseParseUtility.ReadString(buffer, ref offSet);
            UseAutoIP = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            TargetDomainName = BaseParseUtility.ReadString(buffer, ref offSet);
        }

        /// <summary>
        /// Serializes into a fresh MemoryStream in the order that Read expects. State and Mode are
        /// cast to int so that the ReadInt32 calls in Read line up with them.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();

            BaseParseUtility.WriteObject(stream, Icon);
            BaseParseUtility.WriteObject(stream, MAC);
            BaseParseUtility.WriteObject(stream, IP);
            BaseParseUtility.WriteObject(stream, SubMask);
            BaseParseUtility.WriteObject(stream, Gateway);
            BaseParseUtility.WriteObject(stream, SerialNumber);
            BaseParseUtility.WriteObject(stream, Model);
            BaseParseUtility.WriteObject(stream, UsePath);
            BaseParseUtility.WriteObject(stream, (int)State);
            BaseParseUtility.WriteObject(stream, Descript);
            BaseParseUtility.WriteObject(stream, IsChecked);
            BaseParseUtility.WriteObject(stream, Identity);
            BaseParseUtility.WriteObject(stream, Password);
            BaseParseUtility.WriteObject(stream, DNS);
            BaseParseUtility.WriteObject(stream, ReserveDNS);
            BaseParseUtility.WriteObject(stream, (int)Mode);
            BaseParseUtility.WriteObject(stream, LocalTcpPort);
            BaseParseUtility.WriteObject(stream, LocalUdpPort);
            BaseParseUtility.WriteObject(stream, TargetPort);
            BaseParseUtility.WriteObject(stream, TargetIP);
            BaseParseUtility.WriteObject(stream, UseAutoIP);
            BaseParseUtility.WriteObject(stream, TargetDomainName);

            return stream.ToArray();
        }
    }
}
