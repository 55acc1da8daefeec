/*
 * Describes the configuration shared by the BH family of access controllers on top of MJNetDevice:
 * communication password and target settings, record and anti-passback modes, alarm switches,
 * time-interval groups, holidays, door interlock, per-door person limits and counts, arming, voice
 * prompts and door passwords. The constructor fills every collection and sets a group of network
 * defaults, so a new object can be written at once. WriteRestData extends the base class's binary
 * form and ReadRestData reverses it. Both call the base first, then handle this class's fields in
 * one fixed order, so any field added, removed or retyped must change in both methods at the same
 * position.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// BH系列门禁控制器（BL、BH、BR、FC88xx、FC89xx、MC58xx、BM60x）的共同基类
    /// </summary>
    [Serializable]
    public class BHCommDevice : MJNetDevice
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BHCommDevice()
        {
            // Every collection is created here because WriteRestData reads
            // OpenDoorTimeIntervalList.Count and TimeIntervalNameDic.Count and enumerates both
            // dictionaries directly, so a null dictionary would throw a NullReferenceException
            // there.
            OpenDoorTimeIntervalList = new Dictionary<int, List<BLOpenDoorTimeInterval>>();
            HolidayList = new List<BLHoliday>();
            SoundSwitch = new List<bool>();
            PasswordList = new List<PasswordInfo>();
            TimeIntervalNameDic = new Dictionary<int, string>();
            // 四门互锁，下标0到3对应门1到门4
            Interlock = new List<bool>() { false, false, false, false };

            // These are defaults for a new device. ReadRestData replaces Password, DNS_Reserve,
            // TcpMode and TargetIP with stored values. MAC, DNS and the two listen ports are not
            // among the fields this class reads or writes. TargetPort gets no default and starts
            // at 0.
            MAC = "00:00:00:00:00:00";
            DNS = "0.0.0.0";
            DNS_Reserve = "0.0.0.0";
            TargetIP = "0.0.0.0";
            Password = "FFFFFFFF";
            TcpMode = 2;
            UdpListenPort = 8101;
            TcpListenPort = 8000;
        }

        /// <summary>
        /// Reports BHCommDevice as the object kind; the class is not sealed, so a model-specific
        /// subclass may override this again with its own kind.
        /// </summary>
        public override ObjectType ObjectType
        {
            get { return ObjectType.BHCommDevice; }
        }

        public override ObjectType DoorType
        {
            get { return ObjectType.BHCommDoor; }
        }

        /// <summary>
        /// 通讯用的完整序列号：8位型号加8位序列号
        /// </summary>
        public string SN { get { return Model + SerialNumber; } }

        /// <summary>
        /// 通讯密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// DNS值2
        /// </summary>
        public string DNS_Reserve { get; set; }

        /// <summary>
        /// TCP连接模式
        /// </summary>
        public int TcpMode { get; set; }

        /// <summary>
        /// 目标端口号
        /// </summary>
        public int TargetPort { get; set; }

        /// <summary>
        /// 目标IP
        /// </summary>
        public string TargetIP { get; set; }

        /// <summary>
        /// 是否使用自动获取IP
        /// </summary>
        public bool UseAutoIP { get; set; }

        /// <summary>
        /// 目标域名
        /// </summary>
        public string TargetDomainName { get; set; }

        /// <summary>
        /// 记录存储方式
        /// </summary>
        public int SaveRecordMode { get; set; }

        /// <summary>
        /// 防潜回模式
        /// </summary>
        public int FQHMode { get; set; }

        /// <summary>
        /// 读卡间隔秒
        /// </summary>
        public int ReadCardTimeIntervalSecond { get; set; }

        /// <summary>
        /// 读卡合法性检查模式
        /// </summary>
        public int UseReadCardValidata { get; set; }

        /// <summary>
        /// 主板蜂鸣喇叭报警
        /// </summary>
        public bool UseMainBoardBuzzer { get; set; }

        /// <summary>
        /// 卡到期提醒
        /// </summary>
        public bool UseCardBecomeDueRemind { get; set; }

        /// <summary>
        /// 监控中心上报
        /// </summary>
        public bool UseMonitor { get; set; }

        /// <summary>
        /// 黑名单报警
        /// </summary>
        public bool UseBlackListAlarm { get; set; }

        /// <summary>
        /// 防拆报警
        /// </summary>
        public bool UseAntiDetection { get; set; }

        /// <summary>
        /// 485线路检测
        /// </summary>
        public bool UseChecked485 { get; set; }

        /// <summary>
        /// 消防联动报警
        /// </summary>
        public bool UseFireFightingAlarm { get; set; }

        /// <summary>
        /// 消防联动报警类型
        /// </summary>
        public int CurrentFireFightingAlarmType { get; set; }

        /// <summary>
        /// 烟雾报警
        /// </summary>
        public bool UseSmogAlarm { get; set; }

        /// <summary>
        /// 烟雾报警类型
        /// </summary>
        public int CurrentSmogAlarmType { get; set; }

        /// <summary>
        /// 匪警报警
        /// </summary>
        public bool UseBanditAlarm { get; set; }

        /// <summary>
        /// 匪警报警类型
        /// </summary>
        public int CurrentBanditAlarmType { get; set; }

        /// <summary>
        /// 开门时段，键为时段组
        /// </summary>
        public Dictionary<int, List<BLOpenDoorTimeInterval>> OpenDoorTimeIntervalList { get; set; }

        /// <summary>
        /// 时段组名称
        /// </summary>
        public Dictionary<int, string> TimeIntervalNameDic { get; set; }

        /// <summary>
        /// 节假日
        /// </summary>
        public List<BLHoliday> HolidayList { get; set; }

        /// <summary>
        /// 键盘输入头字符（KeyboardHeadType按位组合）
        /// </summary>
        public int KeyboardHead { get; set; }

        /// <summary>
        /// 门互锁，每门一项
        /// </summary>
        public List<bool> Interlock { get; set; }

        /// <summary>
        /// 总人数上限
        /// </summary>
        public uint TotalCountLimit { get; set; }

        /// <summary>
        /// 门1人数上限
        /// </summary>
        public uint DoorLimit1 { get; set; }

        /// <summary>
        /// 门2人数上限
        /// </summary>
        public uint DoorLimit2 { get; set; }

        /// <summary>
        /// 门3人数上限
        /// </summary>
        public uint DoorLimit3 { get; set; }

        /// <summary>
        /// 门4人数上限
        /// </summary>
        public uint DoorLimit4 { get; set; }

        /// <summary>
        /// 门1当前人数
        /// </summary>
        public uint DoorPersonnel1 { get; set; }

        /// <summary>
        /// 门2当前人数
        /// </summary>
        public uint DoorPersonnel2 { get; set; }

        /// <summary>
        /// 门3当前人数
        /// </summary>
        public uint DoorPersonnel3 { get; set; }

        /// <summary>
        /// 门4当前人数
        /// </summary>
        public uint DoorPersonnel4 { get; set; }

        /// <summary>
        /// 主机报警（布防）
        /// </summary>
        public bool UseMainEngine { get; set; }

        /// <summary>
        /// 进入延时秒
        /// </summary>
        public int EnterSecond { get; set; }

        /// <summary>
        /// 退出延时秒
        /// </summary>
        public int LeaveSecond { get; set; }

        /// <summary>
        /// 布防密码
        /// </summary>
        public uint BFPwd { get; set; }

        /// <summary>
        /// 撤防密码
        /// </summary>
        public uint CFPwd { get; set; }

        /// <summary>
        /// 报警持续秒
        /// </summary>
        public uint AlarmSecond { get; set; }

        /// <summary>
        /// 布防状态
        /// </summary>
        public bool BFAlarmState { get; set; }

        /// <summary>
        /// 布防类型
        /// </summary>
        public int BFType { get; set; }

        /// <summary>
        /// 语音提示
        /// </summary>
        public bool UseSoundMsg { get; set; }

        /// <summary>
        /// 语音提示播报模式
        /// </summary>
        public int SoundMsgType { get; set; }

        /// <summary>
        /// 语音提示开始时间
        /// </summary>
        public DateTime SoundMsgBeginTime { get; set; }

        /// <summary>
        /// 语音提示结束时间
        /// </summary>
        public DateTime SoundMsgEndTime { get; set; }

        /// <summary>
        /// 语音开关，按位置对应各提示
        /// </summary>
        public List<bool> SoundSwitch { get; set; }

        /// <summary>
        /// 开门密码
        /// </summary>
        public List<PasswordInfo> PasswordList { get; set; }

        /// <summary>
        /// Appends this class's fields after the base class's data. The order and the type passed
        /// to each WriteObject call define the layout ReadRestData expects: for example, TcpMode
        /// goes out as an int and is read with ReadInt32, while TotalCountLimit goes out as a uint
        /// and is read with ReadUInt32.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            // Base data must come first, because ReadRestData also reads the base part first and
            // then continues from the offset the base leaves behind.
            base.WriteRestData(stream);

            // Strings, ints and bools alternate here; reading any one of them back with the wrong
            // reader shifts the offset and corrupts every field after it.
            BaseParseUtility.WriteObject(stream, Password);
            BaseParseUtility.WriteObject(stream, DNS_Reserve);
            BaseParseUtility.WriteObject(stream, TcpMode);
            BaseParseUtility.WriteObject(stream, TargetPort);
            BaseParseUtility.WriteObject(stream, TargetIP);
            BaseParseUtility.WriteObject(stream, UseAutoIP);
            BaseParseUtility.WriteObject(stream, TargetDomainName);

            // Record, card-reading and alarm options are written in a fixed order, with each
            // alarm's type int placed directly after that alarm's bool switch.
            BaseParseUtility.WriteObject(stream, SaveRecordMode);
            BaseParseUtility.WriteObject(stream, FQHMode);
            BaseParseUtility.WriteObject(stream, ReadCardTimeIntervalSecond);
            BaseParseUtility.WriteObject(stream, UseReadCardValidata);
            BaseParseUtility.WriteObject(stream, UseMainBoardBuzzer);
            BaseParseUtility.WriteObject(stream, UseCardBecomeDueRemind);
            BaseParseUtility.WriteObject(stream, UseMonitor);
            BaseParseUtility.WriteObject(stream, UseBlackListAlarm);
            BaseParseUtility.WriteObject(stream, UseAntiDetection);
            BaseParseUtility.WriteObject(stream, UseChecked485);
            BaseParseUtility.WriteObject(stream, UseFireFightingAlarm);
            BaseParseUtility.WriteObject(stream, CurrentFireFightingAlarmType);
            BaseParseUtility.WriteObject(stream, UseSmogAlarm);
            BaseParseUtility.WriteObject(stream, CurrentSmogAlarmType);
            BaseParseUtility.WriteObject(stream, UseBanditAlarm);
            BaseParseUtility.WriteObject(stream, CurrentBanditAlarmType);

            // A dictionary is written as its entry count followed by each key and its interval
            // list. For example, groups 1 and 2 become: count 2, key 1, list, key 2, list.
            // ReadRestData loops on that count.
            BaseParseUtility.WriteObject(stream, OpenDoorTimeIntervalList.Count);
            foreach (var item in OpenDoorTimeIntervalList)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<BLOpenDoorTimeInterval>, BLOpenDoorTimeInterval>(stream, item.Value);
            }
            // Group names use the same count-then-pairs layout, with one string value per int key.
            BaseParseUtility.WriteObject(stream, TimeIntervalNameDic.Count);
            foreach (var item in TimeIntervalNameDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
            // Holidays are written as a single class list with no separate count written here;
            // ReadRestData reads it back with the matching ReadClassList call.
            BaseParseUtility.WriteClassList<List<BLHoliday>, BLHoliday>(stream, HolidayList);

            BaseParseUtility.WriteObject(stream, KeyboardHead);
            // Interlock is written with as many entries as it holds. The constructor gives four,
            // but after ReadRestData it holds whatever length was stored.
            BaseParseUtility.WriteObject<List<bool>, bool>(stream, Interlock);
            // Person limits and current counts for doors 1 to 4 are unsigned and go out as uints,
            // matching the ReadUInt32 calls on the read side.
            BaseParseUtility.WriteObject(stream, TotalCountLimit);
            BaseParseUtility.WriteObject(stream, DoorLimit1);
            BaseParseUtility.WriteObject(stream, DoorLimit2);
            BaseParseUtility.WriteObject(stream, DoorLimit3);
            BaseParseUtility.WriteObject(stream, DoorLimit4);
            BaseParseUtility.WriteObject(stream, DoorPersonnel1);
            BaseParseUtility.WriteObject(stream, DoorPersonnel2);
            BaseParseUtility.WriteObject(stream, DoorPersonnel3);
            BaseParseUtility.WriteObject(stream, DoorPersonnel4);
            // For arming, BFPwd, CFPwd and AlarmSecond are uints while EnterSecond, LeaveSecond
            // and BFType are ints, matching the readers used in ReadRestData.
            BaseParseUtility.WriteObject(stream, UseMainEngine);
            BaseParseUtility.WriteObject(stream, EnterSecond);
            BaseParseUtility.WriteObject(stream, LeaveSecond);
            BaseParseUtility.WriteObject(stream, BFPwd);
            BaseParseUtility.WriteObject(stream, CFPwd);
            BaseParseUtility.WriteObject(stream, AlarmSecond);
            BaseParseUtility.WriteObject(stream, BFAlarmState);
            BaseParseUtility.WriteObject(stream, BFType);

            // The voice prompt settings come next, with the begin and end times written as
            // DateTime values; the switch list and then the door password list close the record.
            BaseParseUtility.WriteObject(stream, UseSoundMsg);
            BaseParseUtility.WriteObject(stream, SoundMsgType);
            BaseParseUtility.WriteObject(stream, SoundMsgBeginTime);
            BaseParseUtility.WriteObject(stream, SoundMsgEndTime);
            BaseParseUtility.WriteObject<List<bool>, bool>(stream, SoundSwitch);
            BaseParseUtility.WriteClassList<List<PasswordInfo>, PasswordInfo>(stream, PasswordList);
        }

        /// <summary>
        /// Reads the fields in exactly the order WriteRestData wrote them, advancing offSet past
        /// each one. On return offSet points just after the door password list, so an overriding
        /// subclass that calls this first can continue reading from there.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Consumes the base class's data first, so that offSet starts at this class's first
            // field, Password.
            base.ReadRestData(fullData, ref offSet);

            Password = BaseParseUtility.ReadString(fullData, ref offSet);
            DNS_Reserve = BaseParseUtility.ReadString(fullData, ref offSet);
            TcpMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            TargetPort = BaseParseUtility.ReadInt32(fullData, ref offSet);
            TargetIP = BaseParseUtility.ReadString(fullData, ref offSet);
            UseAutoIP = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            TargetDomainName = BaseParseUtility.ReadString(fullData, ref offSet);

            SaveRecordMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            FQHMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ReadCardTimeIntervalSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseReadCardValidata = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseMainBoardBuzzer = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseCardBecomeDueRemind = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseMonitor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseBlackListAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseAntiDetection = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseChecked485 = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseFireFightingAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            CurrentFireFightingAlarmType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseSmogAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            CurrentSmogAlarmType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseBanditAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            CurrentBanditAlarmType = BaseParseUtility.ReadInt32(fullData, ref offSet);

            // The dictionaries are replaced with new instances rather than cleared, so entries
            // from the constructor or an earlier read never mix with the stored ones.
            OpenDoorTimeIntervalList = new Dictionary<int, List<BLOpenDoorTimeInterval>>();
            // c is the entry count written by WriteRestData; a count of 0 leaves the dictionary
            // empty and reads no pairs.
            var c = BaseParseUtility.ReadInt32(fullData, ref offSet);
            for (var t = 0; t < c; t++)
            {
                var key = BaseParseUtility.ReadInt32(fullData, ref offSet);
                var value = BaseParseUtility.ReadClassList<List<BLOpenDoorTimeInterval>, BLOpenDoorTimeInterval>(fullData, ref offSet);
                // Indexer assignment means a key that appears twice keeps the later list instead
                // of throwing, as Add would.
                OpenDoorTimeIntervalList[key] = value;
            }
            TimeIntervalNameDic = new Dictionary<int, string>();
            // c is reused for the name dictionary's count, which is read right after the last
            // interval list.
            c = BaseParseUtility.ReadInt32(fullData, ref offSet);
            for (var t = 0; t < c; t++)
            {
                var id = BaseParseUtility.ReadInt32(fullData, ref offSet);
                TimeIntervalNameDic[id] = BaseParseUtility.ReadString(fullData, ref offSet);
            }
            // HolidayList, Interlock, SoundSwitch and PasswordList are replaced by the lists read
            // from the data, not merged into the existing ones.
            HolidayList = BaseParseUtility.ReadClassList<List<BLHoliday>, BLHoliday>(fullData, ref offSet);

            KeyboardHead = BaseParseUtility.ReadInt32(fullData, ref offSet);
            // Interlock takes whatever length was stored, so after a read, code that indexes it by
            // door number cannot rely on the constructor's four entries.
            Interlock = BaseParseUtility.ReadObject<List<bool>, bool>(fullData, ref offSet);
            TotalCountLimit = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorLimit1 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorLimit2 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorLimit3 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorLimit4 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorPersonnel1 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorPersonnel2 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorPersonnel3 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DoorPersonnel4 = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            UseMainEngine = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            EnterSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            LeaveSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            BFPwd = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            CFPwd = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            AlarmSecond = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            BFAlarmState = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            BFType = BaseParseUtility.ReadInt32(fullData, ref offSet);

            UseSoundMsg = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            SoundMsgType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            SoundMsgBeginTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            SoundMsgEndTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            SoundSwitch = BaseParseUtility.ReadObject<List<bool>, bool>(fullData, ref offSet);
            // PasswordList is the last field, and its end is where offSet stands when this method
            // returns.
            PasswordList = BaseParseUtility.ReadClassList<List<PasswordInfo>, PasswordInfo>(fullData, ref offSet);
        }
    }
}
