/*
 * Carries one user's full record exchanged with the device: identity, privilege, password, card
 * number, name, raw password, card and face blobs, numbered fingerprint and palm-vein templates, a
 * weekly pass-time block and a validity period. Read and Write use one fixed sequence of
 * BaseParseUtility calls, and each template set is written as a count followed by index and data
 * pairs. Create and UpdateToPersonnel copy part of these values onto a Personnel object, either a
 * new one or an existing one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.F370_390.SDK
{
    /// <summary>
    /// DevToPerson组 命令8对应的结构体类(通用用户数据TLV 结构)
    /// </summary>
    public class DevToPersonnelRecord : IStructSerializable
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public DevToPersonnelRecord()
        {
            // The template sets start empty and the arrays start as small placeholders, so Write,
            // which reads FingerBuffer.Count and PalmveinBuffer.Count, does not fail on a fresh
            // instance.
            FingerBuffer = new Dictionary<int, byte[]>();
            PalmveinBuffer = new Dictionary<int, byte[]>();
            FaceBuffer = new byte[1];
            PasswordData = new byte[1];
            CardNoData = new byte[1];
            // Seven bytes by default; Read replaces this with whatever array the buffer carries.
            WeekPassTimeBuffer = new byte[7];
            StartTime = DateTime.MinValue;
            EndTime = DateTime.MinValue;
        }
        /// <summary>
        /// 登记号
        /// </summary>
        public int PersonnelID { get; set; }

        /// <summary>
        /// 权限
        /// </summary>
        public MachinePrivilege MachinePrivilege { get; set; }

        /// <summary>
        /// 下载/上载特征类型
        /// </summary>
        public FeatureType Feature { get; set; }

        /// <summary>
        /// 生效标志：有效=1，无效=0
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 访问密码
        /// </summary>
        public uint Password { get; set; }

        /// <summary>
        /// 卡：卡号
        /// </summary>
        public uint CardNo { get; set; }

        /// <summary>
        /// 指纹个数
        /// </summary>
        public int FingerCount { get; set; }

        /// <summary>
        /// 人脸个数
        /// </summary>
        public int FaceCount { get; set; }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Raw password bytes kept separately from the numeric Password; Create copies this array
        /// into PasswordData alongside the text form of Password.
        /// </summary>
        public byte[] PasswordData { get; set; }

        public byte[] CardNoData { get; set; }

        /// <summary>
        /// Face data is a single block, unlike fingerprints and palm veins, which are indexed sets.
        /// </summary>
        public byte[] FaceBuffer { get; set; }

        /// <summary>
        /// 指纹信息
        /// Key表示第几个指纹
        /// Value表示指纹数据
        /// </summary>
        public Dictionary<int, byte[]> FingerBuffer { get; set; }

        /// <summary>
        /// Weekly pass-time bytes are serialized but not copied to Personnel by Create or
        /// UpdateToPersonnel.
        /// </summary>
        public byte[] WeekPassTimeBuffer { get; set; }

        /// <summary>
        /// 用户有效起始日期
        /// 只有月日、小时分钟有效
        /// 数据库中记录的是从DateTime.MinValue开始的Ticks位数  
        /// 存入SDK需要分解为一周内的天数和该天的小时分钟
        /// DateTimeKind请保持，Unspecified  
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 用户有效截至日期
        /// 只有月日、小时分钟有效
        /// 数据库中记录的是从DateTime.MinValue开始的Ticks位数
        /// 存入SDK需要分解为一周内的天数和该天的小时分钟  
        /// DateTimeKind请保持，Unspecified  
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// 静脉信息
        /// Key表示第几个静脉
        /// Value表示静脉数据
        /// </summary>
        public Dictionary<int, byte[]> PalmveinBuffer { get; set; }

        /// <summary>
        /// 静脉个数
        /// </summary>
        public int PalmveinCount { get; set; }

        #region IStructSerializable 成员

        public void Read(byte[] buffer, ref int offSet)
        {
            // Both dictionaries are replaced before reading, so a reused instance does not keep
            // templates from an earlier read.
            FingerBuffer = new Dictionary<int, byte[]>();
            PalmveinBuffer = new Dictionary<int, byte[]>();
            this.PersonnelID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            // Privilege is one byte; IsUse is true only when its byte equals 1, so any other value
            // reads as false.
            this.MachinePrivilege = (MachinePrivilege)BaseParseUtility.ReadByte(buffer, ref offSet);
            this.IsUse = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            this.Password = BaseParseUtility.ReadUInt32(buffer, ref offSet);
            this.CardNo = BaseParseUtility.ReadUInt32(buffer, ref offSet);
            this.Feature = (FeatureType)BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.Name = BaseParseUtility.ReadString(buffer, ref offSet);
            this.PasswordData = BaseParseUtility.ReadByteArray(buffer, ref offSet);
            this.CardNoData = BaseParseUtility.ReadByteArray(buffer, ref offSet);
            this.FaceBuffer = BaseParseUtility.ReadByteArray(buffer, ref offSet);
            // Templates arrive as a count followed by that many index and data pairs.
            int fingerCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < fingerCount; i++)
            {
                int indexID = BaseParseUtility.ReadInt32(buffer, ref offSet);
                byte[] fingerBuffer = BaseParseUtility.ReadByteArray(buffer, ref offSet);
                // On a duplicate index the first entry wins; the later data is still consumed, so
                // offSet stays aligned for the next field.
                if (!this.FingerBuffer.ContainsKey(indexID))
                {
                    this.FingerBuffer.Add(indexID, fingerBuffer);
                }
            }
            this.WeekPassTimeBuffer = BaseParseUtility.ReadByteArray(buffer, ref offSet);
            this.StartTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            this.EndTime = BaseParseUtility.ReadDateTime(buffer, ref offSet);
            int palmeinCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            for (int i = 0; i < palmeinCount; i++)
            {
                int indexID = BaseParseUtility.ReadInt32(buffer, ref offSet);
                byte[] palmeinBuffer = BaseParseUtility.ReadByteArray(buffer, ref offSet);
                if (!this.PalmveinBuffer.ContainsKey(indexID))
                {
                    this.PalmveinBuffer.Add(indexID, palmeinBuffer);
                }
            }
            // These three counts are read from stored values rather than derived from the
            // dictionaries, so FingerCount can differ from FingerBuffer.Count.
            this.FaceCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.FingerCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.PalmveinCount = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }

        /// <summary>
        /// Mirrors Read step for step; any field added to one method must be added at the same
        /// position in the other.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            BaseParseUtility.WriteObject(stream, PersonnelID);
            BaseParseUtility.WriteObject(stream, (byte)this.MachinePrivilege);
            BaseParseUtility.WriteObject(stream, (byte)(this.IsUse ? 1 : 0));
            BaseParseUtility.WriteObject(stream, this.Password);
            BaseParseUtility.WriteObject(stream, this.CardNo);
            BaseParseUtility.WriteObject(stream, (int)this.Feature);
            BaseParseUtility.WriteObject(stream, this.Name);
            BaseParseUtility.WriteByteArray(stream, this.PasswordData);
            BaseParseUtility.WriteByteArray(stream, this.CardNoData);
            BaseParseUtility.WriteByteArray(stream, this.FaceBuffer);
            // The written count comes from the dictionary itself, and the pairs follow in its
            // enumeration order, which Read does not rely on because each pair carries its index.
            // Setting FingerBuffer or PalmveinBuffer to null makes this line throw a
            // NullReferenceException.
            BaseParseUtility.WriteObject(stream, this.FingerBuffer.Count);
            foreach (KeyValuePair<int, byte[]> kv in this.FingerBuffer)
            {
                BaseParseUtility.WriteObject(stream, kv.Key);
                BaseParseUtility.WriteByteArray(stream, kv.Value);
            }
            BaseParseUtility.WriteByteArray(stream, this.WeekPassTimeBuffer);
            BaseParseUtility.WriteObject(stream, StartTime);
            BaseParseUtility.WriteObject(stream, EndTime);
            BaseParseUtility.WriteObject(stream, this.PalmveinBuffer.Count);
            foreach (KeyValuePair<int, byte[]> kv in this.PalmveinBuffer)
            {
                BaseParseUtility.WriteObject(stream, kv.Key);
                BaseParseUtility.WriteByteArray(stream, kv.Value);
            }
            // The stored counts are written as given and are not checked against the template
            // sets.
            BaseParseUtility.WriteObject(stream, FaceCount);
            BaseParseUtility.WriteObject(stream, FingerCount);
            BaseParseUtility.WriteObject(stream, PalmveinCount);
            return stream.ToArray();
        }

        #endregion

        #region 转成BaseObject对象

        /// <summary>
        /// 创建Personnel
        /// </summary>
        public Personnel Create()
        {
            // Only name, feature type, machine number, password, privilege and the data blobs are
            // copied; IsUse, CardNo, the validity dates, the weekly buffer and the stored counts
            // are not.
            Personnel personnel = BaseObject.Create(ObjectType.Personnel) as Personnel;
            ((BaseObject)personnel).Name = Name;
            personnel.FeatureType = (int)Feature;
            personnel.MachineID = this.PersonnelID;
            // The numeric password becomes its decimal text, for example 1234 becomes "1234".
            personnel.Password = this.Password.ToString();
            personnel.MachinePrivilege = (int)MachinePrivilege;
            personnel.FingerData = this.FingerBuffer;
            personnel.FaceData = this.FaceBuffer;
            personnel.PasswordData = this.PasswordData;
            personnel.CardNoData = this.CardNoData;
            personnel.PalmveinData = this.PalmveinBuffer;
            return personnel;
        }

        public void UpdateToPersonnel(Personnel personnel)
        {
            // A null personnel is ignored without error; otherwise the same assignments as Create
            // are applied to the existing object.
            if (personnel != null)
            {
                ((BaseObject)personnel).Name = Name;
                personnel.FeatureType = (int)Feature;
                personnel.MachineID = this.PersonnelID;
                personnel.Password = this.Password.ToString();
                personnel.MachinePrivilege = (int)MachinePrivilege;
                personnel.FingerData = this.FingerBuffer;
                personnel.FaceData = this.FaceBuffer;
                personnel.PasswordData = this.PasswordData;
                personnel.CardNoData = this.CardNoData;
                personnel.PalmveinData = this.PalmveinBuffer;
            }
        }

        #endregion
    }
}
