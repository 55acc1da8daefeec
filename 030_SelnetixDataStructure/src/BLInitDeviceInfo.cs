/*
 * Describes a device to be initialized and its doors as plain serializable records.
 * BLInitDeviceInfo.Write emits three flags, the serial number, the device name and then the door
 * list, and each door's bytes come from BLInitDoorInfo.Write. Read walks the same sequence through
 * one shared offset and hands each door to BLInitDoorInfo.Read. Both Read methods must consume
 * fields in exactly the order their Write counterparts emit them, or every later field is parsed
 * from the wrong bytes.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BLInitDoorInfo : IStructSerializable
    {
        /// <summary>
        /// 门名
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 韦根类型
        /// </summary>
        public ReadCardType WGType { get; set; }
        /// <summary>
        /// 开门秒数
        /// </summary>
        public int Second { get; set; }

        /// <summary>
        /// Advances offSet past one string and two Int32 values. This leaves offSet at the start of
        /// whatever follows this door in the buffer, such as the next door of the list.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Name = BaseParseUtility.ReadString(buffer, ref offSet);
            // The cast accepts any stored integer, including one with no named ReadCardType
            // member, because C# enum casts do not validate.
            WGType = (ReadCardType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            Second = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        public byte[] Write()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(ms, Name);
            // The enum goes out as an Int32 so that the reader's ReadInt32 consumes exactly the
            // same width.
            BaseParseUtility.WriteObject(ms, (Int32)WGType);
            BaseParseUtility.WriteObject(ms, Second);
            return ms.ToArray();
        }
    }

    [Serializable]
    public class BLInitDeviceInfo : IStructSerializable
    {
        public BLInitDeviceInfo()
        {
            // DoorList starts empty, so an instance built in code can be written without assigning
            // doors first. Read later replaces this list with the one it parses.
            DoorList = new List<BLInitDoorInfo>();
        }
        /// <summary>
        /// 是否进行初始化
        /// </summary>
        public bool UseInit { get; set; }
        /// <summary>
        /// 是否使用默认密码
        /// </summary>
        public bool UseDefaultPwd { get; set; }
        /// <summary>
        /// 使用有效时间
        /// </summary>
        public bool UseValidTime { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SN { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// Door数量
        /// </summary>
        public List<BLInitDoorInfo> DoorList { get; set; }

        public void Read(byte[] buffer, ref int offSet)
        {
            UseInit = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseDefaultPwd = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            UseValidTime = BaseParseUtility.ReadBoolean(buffer, ref offSet);
            SN = BaseParseUtility.ReadString(buffer, ref offSet);
            DeviceName = BaseParseUtility.ReadString(buffer, ref offSet);
            // The door list comes last, so it is parsed with the offset already past both strings
            // and all three flags.
            DoorList = BaseParseUtility.ReadClassList<List<BLInitDoorInfo>, BLInitDoorInfo>(buffer, ref offSet);
        }

        public byte[] Write()
        {
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            BaseParseUtility.WriteObject(ms, UseInit);
            BaseParseUtility.WriteObject(ms, UseDefaultPwd);
            BaseParseUtility.WriteObject(ms, UseValidTime);
            BaseParseUtility.WriteObject(ms, SN);
            BaseParseUtility.WriteObject(ms, DeviceName);
            BaseParseUtility.WriteClassList<List<BLInitDoorInfo>, BLInitDoorInfo>(ms, DoorList);
            return ms.ToArray();
        }
    }
}
