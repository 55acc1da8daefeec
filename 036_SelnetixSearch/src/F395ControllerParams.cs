/*
 * Holds the parameters of a discovered F395 device and raises a change notification whenever a
 * property is set. Create builds an instance from a parsed JSON search reply, and Read and Write
 * serialize it. Write emits the fields in a fixed order and Read consumes them in exactly that
 * order. The two methods must change together, or bytes written by Write can no longer be read
 * back.
 */
using System;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.Runtime;
using System.IO;
using Selnetix.Config;

namespace Selnetix.Search
{
    public class F395ControllerParams : BaseControllerParams, IStructSerializable
    {
        /// <summary>
        /// Each setter raises OnPropertyChanged with the property's name, even when the new value
        /// equals the old one.
        /// </summary>
        private string m_UUID;
        public string UUID
        {
            get { return m_UUID; }
            set
            {
                m_UUID = value;
                OnPropertyChanged("UUID");
            }
        }

        private string m_Version;
        public string Version
        {
            get { return m_Version; }
            set
            {
                m_Version = value;
                OnPropertyChanged("Version");
            }
        }

        private int m_LocalTcpPort;
        public int LocalTcpPort
        {
            get { return m_LocalTcpPort; }
            set
            {
                m_LocalTcpPort = value;
                OnPropertyChanged("LocalTcpPort");
            }
        }

        /// <summary>
        /// Version, IP, MAC and UUID are copied from the reply. F395SearchHanlder then overwrites
        /// IP with the address the datagram came from.
        /// </summary>
        public static F395ControllerParams Create(F395SearchInfo searchInfo)
        {
            F395ControllerParams params395 = new F395ControllerParams();
            params395.Version = searchInfo.version;
            params395.IP = searchInfo.ip;
            params395.MAC = searchInfo.mac;
            params395.UUID = searchInfo.uuid;
            // The serial number is the UUID from index 15 onward, upper-cased. A blank UUID, or
            // one of 15 characters or fewer, leaves SerialNumber unset. For example, a
            // 27-character UUID yields its last 12 characters.
            if (!string.IsNullOrWhiteSpace(searchInfo.uuid) && searchInfo.uuid.Length > 15)
            {
                params395.SerialNumber = searchInfo.uuid.Substring(15).ToUpper();
            }
            // LocalTcpPort is taken from the F395 entry in the configuration. If that entry is
            // missing, the port stays 0.
            DeviceStruct deviceStruct = DeviceConfig.Single.GetDeviceStruct((int)ObjectType.F395);
            if (deviceStruct != null)
            {
                params395.LocalTcpPort = deviceStruct.ListenPort;
            }

            // Model is set only when the reply's type equals F395SearchHanlder.TYPE. Any other
            // type leaves Model unset.
            switch (searchInfo.type)
            {
                case F395SearchHanlder.TYPE:
                    params395.Model = "F395";
                    break;
            }

            return params395;
        }

        /// <summary>
        /// offSet advances past each field, so the caller can keep reading after this object. The
        /// base fields come first, then UUID, Version and LocalTcpPort, matching Write.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Icon = BaseParseUtility.ReadString(buffer, ref offSet);
            this.MAC = BaseParseUtility.ReadString(buffer, ref offSet);
            this.IP = BaseParseUtility.ReadString(buffer, ref offSet);
            this.SubMask = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Gateway = BaseParseUtility.ReadString(buffer, ref offSet);
            this.SerialNumber = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Model = BaseParseUtility.ReadString(buffer, ref offSet);
            this.UsePath = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.State = (DeviceConnState)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Descript = BaseParseUtility.ReadString(buffer, ref offSet);
            this.IsChecked = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            this.UUID = BaseParseUtility.ReadString(buffer, ref offSet);
            this.Version = BaseParseUtility.ReadString(buffer, ref offSet);
            this.LocalTcpPort = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            BaseParseUtility.WriteObject(ms, this.Icon);
            BaseParseUtility.WriteObject(ms, this.MAC);
            BaseParseUtility.WriteObject(ms, this.IP);
            BaseParseUtility.WriteObject(ms, this.SubMask);
            BaseParseUtility.WriteObject(ms, this.Gateway);
            BaseParseUtility.WriteObject(ms, this.SerialNumber);
            BaseParseUtility.WriteObject(ms, this.Model);
            BaseParseUtility.WriteObject(ms, this.UsePath);
            // State is written as an int, and Read casts the int back to DeviceConnState.
            BaseParseUtility.WriteObject(ms, (int)this.State);
            BaseParseUtility.WriteObject(ms, this.Descript);
            BaseParseUtility.WriteObject(ms, this.IsChecked);
            BaseParseUtility.WriteObject(ms, this.UUID);
            BaseParseUtility.WriteObject(ms, this.Version);
            BaseParseUtility.WriteObject(ms, this.LocalTcpPort);
            return ms.ToArray();
        }
    }
}
