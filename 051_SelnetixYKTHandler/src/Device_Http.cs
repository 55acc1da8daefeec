/*
 * Network device description with an identity, a parent identity and nine text fields, convertible
 * to and from a byte buffer and buildable from an MJNetDevice. Read and Write walk the same eleven
 * values in the same order, so adding or moving a property means changing both methods together or
 * every later field is misread. FillObject is a one-way copy from the device model; nothing here
 * converts back.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.IO;
using System.Linq;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class Device_Http : Selnetix.Comm.IStructSerializable
    {
        /// <summary>
        /// 设备标识
        /// </summary>
        public IdentityGUID DeviceGuid
        {
            get;
            set;
        }
        /// <summary>
        /// 上级标识
        /// </summary>
        public IdentityGUID Parent
        {
            get;
            set;
        }
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP
        {
            get;
            set;
        }
        /// <summary>
        /// 掩码地址
        /// </summary>
        public string SubMask
        {
            get;
            set;
        }
        /// <summary>
        /// 网关地址
        /// </summary>
        public string Gateway
        {
            get;
            set;
        } 
        /// <summary>
        /// MAC地址
        /// </summary>
        public string MAC
        {
            get;
            set;
        }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber
        {
            get;
            set;
        }
        /// <summary>
        /// 型号
        /// </summary>
        public string Model
        {
            get;
            set;
        }
        /// <summary>
        /// 域名地址
        /// </summary>
        public string DNS
        {
            get;
            set;
        }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        /// <summary>
        /// 位置
        /// </summary>
        public string Location
        {
            get;
            set;
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            // Identities are read with ReadClass here, matching WriteClass in Write; the state
            // types use the V2 pair instead, so each type's Read must stay paired with its own
            // writer.
            DeviceGuid = buffer.ReadClass<IdentityGUID>(ref offSet);
            Parent = buffer.ReadClass<IdentityGUID>(ref offSet);
            IP = buffer.ReadString(ref offSet);
            SubMask = buffer.ReadString(ref offSet);
            Gateway = buffer.ReadString(ref offSet);
            MAC = buffer.ReadString(ref offSet);
            SerialNumber = buffer.ReadString(ref offSet);
            Model = buffer.ReadString(ref offSet);
            DNS = buffer.ReadString(ref offSet);
            Name = buffer.ReadString(ref offSet);
            Location = buffer.ReadString(ref offSet);
        }

        public byte[] Write()
        {
            // Each string goes through WriteObject in the order Read takes them back with
            // ReadString; the result holds only this record, so several records placed in one
            // buffer are separated only by Read advancing offSet.
            MemoryStream ms = new MemoryStream();
            ms.WriteClass(DeviceGuid);
            ms.WriteClass(Parent);
            ms.WriteObject(IP);
            ms.WriteObject(SubMask);
            ms.WriteObject(Gateway);
            ms.WriteObject(MAC);
            ms.WriteObject(SerialNumber);
            ms.WriteObject(Model);
            ms.WriteObject(DNS);
            ms.WriteObject(Name);
            ms.WriteObject(Location);
            return ms.ToArray();
        }
        /// <summary>
        /// 门禁网络设备
        /// </summary>
        /// <param name="mjnetDevice"></param>
        /// <returns></returns>
       
        public static Device_Http FillObject(MJNetDevice mjnetDevice)
        {
            // mjnetDevice is dereferenced without a check, so null throws. Ten of the eleven
            // properties are copied; Location is left at its default.
            Device_Http deviceHttp = new Device_Http()
            {
                DeviceGuid = mjnetDevice.Identity,
                Parent = mjnetDevice.Parent,
                IP = mjnetDevice.IP,
                SubMask = mjnetDevice.SubMask,
                Gateway = mjnetDevice.Gateway,
                MAC = mjnetDevice.MAC,
                SerialNumber = mjnetDevice.SerialNumber,
                Model = mjnetDevice.Model,
                DNS = mjnetDevice.DNS,
                Name = mjnetDevice.Name
            };
            return deviceHttp;
        }
        
    }
}
