/*
 * Represents one person record and moves it between three forms: the binary stream used by the
 * BaseObject write and read overrides, a database row, and SQL statements sent through
 * DBServiceHelper.DBService. WriteRestData and ReadRestData must keep exactly the same field
 * order, and the reader checks the remaining length before each later group so that shorter
 * streams still load. Fingerprint and palm-vein templates are dictionaries flattened into
 * count-prefixed blobs by FingerDataTmp and PalmveinDataTmp, and the palm-vein blob travels inside
 * ExData together with Job and PersonnelType. Insert, Update and Delete pick SQL Server or MySQL
 * syntax from DBServiceHelper.CurrentDBType and report the outcome through a callback.
 */
using Selnetix.Comm;
using Selnetix.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// Person record whose identity, for Equals and for the UPDATE and DELETE statements, is the
    /// pair ID and ServiceID. Parent holds the owning object as an IdentityGUID, and Insert and
    /// Update read it, so it must be set before they run.
    /// </summary>
    [Serializable]
    public class Personnel : BaseObject
    {
        /// <summary>
        /// Starts every byte-array property as a one-element array and both template dictionaries
        /// as empty, so that the serializers and the hex formatting in Insert and Update have
        /// non-null data for a fresh object. String properties such as Name, PCode and Job stay
        /// null; EscapeSql turns null strings into empty text.
        /// </summary>
        public Personnel()
        {
            // Both dates default to midnight on 1 January of the year taken from the local clock.
            Birthday = new DateTime(DateTime.Now.Year, 1, 1);
            GraduateTime = new DateTime(DateTime.Now.Year, 1, 1);

            // A HashSet keeps one entry per device, as decided by IdentityGUID's own equality.
            AttendanceDeviceList = new HashSet<IdentityGUID>();
            FaceID = string.Empty;
            // new byte[1] holds a single 0 byte rather than being empty; the MySQL statements use
            // the same one-zero-byte value whenever they find a buffer empty.
            HeadPortraitBuff = new byte[1];

            FingerData = new Dictionary<int, byte[]>();

            FaceData = new byte[1];
            PasswordData = new byte[1];
            CardNoData = new byte[1];
            PalmveinData = new Dictionary<int, byte[]>();
        }
        /// <summary>
        /// Fixed type tag for this class, independent of any field value.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.Personnel; }
        }

        /// <summary>
        /// 人员性别
        /// </summary>
        public SexType Sex { get; set; }

        /// <summary>
        /// 人员电话
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 证件类型
        /// </summary>
        public CredentialsType CredentialsType { get; set; }

        /// <summary>
        /// 证件号码
        /// </summary>
        public string CredentialsNum { get; set; }

        /// <summary>
        /// 人员地址
        /// </summary>
        public string Location { get; set; }

        /// <summary>
        /// 人员Email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 用户生日
        /// </summary>
        public DateTime Birthday { get; set; }

        /// <summary>
        /// 国籍
        /// </summary>
        public int Nationality { get; set; }

        /// <summary>
        /// 籍贯
        /// </summary>
        public int NativePlace { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        public NationType Nation { get; set; }

        /// <summary>
        /// 政治面貌
        /// </summary>
        public PoliticalStatusType PoliticalStatus { get; set; }

        /// <summary>
        /// 户籍
        /// </summary>
        public HouseholdType Household { get; set; }

        /// <summary>
        /// 户籍所在地
        /// </summary>
        public string RegisteredResidence { get; set; }

        /// <summary>
        /// 签发机关
        /// </summary>
        public string IssuingAuthority { get; set; }

        /// <summary>
        /// 学历
        /// </summary>
        public EducationType Education { get; set; }

        /// <summary>
        /// 学位
        /// </summary>
        public AcademicDegreeType AcademicDegree { get; set; }

        /// <summary>
        /// 毕业时间
        /// </summary>
        public DateTime GraduateTime { get; set; }

        /// <summary>
        /// 毕业学校
        /// </summary>
        public string GraduateSchool { get; set; }

        /// <summary>
        /// 是否启用卡密码功能
        /// </summary>
        public bool UseCardPwd { get; set; }
        /// <summary>
        /// 是否启用考勤功能
        /// </summary>
        private bool m_UseAttendance = true;
        /// <summary>
        /// 是否启用考勤功能
        /// </summary>
        public bool UseAttendance
        {
            get { return m_UseAttendance; }
            set { m_UseAttendance = value; }
        }
        /// <summary>
        /// 卡密码
        /// </summary>
        public string Password { get; set; }
        /// <summary>
        /// 班次
        /// </summary>
        private int m_ClassesID = 1;
        /// <summary>
        /// 班次
        /// </summary>
        public int ClassesID
        {
            get { return m_ClassesID; }
            set { m_ClassesID = value; }
        }

        /// <summary>
        /// 照片
        /// </summary>
        public byte[] HeadPortraitBuff { get; set; }

        /// <summary>
        /// 考勤设备列表
        /// </summary>
        public HashSet<IdentityGUID> AttendanceDeviceList { get; set; }

        /// <summary>
        /// 是否启用人脸识别
        /// </summary>
        public bool UseFaceRecognition { get; set; }
        /// <summary>
        /// 人脸证书ID
        /// </summary>
        public string FaceID { get; set; }

        /// <summary>
        /// F398机器编号
        /// </summary>
        public int MachineID { get; set; }
        /// <summary>
        /// F398机器权限
        /// </summary>
        public int MachinePrivilege { get; set; }
        /// <summary>
        /// 生物验证特证数据格式
        /// </summary>
        public int FeatureType { get; set; }

        /// <summary>
        /// F396密码数据
        /// </summary>
        public byte[] PasswordData { get; set; }
        /// <summary>
        /// F396卡数据
        /// </summary>
        public byte[] CardNoData { get; set; }
        /// <summary>
        /// F396指纹数据
        /// </summary>
        public Dictionary<int, byte[]> FingerData { get; set; }

        /// <summary>
        /// Flattens FingerData into a blob: an Int32 entry count, then for each entry its Int32 key
        /// followed by its byte array, in dictionary enumeration order. Insert and Update store
        /// this blob in the FingerData column, and FillObject parses the same layout back. For two
        /// fingers keyed 1 and 6 the blob holds 2, then 1 and its array, then 6 and its array.
        /// FingerData must not be null when this getter runs, because Count is read first.
        /// </summary>
        public byte[] FingerDataTmp
        {
            get
            {
                MemoryStream memStream = new MemoryStream();
                // The count is written even when it is zero, so an empty dictionary still gives a
                // non-empty blob holding just that Int32.
                BaseParseUtility.WriteObject(memStream, FingerData.Count);
                if (FingerData.Count > 0)
                {
                    foreach (KeyValuePair<int, byte[]> kp in FingerData)
                    {
                        BaseParseUtility.WriteObject(memStream, kp.Key);
                        BaseParseUtility.WriteByteArray(memStream, kp.Value);
                    }
                }

                // ToArray returns only the bytes written, not the stream's unused capacity.
                return memStream.ToArray();
            }
        }

        /// <summary>
        /// F396面部数据
        /// </summary>
        public byte[] FaceData { get; set; }
        /// <summary>
        /// 个人识别号pin
        /// </summary>
        public string PCode { get; set; }

        /// <summary>
        /// Packs the values that Insert and Update do not list as columns into one blob: the Job
        /// string, the PersonnelType string, then the PalmveinDataTmp blob as a byte array.
        /// FillObject and ReadRestData read the two strings back and, only if bytes remain, read
        /// one Int32 that they discard, followed by the palm-vein count and entries.
        /// </summary>
        public byte[] ExData
        {
            get
            {
                MemoryStream memStream = new MemoryStream();
                BaseParseUtility.WriteObject(memStream, Job);
                BaseParseUtility.WriteObject(memStream, PersonnelType);
                // Written as one byte array inside the blob, so readers find the palm-vein data
                // after PersonnelType rather than as loose fields.
                BaseParseUtility.WriteByteArray(memStream, PalmveinDataTmp);
                return memStream.ToArray();
            }
        }
        /// <summary>
        /// 工作
        /// </summary>
        public string Job { get; set; }
        /// <summary>
        /// 人员类型
        /// </summary>
        public string PersonnelType { get; set; }

        /// <summary>
        /// 掌静脉数据
        /// </summary>
        public Dictionary<int, byte[]> PalmveinData { get; set; }

        /// <summary>
        /// Same count-then-pairs layout as FingerDataTmp, used for palm-vein templates; it is
        /// stored only as part of ExData, never in a column of its own.
        /// </summary>
        public byte[] PalmveinDataTmp
        {
            get
            {
                MemoryStream memStream = new MemoryStream();
                BaseParseUtility.WriteObject(memStream, PalmveinData.Count);
                if (PalmveinData != null && PalmveinData.Count > 0)
                {
                    foreach (KeyValuePair<int, byte[]> kp in PalmveinData)
                    {
                        BaseParseUtility.WriteObject(memStream, kp.Key);
                        BaseParseUtility.WriteByteArray(memStream, kp.Value);
                    }
                }

                return memStream.ToArray();
            }
        }

        /// <summary>
        /// Writes the Personnel fields after whatever BaseObject writes, in the fixed order
        /// ReadRestData expects. Inserting, removing or reordering a write here shifts every later
        /// field for the reader. Only fields appended at the end can be absent from older data,
        /// because the reader checks the remaining length only before each later group.
        /// </summary>
        protected override void WriteRestData(System.IO.Stream stream)
        {
            // Enums are passed as their enum types, while ReadRestData reads each one back with
            // ReadInt32 and casts it, so WriteObject's output for these enums has to read back as
            // an Int32.
            BaseParseUtility.WriteObject(stream, Sex);
            BaseParseUtility.WriteObject(stream, PhoneNumber);
            BaseParseUtility.WriteObject(stream, CredentialsType);
            BaseParseUtility.WriteObject(stream, CredentialsNum);
            BaseParseUtility.WriteObject(stream, Location);
            BaseParseUtility.WriteObject(stream, Email);
            BaseParseUtility.WriteObject(stream, Birthday);
            BaseParseUtility.WriteObject(stream, Nationality);
            BaseParseUtility.WriteObject(stream, NativePlace);
            BaseParseUtility.WriteObject(stream, Nation);
            BaseParseUtility.WriteObject(stream, PoliticalStatus);
            BaseParseUtility.WriteObject(stream, Household);
            BaseParseUtility.WriteObject(stream, RegisteredResidence);
            BaseParseUtility.WriteObject(stream, IssuingAuthority);

            BaseParseUtility.WriteObject(stream, Education);
            BaseParseUtility.WriteObject(stream, AcademicDegree);
            BaseParseUtility.WriteObject(stream, GraduateTime);
            BaseParseUtility.WriteObject(stream, GraduateSchool);

            BaseParseUtility.WriteObject(stream, UseCardPwd);
            BaseParseUtility.WriteObject(stream, UseAttendance);
            BaseParseUtility.WriteObject(stream, Password);
            BaseParseUtility.WriteObject(stream, ClassesID);
            BaseParseUtility.WriteByteArray(stream, HeadPortraitBuff);

            // The device set goes through the generic class-list writer, and ReadClassList
            // rebuilds it as a new HashSet.
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, AttendanceDeviceList);
            // From here on, each group matches one length-checked block in ReadRestData: face
            // recognition, then machine data with fingerprints, then PCode, then ExData.
            BaseParseUtility.WriteObject(stream, UseFaceRecognition);
            BaseParseUtility.WriteObject(stream, FaceID);

            BaseParseUtility.WriteObject(stream, MachineID);
            BaseParseUtility.WriteObject(stream, MachinePrivilege);
            BaseParseUtility.WriteObject(stream, FeatureType);
            BaseParseUtility.WriteByteArray(stream, PasswordData);
            BaseParseUtility.WriteByteArray(stream, CardNoData);
            BaseParseUtility.WriteByteArray(stream, FaceData);

            // A null FingerData is written as count 0, which ReadRestData reads back as an empty
            // dictionary, so null does not survive a round trip.
            if (FingerData != null)
            {
                BaseParseUtility.WriteObject(stream, FingerData.Count);
                foreach (KeyValuePair<int, byte[]> kp in FingerData)
                {
                    BaseParseUtility.WriteObject(stream, kp.Key);
                    BaseParseUtility.WriteByteArray(stream, kp.Value);
                }
            }
            else
            {
                BaseParseUtility.WriteObject(stream, 0);
            }
            BaseParseUtility.WriteObject(stream, PCode);
            // ExData is written as a single byte array, so ReadRestData takes it whole and parses
            // Job, PersonnelType and palm-vein data from that inner buffer with a separate offset.
            BaseParseUtility.WriteByteArray(stream, ExData);
        }

        /// <summary>
        /// Reads the fields in WriteRestData's order, advancing offSet through fullData. Everything
        /// through AttendanceDeviceList is read unconditionally. Each later block is read only
        /// while unread bytes remain, so data that ends after any block still loads, and the
        /// properties of the missing blocks keep the values they had before the call.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Both template dictionaries are replaced before reading, so entries from this
            // object's earlier state never mix with the ones read here; if their blocks are
            // absent, they stay empty.
            FingerData = new Dictionary<int, byte[]>();
            PalmveinData = new Dictionary<int, byte[]>();

            // Enum fields are stored as Int32 and cast back without range checks; an unknown
            // number becomes an enum value that has no named member.
            Sex = (SexType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            PhoneNumber = BaseParseUtility.ReadString(fullData, ref offSet);
            CredentialsType = (CredentialsType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            CredentialsNum = BaseParseUtility.ReadString(fullData, ref offSet);
            Location = BaseParseUtility.ReadString(fullData, ref offSet);
            Email = BaseParseUtility.ReadString(fullData, ref offSet);
            Birthday = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            Nationality = BaseParseUtility.ReadInt32(fullData, ref offSet);
            NativePlace = BaseParseUtility.ReadInt32(fullData, ref offSet);
            Nation = (NationType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            PoliticalStatus = (PoliticalStatusType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            Household = (HouseholdType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            RegisteredResidence = BaseParseUtility.ReadString(fullData, ref offSet);
            IssuingAuthority = BaseParseUtility.ReadString(fullData, ref offSet);

            Education = (EducationType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            AcademicDegree = (AcademicDegreeType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            GraduateTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            GraduateSchool = BaseParseUtility.ReadString(fullData, ref offSet);

            UseCardPwd = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseAttendance = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            Password = BaseParseUtility.ReadString(fullData, ref offSet);
            ClassesID = BaseParseUtility.ReadInt32(fullData, ref offSet);
            HeadPortraitBuff = BaseParseUtility.ReadByteArray(fullData, ref offSet);

            AttendanceDeviceList = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);

            // If the data ends right after the device list, UseFaceRecognition and FaceID keep
            // their current values.
            if (fullData.Length > offSet)
            {
                UseFaceRecognition = BaseParseUtility.ReadBoolean(fullData, ref offSet);
                FaceID = BaseParseUtility.ReadString(fullData, ref offSet);
            }

            // The three Int32 values, the three byte arrays and the fingerprint entries are read
            // as one group, so this single check guards all of them.
            if (fullData.Length > offSet)
            {
                MachineID = BaseParseUtility.ReadInt32(fullData, ref offSet);
                MachinePrivilege = BaseParseUtility.ReadInt32(fullData, ref offSet);
                FeatureType = BaseParseUtility.ReadInt32(fullData, ref offSet);

                PasswordData = BaseParseUtility.ReadByteArray(fullData, ref offSet);
                CardNoData = BaseParseUtility.ReadByteArray(fullData, ref offSet);
                FaceData = BaseParseUtility.ReadByteArray(fullData, ref offSet);

                // Same count-then-pairs layout that FingerDataTmp produces; a count of 0 reads
                // nothing more.
                int fingerDataCount = BaseParseUtility.ReadInt32(fullData, ref offSet);
                int key;
                byte[] value;
                for (int i = 0; i < fingerDataCount; i++)
                {
                    key = BaseParseUtility.ReadInt32(fullData, ref offSet);
                    value = BaseParseUtility.ReadByteArray(fullData, ref offSet);
                    // When a key repeats, the first value read is kept and the later one is
                    // dropped, but it has already been consumed, so offSet still moves past it.
                    if (!FingerData.ContainsKey(key))
                    {
                        FingerData.Add(key, value);
                    }
                }
            }
            if (fullData.Length > offSet)
            {
                PCode = BaseParseUtility.ReadString(fullData, ref offSet);
            }
            // The ExData block is a single byte array; offSet2 walks the inner buffer on its own,
            // so the outer offSet ends right after the whole block however much of it is parsed.
            if (fullData.Length > offSet)
            {
                int offSet2 = 0;
                byte[] dataBuff = BaseParseUtility.ReadByteArray(fullData, ref offSet);
                Job = BaseParseUtility.ReadString(dataBuff, ref offSet2);
                PersonnelType = BaseParseUtility.ReadString(dataBuff, ref offSet2);
                // An inner buffer holding only Job and PersonnelType stops here and leaves
                // PalmveinData empty.
                if (dataBuff.Length > offSet2)
                {
                    // One Int32 ahead of the palm-vein entry count is read and discarded; the
                    // count follows it, then the key and array pairs.
                    BaseParseUtility.ReadInt32(dataBuff, ref offSet2);
                    int count = BaseParseUtility.ReadInt32(dataBuff, ref offSet2);
                    int _key;
                    byte[] _value;
                    for (int i = 0; i < count; i++)
                    {
                        _key = BaseParseUtility.ReadInt32(dataBuff, ref offSet2);
                        _value = BaseParseUtility.ReadByteArray(dataBuff, ref offSet2);
                        if (!PalmveinData.ContainsKey(_key))
                        {
                            PalmveinData.Add(_key, _value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the object from a database row whose column names match the table used by Insert.
        /// Every column except Photo must exist. A missing column, or a conversion in
        /// DBHelper.GetData that throws, is caught and reported as false with the exception
        /// message, and properties assigned before that point keep their new values. A full load
        /// reports true with an empty message.
        /// </summary>
        public override void FillObject(System.Data.DataRow dataRow, Action<bool, string> resultAction)
        {
            // A null row returns without calling resultAction at all.
            if (dataRow == null) return;
            try
            {
                // The ID and ServiceID set here form the key that Equals, Update and Delete use.
                ID = Comm.Helper.DBHelper.GetData<int>(dataRow["ID"]);
                ServiceID = Comm.Helper.DBHelper.GetData<int>(dataRow["ServiceID"]);
                Name = Comm.Helper.DBHelper.GetData<string>(dataRow["Name"]);
                Sex = Comm.Helper.DBHelper.GetData<SexType>(dataRow["Sex"]);
                PhoneNumber = Comm.Helper.DBHelper.GetData<string>(dataRow["PhoneNumber"]);
                CredentialsType = Comm.Helper.DBHelper.GetData<CredentialsType>(dataRow["CredentialsType"]);
                CredentialsNum = Comm.Helper.DBHelper.GetData<string>(dataRow["CredentialsNum"]);
                Location = Comm.Helper.DBHelper.GetData<string>(dataRow["Location"]);
                Email = Comm.Helper.DBHelper.GetData<string>(dataRow["Email"]);
                Birthday = Comm.Helper.DBHelper.GetData<DateTime>(dataRow["Birthday"]);
                Nationality = Comm.Helper.DBHelper.GetData<int>(dataRow["Nationality"]);
                NativePlace = Comm.Helper.DBHelper.GetData<int>(dataRow["NativePlace"]);
                Nation = Comm.Helper.DBHelper.GetData<NationType>(dataRow["Nation"]);
                PoliticalStatus = Comm.Helper.DBHelper.GetData<PoliticalStatusType>(dataRow["PoliticalStatus"]);
                Household = Comm.Helper.DBHelper.GetData<HouseholdType>(dataRow["Household"]);
                RegisteredResidence = Comm.Helper.DBHelper.GetData<string>(dataRow["RegisteredResidence"]);
                IssuingAuthority = Comm.Helper.DBHelper.GetData<string>(dataRow["IssuingAuthority"]);
                Education = Comm.Helper.DBHelper.GetData<EducationType>(dataRow["Education"]);
                AcademicDegree = Comm.Helper.DBHelper.GetData<AcademicDegreeType>(dataRow["AcademicDegree"]);
                GraduateTime = Comm.Helper.DBHelper.GetData<DateTime>(dataRow["GraduateTime"]);
                GraduateSchool = Comm.Helper.DBHelper.GetData<string>(dataRow["GraduateSchool"]);
                UseCardPwd = Comm.Helper.DBHelper.GetData<bool>(dataRow["UseCardPwd"]);
                UseAttendance = Comm.Helper.DBHelper.GetData<bool>(dataRow["UseAttendance"]);
                Password = Comm.Helper.DBHelper.GetData<string>(dataRow["Password"]);
                ClassesID = Comm.Helper.DBHelper.GetData<int>(dataRow["ClassesID"]);
                CreateDateTime = Comm.Helper.DBHelper.GetData<DateTime>(dataRow["CreateDateTime"]);
                ModifyDateTime = Comm.Helper.DBHelper.GetData<DateTime>(dataRow["ModifyDateTime"]);
                Remark = Comm.Helper.DBHelper.GetData<string>(dataRow["Remark"]);

                // Photo is read only when the row has that column, so queries that leave the
                // picture out still load; otherwise HeadPortraitBuff keeps its current value.
                if (dataRow.Table.Columns.Contains("Photo"))
                {
                    HeadPortraitBuff = Comm.Helper.DBHelper.GetData<byte[]>(dataRow["Photo"]);
                }

                // Unlike Photo, these later columns are required; a row without them makes the
                // fill fail here.
                UseFaceRecognition = Comm.Helper.DBHelper.GetData<bool>(dataRow["UseFaceRecognition"]);
                FaceID = Comm.Helper.DBHelper.GetData<string>(dataRow["FaceID"]);

                PCode = Comm.Helper.DBHelper.GetData<string>(dataRow["PCode"]);

                MachineID = Comm.Helper.DBHelper.GetData<int>(dataRow["MachineID"]);
                MachinePrivilege = Comm.Helper.DBHelper.GetData<int>(dataRow["MachinePrivilege"]);
                FeatureType = Comm.Helper.DBHelper.GetData<int>(dataRow["FeatureType"]);
                PasswordData = Comm.Helper.DBHelper.GetData<byte[]>(dataRow["PasswordData"]);
                CardNoData = Comm.Helper.DBHelper.GetData<byte[]>(dataRow["CardNoData"]);
                FaceData = Comm.Helper.DBHelper.GetData<byte[]>(dataRow["FaceData"]);

                // The FingerData column holds the blob that FingerDataTmp writes. Entries are
                // added to the existing dictionary, which is not cleared first, so keys already
                // present keep their old values.
                byte[] fingerData = Comm.Helper.DBHelper.GetData<byte[]>(dataRow["FingerData"]);
                int offSet = 0;
                // A null blob leaves FingerData unchanged.
                if (fingerData != null)
                {
                    int fingerDataCount = BaseParseUtility.ReadInt32(fingerData, ref offSet);
                    int key;
                    byte[] value;
                    for (int i = 0; i < fingerDataCount; i++)
                    {
                        key = BaseParseUtility.ReadInt32(fingerData, ref offSet);
                        value = BaseParseUtility.ReadByteArray(fingerData, ref offSet);
                        if (!FingerData.ContainsKey(key))
                        {
                            FingerData.Add(key, value);
                        }
                    }
                }

                //Other Data
                byte[] exDataBuffer = Comm.Helper.DBHelper.GetData<byte[]>(dataRow["ExData"]);
                // offSet is reset because the ExData blob, laid out as the ExData getter writes
                // it, is parsed from its own start.
                offSet = 0;
                if (exDataBuffer != null)
                {
                    Job = BaseParseUtility.ReadString(exDataBuffer, ref offSet);
                    PersonnelType = BaseParseUtility.ReadString(exDataBuffer, ref offSet);

                    // Palm-vein data is read only when bytes remain after the two strings, with
                    // the same discarded Int32, count and first-key-wins rule as in ReadRestData;
                    // PalmveinData is also not cleared first.
                    if (exDataBuffer.Length > offSet)
                    {
                        BaseParseUtility.ReadInt32(exDataBuffer, ref offSet);
                        int count = BaseParseUtility.ReadInt32(exDataBuffer, ref offSet);
                        int _key;
                        byte[] _value;
                        for (int i = 0; i < count; i++)
                        {
                            _key = BaseParseUtility.ReadInt32(exDataBuffer, ref offSet);
                            _value = BaseParseUtility.ReadByteArray(exDataBuffer, ref offSet);
                            if (!PalmveinData.ContainsKey(_key))
                            {
                                PalmveinData.Add(_key, _value);
                            }
                        }
                    }
                }

                // Parent is rebuilt from the row's ParentType and ParentID plus this object's
                // ServiceID, which was just read from the same row.
                ObjectType pObjType = Comm.Helper.DBHelper.GetData<ObjectType>(dataRow["ParentType"]);
                int pObjId = Comm.Helper.DBHelper.GetData<int>(dataRow["ParentID"]);
                Parent = new IdentityGUID(pObjType, pObjId, ServiceID);

                // resultAction is optional; without it, success and failure are both silent.
                if (resultAction != null) resultAction(true, string.Empty);
            }
            catch (Exception e)
            {
                if (resultAction != null) resultAction(false, e.Message);
            }
        }

        /// <summary>
        /// Two Personnel objects are equal when ID and ServiceID match, whatever their other fields
        /// hold; null and non-Personnel objects compare unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Personnel)) return false;

            Personnel per = obj as Personnel;

            return this.ID == per.ID && this.ServiceID == per.ServiceID;
        }

        /// <summary>
        /// Fetches photos for a list of personnel IDs in one query and hands back a dictionary from
        /// ID to photo bytes. IDs with no matching row are simply absent. On a query error the
        /// error is logged and the dictionary comes back empty. resultAction is called from the
        /// query callback, or at once when the list is null or empty.
        /// </summary>
        public static void GetPersonnelHeadByID(List<int> personnelIDList, Action<Dictionary<int, byte[]>> resultAction)
        {
            Dictionary<int, byte[]> perHeadDic = new Dictionary<int, byte[]>();
            if (personnelIDList != null && personnelIDList.Count > 0)
            {
                string ids = string.Empty;
                // Builds the IN list: IDs 3, 7 and 12 give "3,7,12,". The values are ints, so the
                // text holds only digits, minus signs and commas.
                personnelIDList.ForEach(c => { ids += string.Format("{0},", c); });
                // The list is non-empty here, so there is always one trailing comma to cut,
                // leaving "3,7,12".
                ids = ids.Substring(0, ids.Length - 1);
                string querySql = string.Format("select id, photo from personnel where id in ({0})", ids);
                // Rows are handled in the callback given to ExcuteSqlQuery; perHeadDic is filled
                // there and is complete only when resultAction is called.
                DBServiceHelper.DBService.ExcuteSqlQuery(querySql, (dataTable, exception) =>
                {
                    if (exception == null)
                    {
                        if (dataTable.Rows.Count > 0)
                        {
                            foreach (DataRow row in dataTable.Rows)
                            {
                                int id = Comm.Helper.DBHelper.GetData<int>(row["id"]);
                                byte[] headBuff = Comm.Helper.DBHelper.GetData<byte[]>(row["photo"]);
                                // If the result repeats an id, the first photo read is kept.
                                if (!perHeadDic.ContainsKey(id))
                                {
                                    perHeadDic.Add(id, headBuff);
                                }
                            }
                        }
                    }
                    else
                    {
                        // The error is only logged; the caller receives the empty dictionary with
                        // no failure flag.
                        Log.WriteLog(@"根据人员ID获取人员头像异常 原因：" + exception.Message, LogLevel.Error);
                    }
                    // Called on both outcomes, so the caller gets one answer whenever the query
                    // callback runs.
                    resultAction(perHeadDic);
                }, false);
            }
            else
            {
                // A null or empty list sends no query and returns an empty dictionary immediately.
                resultAction(perHeadDic);
            }
        }

        /// <summary>
        /// Prepares a string for a single-quoted SQL literal: null becomes an empty string, so null
        /// is stored as empty text, and each single quote is doubled. When escapeBackslash is true,
        /// each backslash is doubled first; the MySQL statements pass true and the SQL Server ones
        /// pass false. For example, O'Neil becomes O''Neil, and with true a\b becomes a\\b.
        /// </summary>
        private static string EscapeSql(string value, bool escapeBackslash)
        {
            if (value == null) return string.Empty;
            string result = value;
            if (escapeBackslash) result = result.Replace(@"\", @"\\");
            return result.Replace("'", "''");
        }

        /// <summary>
        /// Builds one INSERT with every value formatted into the text: strings inside quotes
        /// through EscapeSql, enums and flags as integers (true as 1), dates as yyyy-MM-dd
        /// HH:mm:ss, and byte arrays as 0x-prefixed hex. Parent, every byte-array property,
        /// FingerData and PalmveinData must be non-null, because all of them are read while
        /// formatting. Success is decided only by whether ex is null; erc is not examined.
        /// </summary>
        public override void Insert(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            // One timestamp fills both the CreateDateTime and ModifyDateTime columns, so a new row
            // starts with them equal; the object's own CreateDateTime and ModifyDateTime
            // properties are not changed here.
            DateTime curDateTime = DateTime.Now;
            switch (DBServiceHelper.CurrentDBType)
            {
                // Any database type other than MySql uses the SQL Server form with bracketed
                // names.
                case DataBaseType.SqlServer:
                default:
                    sql = @"
INSERT INTO [Personnel]
           ([ID]
           ,[ServiceID]
           ,[ParentType]
           ,[ParentID]
           ,[Name]
           ,[Sex]
           ,[PhoneNumber]
           ,[CredentialsType]
           ,[CredentialsNum]
           ,[Location]
           ,[Email]
           ,[Birthday]
           ,[Nationality]
           ,[NativePlace]
           ,[Nation]
           ,[PoliticalStatus]
           ,[Household]
           ,[RegisteredResidence]
           ,[IssuingAuthority]
           ,[Education]
           ,[AcademicDegree]
           ,[GraduateTime]
           ,[GraduateSchool]
           ,[UseCardPwd]
           ,[UseAttendance]
           ,[Password]
           ,[ClassesID]
           ,[CreateDateTime]
           ,[ModifyDateTime]
           ,[Remark]
           ,[Photo]
           ,[UseFaceRecognition]
           ,[FaceID]
           ,[MachineID]
           ,[MachinePrivilege]
           ,[PasswordData]
           ,[CardNoData]
           ,[FeatureType]
           ,[FingerData]
           ,[FaceData]
           ,[PCode]
           ,[ExData])
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,{3}
           ,'{4}'
           ,{5}
           ,'{6}'
           ,{7}
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,'{11}'
           ,{12}
           ,{13}
           ,{14}
           ,{15}
           ,{16}
           ,'{17}'
           ,'{18}'
           ,{19}
           ,{20}
           ,'{21}'
           ,'{22}'
           ,{23}
           ,{24}
           ,'{25}'
           ,{26}
           ,'{27}'
           ,'{28}'
           ,'{29}'
           ,0x{30}
           ,{31}
           ,'{32}'
            ,{33}
           ,{34}
          ,0x{35}
          ,0x{36}
            ,{37}
            ,0x{38}
            ,0x{39}
           ,'{40}'
           ,0x{41})";
                    // The 42 arguments fill placeholders {0} to {41} by position, so a new column
                    // needs its placeholder and its argument at the same position. Byte arrays
                    // become hex through BitConverter.ToString with the dashes removed: the bytes
                    // 0x0A and 0xFF give "0A-FF", then "0AFF", written into the statement as
                    // 0x0AFF.
                    sql = string.Format(sql, ID, ServiceID, (int)Parent.TypeID, Parent.ID, EscapeSql(Name, false), (int)Sex, EscapeSql(PhoneNumber, false),
                    (int)CredentialsType, EscapeSql(CredentialsNum, false), EscapeSql(Location, false), EscapeSql(Email, false),
                    Birthday.ToString("yyyy-MM-dd HH:mm:ss"), Nationality, NativePlace, (int)Nation, (int)PoliticalStatus,
                    (int)Household, EscapeSql(RegisteredResidence, false), EscapeSql(IssuingAuthority, false), (int)Education, (int)AcademicDegree,
                    GraduateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(GraduateSchool, false), UseCardPwd ? 1 : 0, UseAttendance ? 1 : 0, EscapeSql(Password, false),
                    ClassesID, curDateTime.ToString("yyyy-MM-dd HH:mm:ss"), curDateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(Remark, false), BitConverter.ToString(HeadPortraitBuff).Replace("-", ""),
                    UseFaceRecognition ? 1 : 0, EscapeSql(FaceID, false), MachineID, MachinePrivilege, BitConverter.ToString(PasswordData).Replace("-", ""),
                    BitConverter.ToString(CardNoData).Replace("-", ""), FeatureType, BitConverter.ToString(FingerDataTmp).Replace("-", ""), BitConverter.ToString(FaceData).Replace("-", ""),
                    EscapeSql(PCode, false), BitConverter.ToString(ExData).Replace("-", ""));
                    break;
                case DataBaseType.MySql:
                    // BitConverter.ToString of an empty array is empty text, which would leave a
                    // bare 0x, so each empty buffer is first replaced by a single zero byte. The
                    // replacement is stored back on the object and stays after the call.
                    // FingerDataTmp and ExData always hold at least their leading values, so they
                    // are never empty.
                    if (HeadPortraitBuff != null && HeadPortraitBuff.Length == 0) HeadPortraitBuff = new byte[] { 0 };
                    if (PasswordData != null && PasswordData.Length == 0) PasswordData = new byte[] { 0 };
                    if (CardNoData != null && CardNoData.Length == 0) CardNoData = new byte[] { 0 };
                    if (FaceData != null && FaceData.Length == 0) FaceData = new byte[] { 0 };
                    sql = @"
INSERT INTO `Personnel`
           (`ID`
           ,`ServiceID`
           ,`ParentType`
           ,`ParentID`
           ,`Name`
           ,`Sex`
           ,`PhoneNumber`
           ,`CredentialsType`
           ,`CredentialsNum`
           ,`Location`
           ,`Email`
           ,`Birthday`
           ,`Nationality`
           ,`NativePlace`
           ,`Nation`
           ,`PoliticalStatus`
           ,`Household`
           ,`RegisteredResidence`
           ,`IssuingAuthority`
           ,`Education`
           ,`AcademicDegree`
           ,`GraduateTime`
           ,`GraduateSchool`
           ,`UseCardPwd`
           ,`UseAttendance`
           ,`Password`
           ,`ClassesID`
           ,`CreateDateTime`
           ,`ModifyDateTime`
           ,`Remark`
           ,`Photo`
           ,`UseFaceRecognition`
           ,`FaceID`
           ,`MachineID`
           ,`MachinePrivilege`
           ,`PasswordData`
           ,`CardNoData`
           ,`FeatureType`
           ,`FingerData`
           ,`FaceData`
           ,`PCode`
           ,`ExData`)
     VALUES
           ({0}
           ,{1}
           ,{2}
           ,{3}
           ,'{4}'
           ,{5}
           ,'{6}'
           ,{7}
           ,'{8}'
           ,'{9}'
           ,'{10}'
           ,'{11}'
           ,{12}
           ,{13}
           ,{14}
           ,{15}
           ,{16}
           ,'{17}'
           ,'{18}'
           ,{19}
           ,{20}
           ,'{21}'
           ,'{22}'
           ,{23}
           ,{24}
           ,'{25}'
           ,{26}
           ,'{27}'
           ,'{28}'
           ,'{29}'
           ,0x{30}
           ,{31}
           ,'{32}'
            ,{33}
           ,{34}
          ,0x{35}
          ,0x{36}
            ,{37}
            ,0x{38}
            ,0x{39}
           ,'{40}'
          ,0x{41})";
                    // Same placeholder order as the SQL Server form, but every string also has its
                    // backslashes doubled, and NUL characters are removed from FaceID before
                    // escaping.
                    sql = string.Format(sql, ID, ServiceID, (int)Parent.TypeID, Parent.ID, EscapeSql(Name, true), (int)Sex, EscapeSql(PhoneNumber, true),
                    (int)CredentialsType, EscapeSql(CredentialsNum, true), EscapeSql(Location, true), EscapeSql(Email, true),
                    Birthday.ToString("yyyy-MM-dd HH:mm:ss"), Nationality, NativePlace, (int)Nation, (int)PoliticalStatus,
                    (int)Household, EscapeSql(RegisteredResidence, true), EscapeSql(IssuingAuthority, true), (int)Education, (int)AcademicDegree,
                    GraduateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(GraduateSchool, true), UseCardPwd ? 1 : 0, UseAttendance ? 1 : 0, EscapeSql(Password, true),
                    ClassesID, curDateTime.ToString("yyyy-MM-dd HH:mm:ss"), curDateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(Remark, true), BitConverter.ToString(HeadPortraitBuff).Replace("-", ""),
                    UseFaceRecognition ? 1 : 0, EscapeSql(FaceID.Replace("\0",""), true), MachineID, MachinePrivilege, BitConverter.ToString(PasswordData).Replace("-", ""),
                    BitConverter.ToString(CardNoData).Replace("-", ""), FeatureType, BitConverter.ToString(FingerDataTmp).Replace("-", ""), BitConverter.ToString(FaceData).Replace("-", ""),
                    EscapeSql(PCode, true), BitConverter.ToString(ExData).Replace("-", ""));
                    break;
            }

            // The callback forwards to resultAction only when one was given: true with an empty
            // message when ex is null, otherwise false with ex.Message.
            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex.Message);
                    }
                }
            }, false);
        }

        /// <summary>
        /// Rewrites every column except ID, ServiceID and CreateDateTime in the row that matches
        /// this object's ID and ServiceID, and sets ModifyDateTime to now. Placeholders {0} to {38}
        /// take the values and {39} and {40} take the key. Formatting and the non-null requirements
        /// are the same as in Insert, and success again depends only on whether ex is null.
        /// </summary>
        public override void Update(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            DateTime curDateTime = DateTime.Now;
            // Unlike in Insert, the empty-photo replacement runs for both database types, and it
            // writes the one-zero-byte array back onto the object.
            if (HeadPortraitBuff != null && HeadPortraitBuff.Length == 0) HeadPortraitBuff = new byte[] { 0 };
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sql = @"
UPDATE [Personnel]
   SET 
       [ParentType] = {0}
      ,[ParentID] = {1}
      ,[Name] = '{2}'
      ,[Sex] = {3}
      ,[PhoneNumber] = '{4}'
      ,[CredentialsType] = {5}
      ,[CredentialsNum] = '{6}'
      ,[Location] = '{7}'
      ,[Email] = '{8}'
      ,[Birthday] = '{9}'
      ,[Nationality] = '{10}'
      ,[NativePlace] = '{11}'
      ,[Nation] = {12}
      ,[PoliticalStatus] = {13}
      ,[Household] = {14}
      ,[RegisteredResidence] = '{15}'
      ,[IssuingAuthority] = '{16}'
      ,[Education] = {17}
      ,[AcademicDegree] = {18}
      ,[GraduateTime] = '{19}'
      ,[GraduateSchool] = '{20}'
      ,[UseCardPwd] = {21}
      ,[UseAttendance] = {22}
      ,[Password] = '{23}'
      ,[ClassesID] = {24}
      ,[ModifyDateTime] = '{25}'
      ,[Remark] = '{26}'
      ,[Photo] = 0x{27}
      ,[UseFaceRecognition] = {28}
      ,[FaceID] = '{29}'
      ,[MachineID] = {30}
      ,[MachinePrivilege] = {31}
      ,[PasswordData] = 0x{32}
      ,[CardNoData] = 0x{33}
      ,[FeatureType] = {34}
      ,[FingerData] = 0x{35}
      ,[FaceData] = 0x{36}
      ,[PCode] = '{37}'
      ,[ExData] = 0x{38}
 WHERE [ID] = {39} AND [ServiceID] = {40}";
                    // Arguments follow placeholder order, with ID and ServiceID last for the WHERE
                    // clause.
                    sql = string.Format(sql, (int)Parent.TypeID, Parent.ID, EscapeSql(Name, false), (int)Sex, EscapeSql(PhoneNumber, false),
                    (int)CredentialsType, EscapeSql(CredentialsNum, false), EscapeSql(Location, false), EscapeSql(Email, false), Birthday.ToString("yyyy-MM-dd HH:mm:ss"),
                    Nationality, NativePlace, (int)Nation, (int)PoliticalStatus, (int)Household, EscapeSql(RegisteredResidence, false),
                    EscapeSql(IssuingAuthority, false), (int)Education, (int)AcademicDegree, GraduateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(GraduateSchool, false),
                    UseCardPwd ? 1 : 0, UseAttendance ? 1 : 0, EscapeSql(Password, false), ClassesID, curDateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(Remark, false), BitConverter.ToString(HeadPortraitBuff).Replace("-", ""),
                    UseFaceRecognition ? 1 : 0, EscapeSql(FaceID, false), MachineID, MachinePrivilege, BitConverter.ToString(PasswordData).Replace("-", ""), BitConverter.ToString(CardNoData).Replace("-", ""), FeatureType, BitConverter.ToString(FingerDataTmp).Replace("-", ""), BitConverter.ToString(FaceData).Replace("-", ""), EscapeSql(PCode, false), BitConverter.ToString(ExData).Replace("-", ""), ID, ServiceID);
                    break;
                case DataBaseType.MySql:
                    // The other empty buffers are replaced only for MySQL, for the same bare-0x
                    // reason as in Insert.
                    if (PasswordData != null && PasswordData.Length == 0) PasswordData = new byte[] { 0 };
                    if (CardNoData != null && CardNoData.Length == 0) CardNoData = new byte[] { 0 };
                    if (FaceData != null && FaceData.Length == 0) FaceData = new byte[] { 0 };
                    sql = @"
UPDATE `Personnel`
   SET 
       `ParentType` = {0}
      ,`ParentID` = {1}
      ,`Name` = '{2}'
      ,`Sex` = {3}
      ,`PhoneNumber` = '{4}'
      ,`CredentialsType` = {5}
      ,`CredentialsNum` = '{6}'
      ,`Location` = '{7}'
      ,`Email` = '{8}'
      ,`Birthday` = '{9}'
      ,`Nationality` = '{10}'
      ,`NativePlace` = '{11}'
      ,`Nation` = {12}
      ,`PoliticalStatus` = {13}
      ,`Household` = {14}
      ,`RegisteredResidence` = '{15}'
      ,`IssuingAuthority` = '{16}'
      ,`Education` = {17}
      ,`AcademicDegree` = {18}
      ,`GraduateTime` = '{19}'
      ,`GraduateSchool` = '{20}'
      ,`UseCardPwd` = {21}
      ,`UseAttendance` = {22}
      ,`Password` = '{23}'
      ,`ClassesID` = {24}
      ,`ModifyDateTime` = '{25}'
      ,`Remark` = '{26}'
      ,`Photo` = 0x{27}
      ,`UseFaceRecognition` = {28}
      ,`FaceID` = '{29}'
      ,`MachineID` = {30}
      ,`MachinePrivilege` = {31}
      ,`PasswordData` = 0x{32}
      ,`CardNoData` = 0x{33}
      ,`FeatureType` = {34}
      ,`FingerData` = 0x{35}
      ,`FaceData` = 0x{36}
      ,`PCode` = '{37}'
      ,`ExData` = 0x{38}
 WHERE `ID` = {39} AND `ServiceID` = {40}";
                    // Same argument order as the SQL Server branch, with backslash escaping turned
                    // on for every string.
                    sql = string.Format(sql, (int)Parent.TypeID, Parent.ID, EscapeSql(Name, true), (int)Sex, EscapeSql(PhoneNumber, true),
                    (int)CredentialsType, EscapeSql(CredentialsNum, true), EscapeSql(Location, true), EscapeSql(Email, true), Birthday.ToString("yyyy-MM-dd HH:mm:ss"),
                    Nationality, NativePlace, (int)Nation, (int)PoliticalStatus, (int)Household, EscapeSql(RegisteredResidence, true),
                    EscapeSql(IssuingAuthority, true), (int)Education, (int)AcademicDegree, GraduateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(GraduateSchool, true),
                    UseCardPwd ? 1 : 0, UseAttendance ? 1 : 0, EscapeSql(Password, true), ClassesID, curDateTime.ToString("yyyy-MM-dd HH:mm:ss"), EscapeSql(Remark, true), BitConverter.ToString(HeadPortraitBuff).Replace("-", ""),
                    UseFaceRecognition ? 1 : 0, EscapeSql(FaceID, true), MachineID, MachinePrivilege, BitConverter.ToString(PasswordData).Replace("-", ""), BitConverter.ToString(CardNoData).Replace("-", ""), FeatureType, BitConverter.ToString(FingerDataTmp).Replace("-", ""), BitConverter.ToString(FaceData).Replace("-", ""), EscapeSql(PCode, true), BitConverter.ToString(ExData).Replace("-", ""), ID, ServiceID);
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex.Message);
                    }
                }
            }, false);
        }

        /// <summary>
        /// Deletes the row whose ID and ServiceID match this object; both are integers formatted
        /// straight into the statement, and the result is reported in the same way as in Insert and
        /// Update.
        /// </summary>
        public override void Delete(Action<bool, string> resultAction)
        {
            string sql = string.Empty;
            switch (DBServiceHelper.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                default:
                    sql = string.Format("DELETE FROM [Personnel] Where [ID] = {0} AND [ServiceID] = {1}", ID, ServiceID);
                    break;
                case DataBaseType.MySql:
                    sql = string.Format("DELETE FROM `Personnel` Where `ID` = {0} AND `ServiceID` = {1}", ID, ServiceID);
                    break;
            }

            DBServiceHelper.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
            {
                if (resultAction != null)
                {
                    if (ex == null)
                    {
                        resultAction(true, string.Empty);
                    }
                    else
                    {
                        resultAction(false, ex.Message);
                    }
                }
            }, false);
        }
    }
}
