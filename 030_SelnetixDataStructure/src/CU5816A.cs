/*
 * Describes an access-control board with network, alarm, card-reading, password and door settings,
 * and turns its full configuration into bytes and back. The constructor creates every collection
 * and 32 door entries, so a new object already holds each collection it serializes. WriteRestData
 * appends this class's fields after whatever the base class writes. ReadRestData reads them back
 * in exactly the same order from the same offset, so the two methods define one layout, and a
 * field that is added, removed or moved must be changed in both. CreateEmptyList builds a blank
 * weekly time table of 56 slots for callers to fill.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 一门式门禁板
    /// </summary>
    [Serializable]
    public class CU5816A : MJNetDevice
    {
        /// <summary>
        /// 最大支持门数
        /// </summary>
        public const int MAX_FLOOR_COUNT = 32;

        /// <summary>
        /// 默认支持门数
        /// </summary>
        public const int DEFAULT_FLOOR_COUNT = 16;
        /// <summary>
        /// 构造函数
        /// </summary>
        public CU5816A()
        {
            // WriteRestData reads OpenDoorTimeIntervalList.Count and TimeIntervalNameDic.Count
            // directly, so these dictionaries must not be null when writing. The constructor
            // creates them, and the lists below, empty.
            OpenDoorTimeIntervalList = new Dictionary<int, List<BLOpenDoorTimeInterval>>();
            HolidayList = new List<BLHoliday>();

            SoundSwitch = new List<bool>();
            PasswordList = new List<PasswordInfo>();
            TimeIntervalNameDic = new Dictionary<int, string>();
            ReadCardValidataTimeList = new List<ReadCardValidataTimeIntervalInfo>();

            // These are network defaults for a new board: all-zero MAC, DNS and target addresses,
            // TCP mode 2, UDP listen port 8101 and TCP listen port 8000. Of these, ReadRestData
            // replaces DNS_Reserve, TcpMode and TargetIP with the values it reads.
            MAC = "00:00:00:00:00:00";
            DNS = "0.0.0.0";
            DNS_Reserve = "0.0.0.0";
            TargetIP = "0.0.0.0";
            TcpMode = 2;
            UdpListenPort = 8101;
            TcpListenPort = 8000;

            DoorItems = new List<CU5816ADoor>();
            // A new board starts with the maximum of 32 doors numbered from 1, so DoorItems[0] is
            // door 1 and DoorItems[31] is door 32. ReadRestData later replaces the whole list with
            // whatever count the bytes hold.
            for (int i = 1; i <= MAX_FLOOR_COUNT; i++)
            {
                // Each door name is its number followed by a localized text, so door 5 gets "5"
                // plus that text. The text is fetched once here and stored as a string, so later
                // language changes do not rename doors that already exist.
                DoorItems.Add(new CU5816ADoor(i,
                    string.Format("{0}{1}", i,
                                  LanguageManager.GetString(
                                      CommKey.
                                          Comm_Key2866)))
                    );
            }
        }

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
        /// 获取或设置序列号
        /// </summary>
        public new string SN { get { return "MC-5816A" + this.SerialNumber; } }

        /// <summary>
        /// 获取或设置管理密码
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// 获取或设置是否存储非法刷卡记录
        /// </summary>
        public int SaveRecordMode { get; set; }

        /// <summary>
        /// 获取或设置读卡间隔秒
        /// </summary>
        public int ReadCardTimeIntervalSecond { get; set; }

        /// <summary>
        /// 获取或设置读卡合法性检查模式
        /// </summary>
        public int UseReadCardValidata { get; set; }

        /// <summary>
        /// 获取或设置主板蜂鸣喇叭报警
        /// </summary>
        public bool UseMainBoardBuzzer { get; set; }

        /// <summary>
        /// 获取或设置卡到期提醒
        /// </summary>
        public bool UseCardBecomeDueRemind { get; set; }

        /// <summary>
        /// 获取或设置监控中心上报
        /// </summary>
        public bool UseMonitor { get; set; }

        /// <summary>
        /// 获取或设置黑名单报警
        /// </summary>
        public bool UseBlackListAlarm { get; set; }

        /// <summary>
        /// 获取或设置消防联动报警
        /// </summary>
        public bool UseFireFightingAlarm { get; set; }

        /// <summary>
        /// 获得或设置消防联动报警类型
        /// </summary>
        public int CurrentFireFightingAlarmType { get; set; }

        /// <summary>
        /// 获得或设置当前匪警报警类型
        /// </summary>
        public int CurrentBanditAlarmType { get; set; }

        /// <summary>
        /// 获取或设置开门操作日期
        /// </summary>
        public Dictionary<int, List<BLOpenDoorTimeInterval>> OpenDoorTimeIntervalList { get; set; }

        /// <summary>
        /// 获取或设置节假日配置Id
        /// </summary>
        public List<BLHoliday> HolidayList { get; set; }

        /// <summary>
        /// 获取或设置胆机键盘输入头字符
        /// </summary>
        public int KeyboardHead { get; set; }

        /// <summary>
        /// 获取或设置连接语音提示功能
        /// </summary>
        public bool UseSoundMsg { get; set; }

        /// <summary>
        /// 获取或设置语音提示播报模式
        /// </summary>
        public int SoundMsgType { get; set; }

        /// <summary>
        /// 获取或设置语音提示开始时间
        /// </summary>
        public DateTime SoundMsgBeginTime { get; set; }

        /// <summary>
        /// 获取或设置语音提示结束时间
        /// </summary>
        public DateTime SoundMsgEndTime { get; set; }

        /// <summary>
        /// 获取或设置语音报警开关
        /// </summary>
        public List<bool> SoundSwitch { get; set; }

        /// <summary>
        /// 获取或设置密码列表
        /// </summary>
        public List<PasswordInfo> PasswordList { get; set; }

        /// <summary>
        /// 获取或设置时间段名称
        /// </summary>
        public Dictionary<int, String> TimeIntervalNameDic { get; set; }

        /// <summary>
        /// 获取或设置压定卡管理
        /// </summary>
        public int ReadCardType { get; set; }

        /// <summary>
        /// 获取或设置继电器输用方式
        /// </summary>
        public int RelayOutputType { get; set; }

        /// <summary>
        /// 获取或设置开门持续时间
        /// </summary>
        public uint OpenDoorSecond { get; set; }

        /// <summary>
        /// 获取或设置非法卡刷卡报警
        /// </summary>
        public bool UseIllegalCardReadAlarm { get; set; }

        /// <summary>
        /// 获取或设置使用键盘管理
        /// </summary>
        public bool UseKeyboardManager { get; set; }

        /// <summary>
        /// 获取或设置读卡有效性检查时间
        /// </summary>
        public List<ReadCardValidataTimeIntervalInfo> ReadCardValidataTimeList { get; set; }

        /// <summary>
        /// 获取或设置常开方式
        /// </summary>
        public int NormallyOpenMode { get; set; }

        /// <summary>
        /// 获取或设置常开
        /// </summary>
        public bool UseNormallyOpen { get; set; }

        /// <summary>
        /// 获取或设置门磁报警
        /// </summary>
        public bool UseDoorSensorAlarm { get; set; }

        /// <summary>
        /// 获取或设置可重复卡
        /// </summary>
        public bool UseRepeatCardInterval { get; set; }

        /// <summary>
        /// 获取或设置检查方式
        /// </summary>
        public int CheckMode { get; set; }

        /// <summary>
        /// 获取或设置胁迫报警密码
        /// </summary>
        public bool UseDuressAlarmPassword { get; set; }

        /// <summary>
        /// 获取或设置胁迫报警密码
        /// </summary>
        public uint DuressPasswrod { get; set; }

        /// <summary>
        /// 获取或设置胁迫报警方式
        /// </summary>
        public int DuressAlarmMode { get; set; }

        /// <summary>
        /// 获取或设置开门超时 
        /// </summary>
        public bool UseOpenDoorTimeout { get; set; }

        /// <summary>
        /// 获取或设置开门超时时间秒
        /// </summary>
        public uint TimeoutSecond { get; set; }

        /// <summary>
        /// 获取或设置继电器输用方式V2
        /// </summary>
        public int RelayOutputTypeV2 { get; set; }

        /// <summary>
        /// 获取或设置管理员密码
        /// </summary>
        public uint ManagerPassword { get; set; }

        /// <summary>
        /// 获取或设置首卡模式1
        /// </summary>
        public int FirstCardMode1 { get; set; }

        /// <summary>
        /// 获取或设置首卡模式2
        /// </summary>
        public int FirstCardMode2 { get; set; }

        /// <summary>
        /// 获取或设置常开刷卡方式
        /// </summary>
        public int BrushCardMode { get; set; }

        /// <summary>
        /// 获取或设置开锁密码开关
        /// </summary>
        public bool UseKeyboardPwd { get; set; }

        /// <summary>
        /// 获取或设置开锁密码
        /// </summary>
        public string KeyboardPwd { get; set; }

        /// <summary>
        /// 获取或设置非法卡报警开关
        /// </summary>
        public bool UseIllegalCardAlarm { get; set; }

        /// <summary>
        /// 获取或设置箱体硬件类型
        /// </summary>
        public BoardMode BoardMode { get; set; }

        /// <summary>
        /// 获取或设置是否支持扩展
        /// </summary>
        public bool UseExpandBoard { get; set; }

        /// <summary>
        /// 获取或设置门数据
        /// </summary>
        public List<CU5816ADoor> DoorItems { get; set; }
        /// <summary>
        /// 获取对象类型
        /// </summary>
        public override ObjectType ObjectType
        {
            // This tells code that switches on ObjectType that the object is this board type.
            // DoorType below reports its doors as the general Door type.
            get { return ObjectType.CU5816A; }
        }

        /// <summary>
        /// 获取门对象类型
        /// </summary>
        public override ObjectType DoorType
        {
            get { return ObjectType.Door; }
        }

        /// <summary>
        /// 把剩余的对象数据写入数据流
        /// </summary>
        /// <param name="stream">数据流</param>
        protected override void WriteRestData(Stream stream)
        {
            // The base class writes its fields first and this class's fields follow. ReadRestData
            // also calls its base first, so both sides reach this section at the same offset.
            base.WriteRestData(stream);

            // A null or empty Password is set to an empty string on the object itself before
            // writing, because ToUpper is called on it below and would throw on null.
            if (string.IsNullOrEmpty(Password))
                Password = string.Empty;

            // The network extras come first in this class's section: reserve DNS, TCP mode, target
            // port and IP, the auto-IP flag and the target domain name. They match the first six
            // reads in ReadRestData.
            BaseParseUtility.WriteObject(stream, DNS_Reserve);
            BaseParseUtility.WriteObject(stream, TcpMode);
            BaseParseUtility.WriteObject(stream, TargetPort);
            BaseParseUtility.WriteObject(stream, TargetIP);
            BaseParseUtility.WriteObject(stream, UseAutoIP);
            BaseParseUtility.WriteObject(stream, TargetDomainName);

            // The password is upper-cased and written through PasswordToBCD rather than as a plain
            // string. ReadRestData decodes it with BCDToPassword and upper-cases the result, so
            // the password that comes back is never lower-case.
            FormatConvertHelper.PasswordToBCD(stream, Password.ToUpper());
            BaseParseUtility.WriteObject(stream, SaveRecordMode);
            BaseParseUtility.WriteObject(stream, ReadCardTimeIntervalSecond);
            BaseParseUtility.WriteObject(stream, UseReadCardValidata);
            BaseParseUtility.WriteObject(stream, UseMainBoardBuzzer);
            BaseParseUtility.WriteObject(stream, UseCardBecomeDueRemind);
            BaseParseUtility.WriteObject(stream, UseMonitor);

            BaseParseUtility.WriteObject(stream, UseBlackListAlarm);
            BaseParseUtility.WriteObject(stream, UseFireFightingAlarm);
            BaseParseUtility.WriteObject(stream, CurrentFireFightingAlarmType);
            BaseParseUtility.WriteObject(stream, CurrentBanditAlarmType);

            // The dictionary layout is an int count, then, for each entry, its int key followed by
            // that key's interval list. ReadRestData expects exactly this shape.
            BaseParseUtility.WriteObject(stream, OpenDoorTimeIntervalList.Count);
            foreach (var item in OpenDoorTimeIntervalList)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteClassList<List<BLOpenDoorTimeInterval>, BLOpenDoorTimeInterval>(stream, item.Value);
            }

            // HolidayList is written as a class list with no key of its own, right after the last
            // interval entry.
            BaseParseUtility.WriteClassList<List<BLHoliday>, BLHoliday>(stream, HolidayList);

            BaseParseUtility.WriteObject(stream, KeyboardHead);
            BaseParseUtility.WriteObject(stream, UseSoundMsg);
            BaseParseUtility.WriteObject(stream, SoundMsgType);
            BaseParseUtility.WriteObject(stream, SoundMsgBeginTime);
            BaseParseUtility.WriteObject(stream, SoundMsgEndTime);
            // SoundSwitch uses the generic WriteObject overload for a list of values, while
            // PasswordList uses WriteClassList. ReadRestData uses the matching ReadObject and
            // ReadClassList, so the overloads on the two sides must stay paired.
            BaseParseUtility.WriteObject<List<bool>, bool>(stream, SoundSwitch);
            BaseParseUtility.WriteClassList<List<PasswordInfo>, PasswordInfo>(stream, PasswordList);

            // Time-interval names use the same count-then-pairs shape as OpenDoorTimeIntervalList,
            // with a string name in place of the list.
            BaseParseUtility.WriteObject(stream, TimeIntervalNameDic.Count);
            foreach (var item in TimeIntervalNameDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
            BaseParseUtility.WriteObject(stream, ReadCardType);
            BaseParseUtility.WriteObject(stream, RelayOutputType);
            BaseParseUtility.WriteObject(stream, OpenDoorSecond);
            BaseParseUtility.WriteObject(stream, UseIllegalCardReadAlarm);
            BaseParseUtility.WriteObject(stream, UseKeyboardManager);
            BaseParseUtility.WriteClassList<List<ReadCardValidataTimeIntervalInfo>, ReadCardValidataTimeIntervalInfo>(stream, ReadCardValidataTimeList);

            BaseParseUtility.WriteObject(stream, NormallyOpenMode);
            BaseParseUtility.WriteObject(stream, UseNormallyOpen);
            BaseParseUtility.WriteObject(stream, UseDoorSensorAlarm);
            BaseParseUtility.WriteObject(stream, UseRepeatCardInterval);
            BaseParseUtility.WriteObject(stream, CheckMode);

            // UseDuressAlarmPassword, DuressPasswrod and DuressAlarmMode are written as bool, uint
            // and int. ReadRestData reads them with ReadBoolean, ReadUInt32 and ReadInt32, so
            // changing a property's type also means changing its matching read call.
            BaseParseUtility.WriteObject(stream, UseDuressAlarmPassword);
            BaseParseUtility.WriteObject(stream, DuressPasswrod);
            BaseParseUtility.WriteObject(stream, DuressAlarmMode);

            BaseParseUtility.WriteObject(stream, UseOpenDoorTimeout);
            BaseParseUtility.WriteObject(stream, TimeoutSecond);
            BaseParseUtility.WriteObject(stream, RelayOutputTypeV2);

            BaseParseUtility.WriteObject(stream, ManagerPassword);
            BaseParseUtility.WriteObject(stream, FirstCardMode1);
            BaseParseUtility.WriteObject(stream, FirstCardMode2);
            BaseParseUtility.WriteObject(stream, BrushCardMode);

            BaseParseUtility.WriteObject(stream, UseKeyboardPwd);
            BaseParseUtility.WriteObject(stream, KeyboardPwd);

            BaseParseUtility.WriteObject(stream, UseIllegalCardAlarm);

            BaseParseUtility.WriteObject(stream, BoardMode);
            BaseParseUtility.WriteObject(stream, UseExpandBoard);
            // DoorItems is the final block of this class's section. On an object fresh from the
            // constructor, that block holds 32 door records.
            BaseParseUtility.WriteClassList<List<CU5816ADoor>, CU5816ADoor>(stream, DoorItems);
        }

        /// <summary>
        /// 根据剩余数据读取对象其它属性
        /// </summary>
        /// <param name="fullData">数据</param>
        /// <param name="offSet">当前位置</param>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Fields are read strictly in the order WriteRestData wrote them, each read continuing
            // from the updated offSet. A single missing or extra read shifts every later field
            // onto the wrong bytes.
            base.ReadRestData(fullData, ref offSet);

            DNS_Reserve = BaseParseUtility.ReadString(fullData, ref offSet);
            TcpMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            TargetPort = BaseParseUtility.ReadInt32(fullData, ref offSet);
            TargetIP = BaseParseUtility.ReadString(fullData, ref offSet);
            UseAutoIP = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            TargetDomainName = BaseParseUtility.ReadString(fullData, ref offSet);

            // The password comes back from the BCD form written by PasswordToBCD and is
            // upper-cased, matching the ToUpper applied before writing.
            Password = FormatConvertHelper.BCDToPassword(fullData, ref offSet, 4).ToUpper();

            SaveRecordMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            ReadCardTimeIntervalSecond = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseReadCardValidata = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseMainBoardBuzzer = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseCardBecomeDueRemind = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseMonitor = BaseParseUtility.ReadBoolean(fullData, ref offSet);

            UseBlackListAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseFireFightingAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            CurrentFireFightingAlarmType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            CurrentBanditAlarmType = BaseParseUtility.ReadInt32(fullData, ref offSet);

            // c holds the entry count for OpenDoorTimeIntervalList. When it is zero or negative,
            // no entries are read and the dictionary already on the object is left as it is; on a
            // new object, that is the empty one from the constructor.
            var c = BaseParseUtility.ReadInt32(fullData, ref offSet);
            if (c > 0)
            {
                // A positive count replaces the dictionary outright, dropping any entries the
                // object held before.
                OpenDoorTimeIntervalList = new Dictionary<int, List<BLOpenDoorTimeInterval>>();

                for (var t = 0; t < c; t++)
                {
                    var key = BaseParseUtility.ReadInt32(fullData, ref offSet);

                    var value =
                        BaseParseUtility.ReadClassList<List<BLOpenDoorTimeInterval>, BLOpenDoorTimeInterval>(fullData,
                                                                                                              ref
                                                                                                                  offSet);

                    // On a duplicate key, the first list is kept and the later one is dropped, but
                    // its bytes have already been read, so offSet stays aligned. For example, keys
                    // 1, 1, 2 give entries 1 and 2, with the first list stored for key 1.
                    if (!OpenDoorTimeIntervalList.ContainsKey(key))
                        OpenDoorTimeIntervalList.Add(key, value);
                }
            }

            // HolidayList, PasswordList, ReadCardValidataTimeList and DoorItems take whatever
            // ReadClassList returns, replacing the lists the constructor made.
            HolidayList = BaseParseUtility.ReadClassList<List<BLHoliday>, BLHoliday>(fullData, ref offSet);

            KeyboardHead = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseSoundMsg = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            SoundMsgType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            SoundMsgBeginTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            SoundMsgEndTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            // SoundSwitch is read with the value-list ReadObject overload, pairing with the
            // WriteObject call used for it when writing.
            SoundSwitch = BaseParseUtility.ReadObject<List<bool>, bool>(fullData, ref offSet);
            PasswordList = BaseParseUtility.ReadClassList<List<PasswordInfo>, PasswordInfo>(fullData, ref offSet);

            // c is reused for the TimeIntervalNameDic count, with the same rules as above. A count
            // that is not positive keeps the current dictionary, a positive one replaces it, and
            // duplicate ids keep the first name.
            c = BaseParseUtility.ReadInt32(fullData, ref offSet);
            if (c > 0)
            {
                TimeIntervalNameDic = new Dictionary<int, string>();

                for (var t = 0; t < c; t++)
                {
                    var id = BaseParseUtility.ReadInt32(fullData, ref offSet);
                    var name = BaseParseUtility.ReadString(fullData, ref offSet);

                    if (!TimeIntervalNameDic.ContainsKey(id))
                        TimeIntervalNameDic.Add(id, name);
                }
            }

            ReadCardType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            RelayOutputType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            // OpenDoorSecond, DuressPasswrod, TimeoutSecond and ManagerPassword are uint
            // properties, so they use ReadUInt32 rather than ReadInt32.
            OpenDoorSecond = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            UseIllegalCardReadAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseKeyboardManager = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            ReadCardValidataTimeList =
                BaseParseUtility.ReadClassList<List<ReadCardValidataTimeIntervalInfo>, ReadCardValidataTimeIntervalInfo>
                    (fullData, ref offSet);

            NormallyOpenMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseNormallyOpen = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseDoorSensorAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            UseRepeatCardInterval = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            CheckMode = BaseParseUtility.ReadInt32(fullData, ref offSet);

            UseDuressAlarmPassword = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            DuressPasswrod = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            DuressAlarmMode = BaseParseUtility.ReadInt32(fullData, ref offSet);

            UseOpenDoorTimeout = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            TimeoutSecond = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            RelayOutputTypeV2 = BaseParseUtility.ReadInt32(fullData, ref offSet);

            ManagerPassword = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            FirstCardMode1 = BaseParseUtility.ReadInt32(fullData, ref offSet);
            FirstCardMode2 = BaseParseUtility.ReadInt32(fullData, ref offSet);
            BrushCardMode = BaseParseUtility.ReadInt32(fullData, ref offSet);

            UseKeyboardPwd = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            KeyboardPwd = BaseParseUtility.ReadString(fullData, ref offSet);

            UseIllegalCardAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);

            // BoardMode is read as an Int32 and cast to the enum, so a number with no defined
            // member is kept as that number.
            BoardMode = (BoardMode)BaseParseUtility.ReadInt32(fullData, ref offSet);
            UseExpandBoard = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            // DoorItems is the last field of this class's section. Its count comes from the bytes,
            // so a board read back can hold a different number of doors than the 32 the
            // constructor made.
            DoorItems = BaseParseUtility.ReadClassList<List<CU5816ADoor>, CU5816ADoor>(fullData, ref offSet);

        }

        /// <summary>
        /// 创建空白的时间段列表
        /// </summary>
        /// <returns></returns>
        public List<BLOpenDoorTimeInterval> CreateEmptyList()
        {
            // This returns a fresh list of 56 empty time slots: weeks 1 to 7, each with orders 1
            // to 8, grouped by week. For example, index 9 is Week 2, Order 2, since 9 = (2-1)*8 +
            // (2-1).
            var outList = new List<BLOpenDoorTimeInterval>();
            for (var w = 1; w <= 7; w++)
            {
                for (var i = 1; i <= 8; i++)
                {
                    var info = new BLOpenDoorTimeInterval();
                    info.Week = w;
                    info.Order = i;
                    outList.Add(info);
                }
            }
            return outList;
        }
    }
}
