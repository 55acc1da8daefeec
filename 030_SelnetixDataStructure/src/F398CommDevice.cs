/*
 * Defines the settings shared by the F395, F397 and F398 device types, which derive from it. The
 * settings cover camera detection, face matching counts, door opening, sound, display texts,
 * fill-light periods and a dictionary of uploaded personnel keyed by GUID string. Most of them are
 * backing-field properties that raise a change notification; the last group are plain
 * auto-properties. WriteRestData appends everything after the MJNetDevice data, and ReadRestData
 * reads it back, treating all fields after FillLightTimes as optional so a shorter buffer still
 * loads. AddF398PersonnelInfo and RemoveF398PersonnelInfo maintain the personnel dictionary that
 * is written out with the rest.
 */
using Selnetix.Comm;
using Selnetix.F398.Struct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// F398 和 F397的设备类型
    /// </summary>
    [Serializable]
    public class F398CommDevice : MJNetDevice
    {
        #region MemberVariable

        /// <summary>
        /// 相机检测方式
        /// </summary>
        private CameraDetectType m_CameraDetectType;

        /// <summary>
        /// 比对通过的人脸特征库集合数量
        /// </summary>
        private int m_FaceFeaturePairNumber;

        /// <summary>
        /// 成功或失败后等待时间 单位毫秒
        /// </summary>
        private int m_FsaceFeaturePairSuccessOrFailWaitTime;

        /// <summary>
        /// 开门时间有效期
        /// </summary>
        private OpenDoorValid m_OpenDoorValid;

        /// <summary>
        /// 开门持续时间
        /// </summary>
        private int m_OpenDoorContinueTime;

        /// <summary>
        /// 开门类型
        /// </summary>
        private OpenDoorType m_OpenDoorType;

        /// <summary>
        /// 身份证的人脸特征比对数量
        /// </summary>
        private int m_IdCardFaceFeaturePairNumber;

        /// <summary>
        /// APP的欢迎词
        /// </summary>
        private string m_AppWelcomeMsg;

        /// <summary>
        /// 设备的音量
        /// </summary>
        private int m_DeviceSoundSize;

        /// <summary>
        /// 设备的防区时间
        /// </summary>
        private TimeSpan m_DeviceDefendTime;

        /// <summary>
        /// 设备的名称
        /// </summary>
        private string m_DeviceName;

        /// <summary>
        /// 比对失败时显示的提示信息
        /// </summary>
        private string m_TipsPairFail;

        /// <summary>
        /// 人脸图片质量 0-100
        /// </summary>
        private int m_PicQualityRate;

        /// <summary>
        /// 开始识别距离 0-100
        /// </summary>
        private int m_BeginRecoDistance;

        /// <summary>
        /// 验证成功后的开门方式
        /// </summary>
        private OpenDoor m_PairSuccessOpenDoor;

        /// <summary>
        /// 补光时段
        /// </summary>
        private List<F398TimeInterval> m_FillLightTimes;

        #endregion

        #region Constructor

        /// <summary>
        /// F398CommDevice构造函数
        /// </summary>
        public F398CommDevice()
        {
            // Both collections are created up front; WriteRestData reads
            // UploadPersonnelIDDic.Count directly, so a new device needs the dictionary to exist.
            this.FillLightTimes = new List<F398TimeInterval>();
            this.UploadPersonnelIDDic = new Dictionary<string, PersonnelInfo>();
            // These defaults are set through the properties, so each one raises its change
            // notification during construction; UseCaptureHead and UseOfflineRecord start as true.
            this.OpenDoorContinueTime = 1;
            this.DeviceSoundSize = 70;
            this.UseCaptureHead = true;
            this.UseOfflineRecord = true;
            // ObjectType is virtual, so this switch sees the most derived override even while the
            // base constructor runs. An F395 gets 50, an F398 gets 70, and an F397 or a plain
            // F398CommDevice keeps 0.
            switch (this.ObjectType)
            {
                case ObjectType.F395:
                    this.FaceFeaturePairNumber = 50;
                    break;
                case ObjectType.F398:
                    this.FaceFeaturePairNumber = 70;
                    break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// 相机检测方式
        /// </summary>
        public CameraDetectType CameraDetectType
        {
            get
            {
                return m_CameraDetectType;
            }
            // Each setter stores the value and then raises a notification that names the property
            // by a string literal, so renaming a property means updating its literal too. The
            // setter does not compare with the old value, so assigning the same value still
            // notifies.
            set
            {
                m_CameraDetectType = value;
                this.OnPropertyChanged("CameraDetectType");
            }

        }

        /// <summary>
        /// 比对通过的人脸特征库集合数量
        /// </summary>
        public int FaceFeaturePairNumber
        {
            get
            {
                return m_FaceFeaturePairNumber;
            }
            // No range is enforced; the starting value depends on the concrete device type through
            // the constructor switch.
            set
            {
                m_FaceFeaturePairNumber = value;
                this.OnPropertyChanged("FaceFeaturePairNumber");
            }
        }

        /// <summary>
        /// 成功或失败后等待时间 单位毫秒
        /// </summary>
        public int FsaceFeaturePairSuccessOrFailWaitTime
        {
            get
            {
                return m_FsaceFeaturePairSuccessOrFailWaitTime;
            }
            set
            {
                m_FsaceFeaturePairSuccessOrFailWaitTime = value;
                this.OnPropertyChanged("FsaceFeaturePairSuccessOrFailWaitTime");
            }
        }

        /// <summary>
        /// 开门时间有效期
        /// </summary>
        public OpenDoorValid OpenDoorValid
        {
            get
            {
                return m_OpenDoorValid;
            }
            set
            {
                m_OpenDoorValid = value;
                this.OnPropertyChanged("OpenDoorValid");
            }
        }

        /// <summary>
        /// 开门持续时间
        /// </summary>
        public int OpenDoorContinueTime
        {
            get
            {
                return m_OpenDoorContinueTime;
            }
            set
            {
                m_OpenDoorContinueTime = value;
                this.OnPropertyChanged("OpenDoorContinueTime");
            }
        }

        /// <summary>
        /// 开门类型
        /// </summary>
        public OpenDoorType OpenDoorType
        {
            get
            {
                return m_OpenDoorType;
            }
            set
            {
                m_OpenDoorType = value;
                this.OnPropertyChanged("OpenDoorType");
            }

        }

        /// <summary>
        /// 身份证的人脸特征比对数量
        /// </summary>
        public int IdCardFaceFeaturePairNumber
        {
            get
            {
                return m_IdCardFaceFeaturePairNumber;
            }
            set
            {
                m_IdCardFaceFeaturePairNumber = value;
                this.OnPropertyChanged("IdCardFaceFeaturePairNumber");
            }
        }

        /// <summary>
        /// APP的欢迎词
        /// </summary>
        public string AppWelcomeMsg
        {
            get
            {
                return m_AppWelcomeMsg;
            }
            set
            {
                m_AppWelcomeMsg = value;
                this.OnPropertyChanged("AppWelcomeMsg");
            }

        }

        /// <summary>
        /// 设备的音量
        /// </summary>
        public int DeviceSoundSize
        {
            get
            {
                return m_DeviceSoundSize;
            }
            set
            {
                m_DeviceSoundSize = value;
                this.OnPropertyChanged("DeviceSoundSize");
            }
        }

        /// <summary>
        /// 设备的防区时间
        /// </summary>
        public TimeSpan DeviceDefendTime
        {
            get
            {
                return m_DeviceDefendTime;
            }
            set
            {
                m_DeviceDefendTime = value;
                this.OnPropertyChanged("DeviceDefendTime");
            }
        }

        /// <summary>
        /// 设备的名称
        /// </summary>
        public string DeviceName
        {
            get
            {
                return m_DeviceName;
            }
            set
            {
                m_DeviceName = value;
                this.OnPropertyChanged("DeviceName");
            }
        }

        /// <summary>
        /// 比对失败时显示的提示信息
        /// </summary>
        public string TipsPairFail
        {
            get
            {
                return m_TipsPairFail;
            }
            set
            {
                m_TipsPairFail = value;
                this.OnPropertyChanged("TipsPairFail");
            }
        }

        /// <summary>
        /// 人脸图片质量 0-100
        /// </summary>
        public int PicQualityRate
        {
            get
            {
                return m_PicQualityRate;
            }
            // The 0-100 range given for this field is not checked here; any int is stored and
            // serialized.
            set
            {
                m_PicQualityRate = value;
                this.OnPropertyChanged("PicQualityRate");
            }
        }

        /// <summary>
        /// 开始识别距离 0-100
        /// </summary>
        public int BeginRecoDistance
        {
            get
            {
                return m_BeginRecoDistance;
            }
            set
            {
                m_BeginRecoDistance = value;
                this.OnPropertyChanged("BeginRecoDistance");
            }
        }

        /// <summary>
        /// 验证成功后的开门方式
        /// </summary>
        public OpenDoor PairSuccessOpenDoor
        {
            get
            {
                return m_PairSuccessOpenDoor;
            }
            set
            {
                m_PairSuccessOpenDoor = value;
                this.OnPropertyChanged("PairSuccessOpenDoor");
            }
        }

        /// <summary>
        /// 补光时段
        /// </summary>
        public List<F398TimeInterval> FillLightTimes
        {
            get
            {
                return m_FillLightTimes;
            }
            // Replacing the list raises a notification, but adding or removing items in the
            // existing list does not.
            set
            {
                m_FillLightTimes = value;
                this.OnPropertyChanged("FillLightTimes");
            }
        }

        /// <summary>
        /// 上传属性
        /// </summary>
        public Dictionary<string, PersonnelInfo> UploadPersonnelIDDic { get; set; }

        /// <summary>
        /// 是否使用读卡器
        /// </summary>
        public bool UseReadCardMachine { get; set; }

        /// <summary>
        /// 低电量时间段
        /// </summary>
        public F398TimeInterval LowPowerTime { get; set; }

        /// <summary>
        /// 进出门方向,适用于TotalAccessRecord,TotalAccessPeople输出过滤
        /// </summary>
        public Selnetix.FC8800.Struct.AccessSignType AccessSignType { get; set; }

        /// <summary>
        /// 是否使用抓拍
        /// </summary>
        public bool UseCaptureHead { get; set; }

        /// <summary>
        /// 是否开启离线记录
        /// </summary>
        public bool UseOfflineRecord { get; set; }

        #endregion

        #region override

        /// <summary>
        /// 设备类型
        /// </summary>
        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.F398CommDevice;
            }
        }

        /// <summary>
        /// 创建门的类型
        /// </summary>
        public override ObjectType DoorType
        {
            get
            {
                return ObjectType.F398CommDoor;
            }
        }

        /// <summary>
        /// 将属性序列化
        /// </summary>
        /// <param name="stream">将要转换成的类型</param>
        protected override void WriteRestData(Stream stream)
        {
            // Layout after the base data: the fixed settings up to FillLightTimes, then the
            // personnel dictionary, then UseReadCardMachine, LowPowerTime, AccessSignType,
            // UseCaptureHead and UseOfflineRecord. ReadRestData reads the same sequence and treats
            // everything after FillLightTimes as optional, so new fields belong at the end.
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, (int)this.CameraDetectType);
            BaseParseUtility.WriteObject(stream, this.FaceFeaturePairNumber);
            BaseParseUtility.WriteObject(stream, this.FsaceFeaturePairSuccessOrFailWaitTime);
            BaseParseUtility.WriteObject(stream, (int)this.OpenDoorValid);
            BaseParseUtility.WriteObject(stream, this.OpenDoorContinueTime);
            BaseParseUtility.WriteObject<OpenDoorType>(stream, this.OpenDoorType);
            BaseParseUtility.WriteObject(stream, this.IdCardFaceFeaturePairNumber);
            BaseParseUtility.WriteObject(stream, this.AppWelcomeMsg);
            BaseParseUtility.WriteObject(stream, this.DeviceSoundSize);
            BaseParseUtility.WriteObject<TimeSpan>(stream, this.DeviceDefendTime);
            BaseParseUtility.WriteObject(stream, this.DeviceName);
            BaseParseUtility.WriteObject(stream, this.TipsPairFail);
            BaseParseUtility.WriteObject(stream, this.PicQualityRate);
            BaseParseUtility.WriteObject(stream, this.BeginRecoDistance);
            BaseParseUtility.WriteObject<OpenDoor>(stream, this.PairSuccessOpenDoor);
            BaseParseUtility.WriteClassList<List<F398TimeInterval>, F398TimeInterval>(stream, this.FillLightTimes);

            // The dictionary is written as its entry count, then a key and a value for each entry
            // in enumeration order; two entries give count 2, key1, value1, key2, value2.
            BaseParseUtility.WriteObject(stream, this.UploadPersonnelIDDic.Count);
            foreach (KeyValuePair<string, PersonnelInfo> kPairItem in this.UploadPersonnelIDDic)
            {
                BaseParseUtility.WriteObject(stream, kPairItem.Key);
                BaseParseUtility.WriteClass(stream, kPairItem.Value, true);
            }

            BaseParseUtility.WriteObject(stream, this.UseReadCardMachine);
            BaseParseUtility.WriteClass(stream, this.LowPowerTime, true);
            BaseParseUtility.WriteObject(stream, (int)this.AccessSignType);
            BaseParseUtility.WriteObject(stream, this.UseCaptureHead);
            BaseParseUtility.WriteObject(stream, this.UseOfflineRecord);
        }

        /// <summary>
        /// 将属性反序列化
        /// </summary>
        /// <param name="fullData">序列化的数据</param>
        /// <param name="offSet">起始位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Reads the base data first, then resets the personnel dictionary, so entries held
            // before the read never survive; if the buffer ends before that section, the
            // dictionary stays empty.
            base.ReadRestData(fullData, ref offSet);
            this.UploadPersonnelIDDic = new Dictionary<string, PersonnelInfo>();

            // The fields from here through FillLightTimes are read without length checks and must
            // be present in the buffer.
            this.CameraDetectType = (CameraDetectType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.FaceFeaturePairNumber = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.FsaceFeaturePairSuccessOrFailWaitTime = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.OpenDoorValid = (OpenDoorValid)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.OpenDoorContinueTime = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.OpenDoorType = (OpenDoorType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.IdCardFaceFeaturePairNumber = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.AppWelcomeMsg = BaseParseUtility.ReadString(fullData, ref offSet);
            this.DeviceSoundSize = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.DeviceDefendTime = BaseParseUtility.ReadObject<TimeSpan>(fullData, ref offSet);
            this.DeviceName = BaseParseUtility.ReadString(fullData, ref offSet);
            this.TipsPairFail = BaseParseUtility.ReadString(fullData, ref offSet);
            this.PicQualityRate = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.BeginRecoDistance = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.PairSuccessOpenDoor = (OpenDoor)BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.FillLightTimes = BaseParseUtility.ReadClassList<List<F398TimeInterval>, F398TimeInterval>(fullData, ref offSet);
            // Each remaining section is read only while unread bytes remain. For example, a buffer
            // that ends right after UseReadCardMachine leaves LowPowerTime, AccessSignType,
            // UseCaptureHead and UseOfflineRecord at the values the object already had, such as
            // the constructor's true for the last two.
            if (fullData.Length > offSet)
            {
                // The loop reads exactly the stored number of key and value pairs.
                int iCount = BaseParseUtility.ReadInt32(fullData, ref offSet);
                for (int i = 0; i < iCount; i++)
                {
                    string sKey = BaseParseUtility.ReadString(fullData, ref offSet);
                    PersonnelInfo pVal = BaseParseUtility.ReadClass<PersonnelInfo>(fullData, ref offSet, true);
                    // On a repeated key the first entry read is kept and later ones are skipped
                    // instead of throwing.
                    if (!this.UploadPersonnelIDDic.ContainsKey(sKey))
                    {
                        this.UploadPersonnelIDDic.Add(sKey, pVal);
                    }
                }
            }

            if (fullData.Length > offSet)
            {
                this.UseReadCardMachine = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            }

            if (fullData.Length > offSet)
            {
                this.LowPowerTime = BaseParseUtility.ReadClass<F398TimeInterval>(fullData, ref offSet, true);
            }

            if (fullData.Length > offSet)
            {
                this.AccessSignType = (Selnetix.FC8800.Struct.AccessSignType)BaseParseUtility.ReadInt32(fullData, ref offSet);
            }

            if (fullData.Length > offSet)
            {
                this.UseCaptureHead = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            }

            if (fullData.Length > offSet)
            {
                this.UseOfflineRecord = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            }
        }

        /// <summary>
        /// 添加一个码校验和人脸比对，对会校验的人员信息
        /// </summary>
        /// <param name="m_PersonnelInfo">人员信息</param>
        public void AddF398PersonnelInfo(PersonnelInfo m_PersonnelInfo)
        {
            // Only entries whose id parses as a GUID are stored; a null info or a non-GUID id is
            // ignored without any signal to the caller.
            Guid id;
            if (m_PersonnelInfo != null && Guid.TryParse(m_PersonnelInfo.id, out id))
            {
                // The key is the id string as given, and the dictionary compares keys ordinally,
                // so the same GUID written in upper case and in lower case makes two entries; an
                // existing key has its value replaced.
                if (this.UploadPersonnelIDDic.ContainsKey(m_PersonnelInfo.id))
                {
                    this.UploadPersonnelIDDic[m_PersonnelInfo.id] = m_PersonnelInfo;
                }
                else
                {
                    this.UploadPersonnelIDDic.Add(m_PersonnelInfo.id, m_PersonnelInfo);
                }
            }
        }

        /// <summary>
        /// 移除码校验和F398的码验证
        /// </summary>
        /// <param name="id">人员编号</param>
        public void RemoveF398PersonnelInfo(string id)
        {
            Guid guid;
            // Blank or non-GUID ids are ignored, and removal needs the exact key string that was
            // added.
            if (!string.IsNullOrWhiteSpace(id) && Guid.TryParse(id, out guid))
            {
                if (this.UploadPersonnelIDDic.ContainsKey(id))
                {
                    this.UploadPersonnelIDDic.Remove(id);
                }
            }
        }

        #endregion
    }
}
