/*
 * Holds the settings of one door on a BHComm controller and turns them into bytes and back. The
 * constructor gives every list and set an empty instance. The properties carry flags, mode codes,
 * passwords and time-interval lists, and two name properties raise change notifications.
 * WriteRestData appends these values to a stream after the base Door data, and ReadRestData pulls
 * them back from a byte array by moving a shared offset through the same sequence. The two methods
 * must list the same fields, with the same types, in the same order, or every value after the
 * first mismatch is read from the wrong bytes.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.DataStructure
{
    [Serializable]
    public class BHCommDoor : Door
    {

        #region constructor

        /// <summary>
        /// Every collection starts empty rather than null, so a door built in code can go straight
        /// to WriteRestData, which passes each list to the writer without a null check.
        /// ReadRestData later replaces these instances with the lists it reads.
        /// </summary>
        public BHCommDoor()
        {
            ReadCardValidataTimeList = new List<ReadCardValidataTimeIntervalInfo>();
            DoorWorkModeTimeList = new List<BLTimeIntervalInfo>();
            TimingLockedDoorTimeList = new List<BLTimeIntervalInfo>();
            OutputDoorSwitchTimeList = new List<BLTimeIntervalInfo>();
            DoorSensorAlarmTimeList = new List<BLTimeIntervalInfo>();
            MutilCardOpenDoorInfoList = new List<BLMutilCardOpenDoorInfo>();
            MutilCardOpenDoorInfoByABList = new List<BLMutilCardOpenDoorInfoByAB>();

            SlaveFQH = new HashSet<IdentityGUID>(); ;
            SlaveInterlocking = new HashSet<IdentityGUID>();
        }

        #endregion

        #region property

        public override ObjectType ObjectType
        {
            get { return ObjectType.BHCommDoor; }
        }

        /// <summary>
        /// This is a constant reported for every door of this class: BHCommDevice is the kind of
        /// device it belongs to. ReadRestData does not read or set it.
        /// </summary>
        public override ObjectType DeviceType
        {
            get
            {
                return ObjectType.BHCommDevice;
            }
        }

        /// <summary>
        /// 读卡方式 0 :韦根26  1:韦根34
        /// </summary>
        public int ReadCardType { get; set; }

        /// <summary>
        /// 继电器输出锁类型 0:脉冲  1:反控制
        /// </summary>
        public int RelayOutputType { get; set; }

        /// <summary>
        /// 开门/撤防/释放警报时间(ms)
        /// </summary>
        public uint OpenDoorSecond { get; set; }

        /// <summary>
        /// 相同非法卡重复刷卡报警
        /// </summary>
        public bool UseIllegalCardReadAlarm { get; set; }

        /// <summary>
        /// 使用双门互锁
        /// </summary>
        public bool UseFQH { get; set; }

        /// <summary>
        /// 使用语音
        /// </summary>
        public bool UseSoundMsg { get; set; }

        /// <summary>
        /// 使用多卡开门
        /// </summary>
        public bool UseTogetherReadCardOpenDoor { get; set; }

        /// <summary>
        /// 使用设置键盘管理
        /// </summary>
        public bool UseKeyboardManager { get; set; }

        /// <summary>
        /// 读卡有效机时间段
        /// </summary>
        public List<ReadCardValidataTimeIntervalInfo> ReadCardValidataTimeList { get; set; }

        /// <summary>
        /// 使用门的工作模式
        /// </summary>
        public bool UseDoorWorkMode { get; set; }

        /// <summary>
        /// 开门方式(选择任一种方式十分钟内最终有效) 0（卡） 1（密码）
        /// </summary>
        public int OpenDoorMode { get; set; }

        /// <summary>
        /// 门的常开模式 0:开一次门，常开保持（不看卡，正常锁常开） 1:开一次门，常开保持（看卡） 2:保持开门脉冲
        /// </summary>
        public int NormallyOpenMode { get; set; }

        /// <summary>
        /// 安全模式有效时段
        /// </summary>
        public List<BLTimeIntervalInfo> DoorWorkModeTimeList { get; set; }

        /// <summary>
        /// 使用依时段锁门的开始和结束时间
        /// </summary>
        public bool UseTimingLockedDoor { get; set; }

        /// <summary>
        /// 依时段锁门的开始和结束时间
        /// </summary>
        public List<BLTimeIntervalInfo> TimingLockedDoorTimeList { get; set; }

        /// <summary>
        /// 使用应急开门开关
        /// </summary>
        public bool UseOutputDoorSwitch { get; set; }

        /// <summary>
        /// UseNormallyOpen has no description. In the byte layout it sits between
        /// UseOutputDoorSwitch and OutputDoorSwitchTimeList, so moving it shifts every later field.
        /// </summary>
        public bool UseNormallyOpen { get; set; }

        /// <summary>
        /// 应急开门开关有效的时间段
        /// </summary>
        public List<BLTimeIntervalInfo> OutputDoorSwitchTimeList { get; set; }

        /// <summary>
        /// 使用开门违规报警
        /// </summary>
        public bool UseDoorSensorAlarm { get; set; }

        /// <summary>
        /// 开门违规报警的时间段
        /// </summary>
        public List<BLTimeIntervalInfo> DoorSensorAlarmTimeList { get; set; }

        /// <summary>
        /// 多卡开门组合
        /// </summary>
        public List<BLMutilCardOpenDoorInfo> MutilCardOpenDoorInfoList { get; set; }

        /// <summary>
        /// 使用重复刷卡有效间隔
        /// </summary>
        public bool UseRepeatCardInterval { get; set; }

        /// <summary>
        /// 重复刷卡有效间隔 0 (区域)  1 (门) 3(时段)
        /// </summary>
        public int CheckMode { get; set; }

        /// <summary>
        /// 胁迫报警 是否使用
        /// </summary>
        public bool UseDuressAlarmPassword { get; set; }

        /// <summary>
        /// 胁迫报警密码 
        /// </summary>
        public UInt32 DuressPasswrod { get; set; }

        /// <summary>
        /// 胁迫报警 上传报警信息模式 0（正常开门） 1（自身报警）
        /// </summary>
        public int DuressAlarmMode { get; set; }

        /// <summary>
        /// 使用开门超时提醒报警
        /// </summary>
        public bool UseOpenDoorTimeout { get; set; }

        /// <summary>
        /// 开门超时提醒报警时长
        /// </summary>
        public UInt32 TimeoutSecond { get; set; }

        /// <summary>
        /// RelayOutputTypeV2 and the properties down to GroupNumber are plain integers and flags
        /// serialized after TimeoutSecond. Their ranges are not checked here, so any Int32 or
        /// UInt32 value is written and read back unchanged.
        /// </summary>
        public int RelayOutputTypeV2 { get; set; }

        public bool UseFullCardDoor { get; set; }

        public bool UseAutoRegister { get; set; }

        public int UseAutoRegisterOrder { get; set; }

        public UInt32 ManagerPassword { get; set; }

        public int FirstCardMode1 { get; set; }

        public int FirstCardMode2 { get; set; }

        public int BrushCardMode { get; set; }

        public int FQHCheck { get; set; }

        public int OpenDoorValidMode { get; set; }

        /// <summary>
        /// BrushCardCountToA and BrushCardCountToB are unsigned and read with ReadUInt32. If either
        /// type changes, its write and read calls must change together.
        /// </summary>
        public UInt32 BrushCardCountToA { get; set; }

        public UInt32 BrushCardCountToB { get; set; }

        public int GroupType { get; set; }

        public int GroupNumber { get; set; }

        /// <summary>
        /// The backing field lets the setter raise OnPropertyChanged("FQHName"). ReadRestData
        /// assigns through the property, so loading a door raises this notification too.
        /// </summary>
        private string m_FQHName;
        public string FQHName
        {
            get
            {
                return m_FQHName;
            }
            set
            {
                m_FQHName = value;
                OnPropertyChanged("FQHName");
            }
        }

        /// <summary>
        /// This follows the same pattern as FQHName: the setter stores the value and then notifies
        /// "InterlockName", including during ReadRestData.
        /// </summary>
        private string m_InterlockName;
        public string InterlockName
        {
            get
            {
                return m_InterlockName;
            }
            set
            {
                m_InterlockName = value;
                OnPropertyChanged("InterlockName");
            }
        }

        /// <summary>
        /// SlaveFQH and SlaveInterlocking are sets, so adding an identity that IdentityGUID's
        /// equality treats as already present keeps a single entry. Both are written and read with
        /// the class-list helpers and are the last two fields in the byte layout.
        /// </summary>
        public HashSet<IdentityGUID> SlaveFQH { get; set; }

        public HashSet<IdentityGUID> SlaveInterlocking { get; set; }

        /// <summary>
        /// 多卡开门组合(如果启用多卡A类合并单卡B类延时时间必须一致，不启用时无影响)
        /// </summary>
        public List<BLMutilCardOpenDoorInfoByAB> MutilCardOpenDoorInfoByABList { get; set; }

        #endregion property

        /// <summary>
        /// The BHComm fields are written after base.WriteRestData, so the stream holds the Door
        /// data first and these fields after it. The order of the calls below is the byte layout
        /// that ReadRestData mirrors call for call.
        /// </summary>
        protected override void WriteRestData(System.IO.Stream stream)
        {
            // Base data goes first because ReadRestData also consumes the base data before reading
            // this class's first field.
            base.WriteRestData(stream);

            // Scalars and lists are interleaved, with each time list placed right after the flag
            // it belongs to. For example, ReadCardValidataTimeList comes right after
            // UseKeyboardManager, and ReadRestData reads it at the same point.
            BaseParseUtility.WriteObject(stream, ReadCardType);
            BaseParseUtility.WriteObject(stream, RelayOutputType);
            BaseParseUtility.WriteObject(stream, OpenDoorSecond);
            BaseParseUtility.WriteObject(stream, UseIllegalCardReadAlarm);
            BaseParseUtility.WriteObject(stream, UseFQH);
            BaseParseUtility.WriteObject(stream, UseSoundMsg);
            BaseParseUtility.WriteObject(stream, UseTogetherReadCardOpenDoor);
            BaseParseUtility.WriteObject(stream, UseKeyboardManager);
            // Each list goes through WriteClassList with its collection and element types. The
            // reader calls ReadClassList with the same pair, so these type arguments must match on
            // both sides.
            BaseParseUtility.WriteClassList<List<ReadCardValidataTimeIntervalInfo>, ReadCardValidataTimeIntervalInfo>(stream, ReadCardValidataTimeList);
            BaseParseUtility.WriteObject(stream, UseDoorWorkMode);
            BaseParseUtility.WriteObject(stream, OpenDoorMode);
            BaseParseUtility.WriteObject(stream, NormallyOpenMode);
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, DoorWorkModeTimeList);
            BaseParseUtility.WriteObject(stream, UseTimingLockedDoor);
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, TimingLockedDoorTimeList);
            BaseParseUtility.WriteObject(stream, UseOutputDoorSwitch);
            BaseParseUtility.WriteObject(stream, UseNormallyOpen);
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, OutputDoorSwitchTimeList);
            BaseParseUtility.WriteObject(stream, UseDoorSensorAlarm);
            BaseParseUtility.WriteClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(stream, DoorSensorAlarmTimeList);
            BaseParseUtility.WriteClassList<List<BLMutilCardOpenDoorInfo>, BLMutilCardOpenDoorInfo>(stream, MutilCardOpenDoorInfoList);
            BaseParseUtility.WriteObject(stream, UseRepeatCardInterval);
            BaseParseUtility.WriteObject(stream, CheckMode);
            BaseParseUtility.WriteObject(stream, UseDuressAlarmPassword);
            BaseParseUtility.WriteObject(stream, DuressPasswrod);
            BaseParseUtility.WriteObject(stream, DuressAlarmMode);
            BaseParseUtility.WriteObject(stream, UseOpenDoorTimeout);
            BaseParseUtility.WriteObject(stream, TimeoutSecond);
            BaseParseUtility.WriteObject(stream, RelayOutputTypeV2);
            BaseParseUtility.WriteObject(stream, UseFullCardDoor);
            BaseParseUtility.WriteObject(stream, UseAutoRegister);
            BaseParseUtility.WriteObject(stream, UseAutoRegisterOrder);
            BaseParseUtility.WriteObject(stream, ManagerPassword);
            BaseParseUtility.WriteObject(stream, FirstCardMode1);
            BaseParseUtility.WriteObject(stream, FirstCardMode2);
            BaseParseUtility.WriteObject(stream, BrushCardMode);
            BaseParseUtility.WriteObject(stream, FQHCheck);
            BaseParseUtility.WriteObject(stream, OpenDoorValidMode);
            BaseParseUtility.WriteObject(stream, BrushCardCountToA);
            BaseParseUtility.WriteObject(stream, BrushCardCountToB);
            BaseParseUtility.WriteObject(stream, GroupType);
            BaseParseUtility.WriteObject(stream, GroupNumber);
            // The AB list, the two names and the two slave sets come at the end. A new field
            // appended after SlaveInterlocking, with a matching read at the end of ReadRestData,
            // leaves the position of every earlier field unchanged.
            BaseParseUtility.WriteClassList<List<BLMutilCardOpenDoorInfoByAB>, BLMutilCardOpenDoorInfoByAB>(stream, MutilCardOpenDoorInfoByABList);
            // A null name is replaced by an empty string before writing, so the writer always
            // receives a string and a door saved with no name loads with an empty name.
            BaseParseUtility.WriteObject(stream, FQHName ?? string.Empty);
            BaseParseUtility.WriteObject(stream, InterlockName ?? string.Empty);
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, SlaveFQH);
            BaseParseUtility.WriteClassList<HashSet<IdentityGUID>, IdentityGUID>(stream, SlaveInterlocking);
        }

        /// <summary>
        /// Fields are read from fullData starting at offSet, and each call advances offSet past the
        /// bytes it consumed, so on return offSet points just after SlaveInterlocking. Read types
        /// mirror the writes: int fields use ReadInt32, uint fields ReadUInt32, flags ReadBoolean
        /// and names ReadString.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // The base fields occupy the start of this object's data, so they must be consumed
            // before the first BHComm field.
            base.ReadRestData(fullData, ref offSet);


            ReadCardType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            RelayOutputType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            OpenDoorSecond = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            UseIllegalCardReadAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseFQH = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseSoundMsg = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseTogetherReadCardOpenDoor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseKeyboardManager = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            // Assigning the list that was read replaces the empty instance the constructor
            // created.
            ReadCardValidataTimeList = BaseParseUtility.ReadClassList<List<ReadCardValidataTimeIntervalInfo>, ReadCardValidataTimeIntervalInfo>(fullData, ref offSet);
            UseDoorWorkMode = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            OpenDoorMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            NormallyOpenMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            DoorWorkModeTimeList = BaseParseUtility.ReadClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(fullData, ref offSet);
            UseTimingLockedDoor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            TimingLockedDoorTimeList = BaseParseUtility.ReadClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(fullData, ref offSet);
            UseOutputDoorSwitch = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseNormallyOpen = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            OutputDoorSwitchTimeList = BaseParseUtility.ReadClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(fullData, ref offSet);
            UseDoorSensorAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            DoorSensorAlarmTimeList = BaseParseUtility.ReadClassList<List<BLTimeIntervalInfo>, BLTimeIntervalInfo>(fullData, ref offSet);
            MutilCardOpenDoorInfoList = BaseParseUtility.ReadClassList<List<BLMutilCardOpenDoorInfo>, BLMutilCardOpenDoorInfo>(fullData, ref offSet);
            UseRepeatCardInterval = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            CheckMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseDuressAlarmPassword = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            DuressPasswrod = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DuressAlarmMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseOpenDoorTimeout = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            TimeoutSecond = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            RelayOutputTypeV2 = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseFullCardDoor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseAutoRegister = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseAutoRegisterOrder = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ManagerPassword = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            FirstCardMode1 = BaseParseUtility.ReadInt32(fullData, ref offSet);
            FirstCardMode2 = BaseParseUtility.ReadInt32(fullData, ref offSet);
            BrushCardMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            FQHCheck = BaseParseUtility.ReadInt32(fullData, ref offSet);
            OpenDoorValidMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            BrushCardCountToA = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            BrushCardCountToB = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            GroupType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            GroupNumber = BaseParseUtility.ReadInt32(fullData, ref offSet);
            MutilCardOpenDoorInfoByABList = BaseParseUtility.ReadClassList<List<BLMutilCardOpenDoorInfoByAB>, BLMutilCardOpenDoorInfoByAB>(fullData, ref offSet);
            // Names go through the property setters, so FQHName and InterlockName change
            // notifications fire during loading.
            FQHName = BaseParseUtility.ReadString(fullData, ref offSet);
            InterlockName = BaseParseUtility.ReadString(fullData, ref offSet);
            SlaveFQH = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);
            SlaveInterlocking = BaseParseUtility.ReadClassList<HashSet<IdentityGUID>, IdentityGUID>(fullData, ref offSet);
        }

    }
}
