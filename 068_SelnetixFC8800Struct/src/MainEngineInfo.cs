/*
 * Classes that turn device settings and status records into byte layouts and read them back. Each
 * Write builds a MemoryStream field by field, and the matching Read takes the same fields in the
 * same order from a shared buffer, moving the ref offset past each one so several records can be
 * read one after another. Nested records go through BaseParseUtility.WriteClass and ReadClass, and
 * times and passwords go through FormatConvertHelper. Several Write methods leave out a list
 * section entirely unless the list has exactly the fixed number of entries that Read always
 * expects.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// Alarm settings record: one status byte, two delay bytes, two 4-byte BCD passwords and a
    /// 2-byte alarm duration, in that order.
    /// </summary>
    public class MainEngineInfo : IStructSerializable
    {
        /// <summary>
        /// 报警状态：false关闭 true启用
        /// </summary>
        public bool AlarmStatus { get; set; }

        /// <summary>
        /// 进入后门剩时复位秒数
        /// </summary>
        public byte EnterDelaySecond { get; set; }

        /// <summary>
        /// 离开后门剩时复位秒数
        /// </summary>
        public byte LeaveDelaySecond { get; set; }

        /// <summary>
        /// 布防密码
        /// </summary>
        public uint BFPwd { get; set; }

        /// <summary>
        /// 撤防密码
        /// </summary>
        public uint CFPwd { get; set; }

        /// <summary>
        /// 设备报警持续秒数，用于多个报警发生时，最先的持续时间
        /// </summary>
        public ushort AlarmSecond { get; set; }

        /// <summary>
        /// Builds the record in the same order Read takes it, so any field added here must be added
        /// to Read at the same position.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteByte(AlarmStatus ? (byte)1 : (byte)0);
            ms.WriteByte(EnterDelaySecond);
            ms.WriteByte(LeaveDelaySecond);
            // Each password is written as its decimal digits packed two per byte by ConvertToPwd,
            // giving the 4 bytes that Read expects through sizeof(UInt32).
            BaseParseUtility.WriteByteArrayV2(ms, ConvertToPwd(BFPwd.ToString()));
            BaseParseUtility.WriteByteArrayV2(ms, ConvertToPwd(CFPwd.ToString()));
            // AlarmSecond goes through the Rev write helper, and Read mirrors it with
            // ReadUInt16Rev, so both sides must keep using the same pair.
            BaseParseUtility.WriteObjectRev(ms, AlarmSecond);

            return ms.ToArray();
        }

        /// <summary>
        /// Each read advances offSet, so after this call offSet points just past AlarmSecond, ready
        /// for the next record in the buffer.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            AlarmStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            EnterDelaySecond = BaseParseUtility.ReadByte(buffer, ref offSet);
            LeaveDelaySecond = BaseParseUtility.ReadByte(buffer, ref offSet);
            
            // Takes 4 bytes per password, matching the eight hex digits ConvertToPwd produces for
            // values of up to eight decimal digits.
            BFPwd = FormatConvertHelper.BCDToPassword(buffer, ref offSet, sizeof(UInt32), "F");
            CFPwd = FormatConvertHelper.BCDToPassword(buffer, ref offSet, sizeof(UInt32), "F");
            AlarmSecond = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
        }

        /// <summary>
        /// 密码转换成bcd(密码只能是4的整数倍)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        private byte[] ConvertToPwd(string str)
        {
            // Returns an empty array for blank input, so no password bytes are written in that
            // case.
            List<Byte> bytes = new List<byte>();
            if (!string.IsNullOrWhiteSpace(str))
            {
                // Pads on the right with 'F' to eight characters, so 1234 becomes "1234FFFF".
                str = str.PadRight(8, 'F');
            
                // Parses each pair of characters as a hex byte, so "1234FFFF" gives 0x12, 0x34,
                // 0xFF, 0xFF.
                for (int i = 0; i < str.Length; i += 2)
                {
                    string m = str.Substring(i, 2);
                    bytes.Add(Convert.ToByte(m, 16));
                }
            }
            return bytes.ToArray();
        }
    }

    /// <summary>
    /// Card-read sound rule: a status byte, a message type byte, and a start and end time in the
    /// YMDHM form of FormatConvertHelper.
    /// </summary>
    public class ReadCardSoundInfo : IStructSerializable
    {
        /// <summary>
        /// 读卡蜂鸣规则开关：true 启用 false 关闭
        /// </summary>
        public bool SoundStatus { get; set; }

        /// <summary>
        /// 声音提示信息 0：卡号 1：姓名 2：提示信息
        /// </summary>
        public SoundMsgType MsgOrder { get; set; }

        /// <summary>
        /// 有效时间起
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 有效时间止
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// Two single bytes come first, followed by the two encoded times, in the same order Read
        /// uses.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(SoundStatus ? (byte)1 : (byte)0);
            ms.WriteByte((byte)MsgOrder);

            // The same DateTimeType.YMDHM must be used here and in Read, or the times would be
            // decoded with a different length or layout.
            BaseParseUtility.WriteByteArrayV2(ms, FormatConvertHelper.ConvertToByteArrayV2(StartTime, DateTimeType.YMDHM));
            BaseParseUtility.WriteByteArrayV2(ms, FormatConvertHelper.ConvertToByteArrayV2(EndTime, DateTimeType.YMDHM));

            return ms.ToArray();
        }

        /// <summary>
        /// Reads the fields in write order, and the date helper moves offSet past each encoded
        /// time.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            SoundStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            MsgOrder = (SoundMsgType)BaseParseUtility.ReadByte(buffer, ref offSet);
            // The start time must be read before the end time, because both come from the same
            // moving offset.
            StartTime = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHM, ref offSet);
            EndTime = FormatConvertHelper.ConvertToDate(buffer, DateTimeType.YMDHM, ref offSet);
        }
    }

    /// <summary>
    /// 端口状态信息
    /// </summary>
    public class PortStatusInfo : IStructSerializable
    {
        /// <summary>
        /// 门状态信息列表
        /// </summary>
        public List<DoorStatusInfo> DoorStatusList { get; set; }

        /// <summary>
        /// 主机设备报警状态（在核心板）
        /// </summary>
        public DeviceAlarmType DeviceAlarmStatus { get; set; }

        /// <summary>
        /// 电锁控制器输出继电器状态
        /// </summary>
        public ElectricRelayStatus RelayStatus { get; set; }

        /// <summary>
        /// 监视状态：true 启用 false 关闭（默认）
        /// </summary>
        public bool MonitorStatus { get; set; }

        /// <summary>
        /// 留守人员数量
        /// </summary>
        public uint PersonnelCount { get; set; }

        /// <summary>
        /// 设备布撤防状态
        /// </summary>
        public BFType BFStatus { get; set; }

        /// <summary>
        /// Writes a fixed layout for exactly four doors, with each per-door flag written as a group
        /// of four bytes in door order.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            // If the list is null or does not hold exactly four doors, nothing is written and an
            // empty array is returned.
            if (DoorStatusList != null && DoorStatusList.Count == 4)
            {
                // Four zero bytes fill the leading slot that Read loads into tmp, whose length
                // then sets how many doors are built.
                BaseParseUtility.WriteByteArrayV2(ms, new byte[4]);
                //门状态
                byte[] arrRunStatus = DoorStatusList.Select(p => p.RunStatus ? (byte)1 : (byte)0).ToArray();
                byte[] arrDoorSensorStatus = DoorStatusList.Select(p => p.DoorSensorStatus ? (byte)1 : (byte)0).ToArray();
                byte[] arrDoorAlarm = DoorStatusList.Select(p => (byte)p.DoorAlarm).ToArray();
                byte[] arrIsLockedStatus = DoorStatusList.Select(p => p.IsLocked ? (byte)1 : (byte)0).ToArray();
                byte[] arrDoorRelayStatus = DoorStatusList.Select(p => p.DoorRelayStatus ? (byte)1 : (byte)0).ToArray();

                BaseParseUtility.WriteByteArrayV2(ms, arrRunStatus);
                BaseParseUtility.WriteByteArrayV2(ms, arrDoorSensorStatus);
                BaseParseUtility.WriteByteArrayV2(ms, arrDoorAlarm);
                ms.WriteByte((byte)DeviceAlarmStatus);
                BaseParseUtility.WriteByteArrayV2(ms, arrDoorRelayStatus);
                // The device alarm byte sits between the door alarm group and the relay group, and
                // the nested relay record follows the relay group, in the same order Read expects.
                BaseParseUtility.WriteClass(ms, RelayStatus);
                BaseParseUtility.WriteByteArrayV2(ms, arrIsLockedStatus);

                ms.WriteByte(MonitorStatus ? (byte)1 : (byte)0);
                // The count is written as 20 ASCII digits with leading zeros, so 35 becomes
                // "00000000000000000035".
                BaseParseUtility.WriteObjectASCII(ms, PersonnelCount.ToString().PadLeft(20, '0'));
                ms.WriteByte((byte)BFStatus);
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Every group is read before any door is built, because the groups are laid out one after
        /// another rather than one door at a time.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            DoorStatusList = new List<DoorStatusInfo>();

            uint tmpCount;

            // Only the length of this four-byte group is used, as the loop count; its byte values
            // are not stored.
            byte[] tmp = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            byte[] isWork = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            byte[] isAlarm = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            byte[] isAlarm2 = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            DeviceAlarmStatus = (DeviceAlarmType)BaseParseUtility.ReadByte(buffer, ref offSet);
            byte[] isRelayOpen = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            RelayStatus = BaseParseUtility.ReadClass<ElectricRelayStatus>(buffer, ref offSet);
            // The four lock bytes give each door's lock state.
            byte[] isLocked = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            MonitorStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            // Takes exactly 20 ASCII characters, matching the zero-padded width that Write uses.
            string personnelCount = BaseParseUtility.ReadASCII(buffer, ref offSet, 20);
            // If the text does not parse, PersonnelCount keeps the value it had before this call.
            if (uint.TryParse(personnelCount, out tmpCount))
            {
                PersonnelCount = tmpCount;
            }
            BFStatus = (BFType)BaseParseUtility.ReadByte(buffer, ref offSet);

            //0表示无门 1表示门号正常 2表示门功能关闭
            for (int i = 0; i < tmp.Length; i++)
            {
                // Door i takes byte i from each group, so the groups must all hold four bytes and
                // stay in the same door order.
                DoorStatusInfo doorInfo = new DoorStatusInfo();
                doorInfo.RunStatus = isWork[i] == 1;
                doorInfo.DoorSensorStatus = isAlarm[i] == 1;
                // The alarm byte is cast straight to AlarmType with no range check.
                doorInfo.DoorAlarm = (AlarmType)isAlarm2[i];
                doorInfo.IsLocked = isLocked[i] == 1;
                doorInfo.DoorRelayStatus = isRelayOpen[i] == 1;

                DoorStatusList.Add(doorInfo);
            }
        }
    }

    /// <summary>
    /// 门状态信息
    /// </summary>
    public class DoorStatusInfo
    {
        /// <summary>
        /// 进入后门剩时复位运行状态：false 停止 true 运行
        /// </summary>
        public bool RunStatus { get; set; }

        /// <summary>
        /// 门磁状态：false 关 true 开
        /// </summary>
        public bool DoorSensorStatus { get; set; }

        /// <summary>
        /// 门磁报警类型
        /// </summary>
        public AlarmType DoorAlarm { get; set; }

        /// <summary>
        /// 门禁继电器状态：false 关 true 开
        /// 此处功能修改成 为true时 不刷卡也控制门输出
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// 闭锁继电器：false 关 true 开
        /// </summary>
        public bool DoorRelayStatus { get; set; }
    }

    /// <summary>
    /// Four relay flags, each stored as one byte where 1 means true.
    /// </summary>
    public class ElectricRelayStatus : IStructSerializable
    {
        /// <summary>
        /// 消防继电器状态
        /// </summary>
        public bool FireFightingRelayStatus { get; set; }

        /// <summary>
        /// 劫持报警继电器状态
        /// </summary>
        public bool BanditAlarmRelayStatus { get; set; }

        /// <summary>
        /// 烟雾传感器继电器状态
        /// </summary>
        public bool SmogAlarmRelayStatus { get; set; }

        /// <summary>
        /// 主机报警继电器状态
        /// </summary>
        public bool MainEngineAlarmRelayStatus { get; set; }

        /// <summary>
        /// The order here, fire, hijack, smoke and then main unit, must match Read's order.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            BaseParseUtility.WriteObject(ms, FireFightingRelayStatus ? (byte)1 : (byte)0);
            BaseParseUtility.WriteObject(ms, BanditAlarmRelayStatus ? (byte)1 : (byte)0);
            BaseParseUtility.WriteObject(ms, SmogAlarmRelayStatus ? (byte)1 : (byte)0);
            BaseParseUtility.WriteObject(ms, MainEngineAlarmRelayStatus ? (byte)1 : (byte)0);

            return ms.ToArray();
        }

        /// <summary>
        /// Any byte other than 1 is read as false.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            FireFightingRelayStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            BanditAlarmRelayStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            SmogAlarmRelayStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
            MainEngineAlarmRelayStatus = BaseParseUtility.ReadByte(buffer, ref offSet) == 1;
        }
    }

    /// <summary>
    /// 读卡验证规则
    /// </summary>
    public class ReadCardValidataInfo : IStructSerializable
    {
        /// <summary>
        /// 给星期几设置开门时间段 星期一～星期六从0开始 星期天为7
        /// </summary>
        public const int Days = 7;

        /// <summary>
        /// 刷卡时间分割段数
        /// </summary>
        public const int Paragraphs = 8;

        /// <summary>
        /// The list is created here so Write can be called on a new instance without a null list.
        /// </summary>
        public ReadCardValidataInfo()
        {
            TimeIntervalList = new List<TimeIntervalInfo>();
        }

        /// <summary>
        /// 时间段分割列表
        /// </summary>
        public List<TimeIntervalInfo> TimeIntervalList { get; set; }

        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
           
            // Writes the entries only when there are exactly Days * Paragraphs of them, 7 * 8 =
            // 56; otherwise the result is empty.
            if (TimeIntervalList!=null && TimeIntervalList.Count==Days*Paragraphs)
            {
                TimeIntervalList.ForEach(
                    c =>
                        {
                            BaseParseUtility.WriteClass(ms, c);
                        });
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Always tries to read 56 entries, whatever was written, and replaces the current list.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            TimeIntervalList = new List<TimeIntervalInfo>();
            // Entries are read in order, so the layout is 7 days times 8 periods, read one after
            // another.
            for(int i=0;i<Days*Paragraphs;i++)
            {
                TimeIntervalInfo info = BaseParseUtility.ReadClass<TimeIntervalInfo>(buffer, ref offSet);
                // A null result is skipped, so the list can end up with fewer than 56 entries.
                if (info != null)
                {
                    TimeIntervalList.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// 门端口工作模式信息
    /// </summary>
    public class DoorWorkModeInfo : IStructSerializable
    {
        /// <summary>
        /// Read adds to this list rather than replacing it, so it starts empty here.
        /// </summary>
        public DoorWorkModeInfo()
        {
            TimeIntervalList = new List<TimeIntervalInfoV2>();
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public byte Port { get; set; }

        /// <summary>
        /// 是否启用：false true
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 工作模式
        /// </summary>
        public OpenDoorMode DoorMode { get; set; }

        /// <summary>
        /// 常开模式时间段
        /// </summary>
        public NormallyOpenMode TriggerMode { get; set; }

        /// <summary>
        /// 星期时间段分割列表
        /// </summary>
        public List<TimeIntervalInfoV2> TimeIntervalList { get; set; }

        /// <summary>
        /// Five header bytes (port, use flag, mode, trigger mode and a zero byte) are followed by
        /// 56 time intervals.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(Port);
            ms.WriteByte(IsUse?(byte)1:(byte)0);
            ms.WriteByte((byte)DoorMode);
            ms.WriteByte((byte)TriggerMode);
            // A zero byte that Read reads and throws away; it keeps the intervals at their
            // expected offset.
            ms.WriteByte((byte)0);
            // The intervals are written only when there are exactly 56 of them, so a shorter list
            // gives just the five header bytes.
            if (TimeIntervalList != null && TimeIntervalList.Count == 56)
            {
                TimeIntervalList.ForEach(
                    c =>
                    {
                        BaseParseUtility.WriteClass(ms, c);
                    });
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Reads into the existing TimeIntervalList without clearing it, so calling Read twice on
        /// one instance keeps the earlier entries.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Port = BaseParseUtility.ReadByte(buffer,ref offSet);
            IsUse = BaseParseUtility.ReadByte(buffer, ref offSet)==1;
            DoorMode =(OpenDoorMode) BaseParseUtility.ReadByte(buffer, ref offSet);
            TriggerMode = (NormallyOpenMode)BaseParseUtility.ReadByte(buffer, ref offSet);
            // Skips the zero byte that Write puts after the trigger mode.
            BaseParseUtility.ReadByte(buffer, ref offSet);
            // Always reads 56 entries, and skips any that come back as null.
            for (int i = 0; i < 56;i++ )
            {
                TimeIntervalInfoV2 info = BaseParseUtility.ReadClass<TimeIntervalInfoV2>(buffer, ref offSet);
                if (info != null)
                {
                    TimeIntervalList.Add(info);
                }
            }
        }
    }

    /// <summary>
    ///  门端口禁用运行模式信息
    /// </summary>
    public class LockedInfo : IStructSerializable
    {
        public LockedInfo()
        {
            TimeIntervalList = new List<TimeIntervalInfoV2>();
        }

        /// <summary>
        /// 端口号
        /// </summary>
        public byte Port { get; set; }

        /// <summary>
        /// 启用时间段：false true
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 星期时间段分割列表
        /// </summary>
        public List<TimeIntervalInfoV2> TimeIntervalList { get; set; }

        /// <summary>
        /// The same layout as the door work mode record, but without the mode bytes or the zero
        /// byte: port, use flag, then 56 intervals.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(Port);
            ms.WriteByte(IsUse?(byte)1:(byte)0);

            // As in the other period records, the intervals are written only when there are
            // exactly 56 of them.
            if (TimeIntervalList != null && TimeIntervalList.Count == 56)
            {
                TimeIntervalList.ForEach(
                    c =>
                    {
                        BaseParseUtility.WriteClass(ms, c);
                    });
            }
            return ms.ToArray();
        }

        /// <summary>
        /// Unlike DoorWorkModeInfo, this Read replaces the list, so repeated reads do not add up.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Port = BaseParseUtility.ReadByte(buffer, ref offSet);
            IsUse = BaseParseUtility.ReadByte(buffer, ref offSet)==1;

            TimeIntervalList = new List<TimeIntervalInfoV2>();
            for (int i = 0; i < 56; i++)
            {
                TimeIntervalInfoV2 info = BaseParseUtility.ReadClass<TimeIntervalInfoV2>(buffer, ref offSet);
                if (info != null)
                {
                    TimeIntervalList.Add(info);
                }
            }
        }
    }

    /// <summary>
    /// Open-door timeout record of 5 bytes: port, status, a 2-byte timeout and a relay output byte.
    /// </summary>
    public class OpenDoorTimeoutInfo : IStructSerializable
    {
        /// <summary>
        /// 门端口号
        /// </summary>
        public byte Port { get; set; }

        /// <summary>
        /// 状态：false 关 true 开
        /// </summary>
        public bool Status { get; set; }

        /// <summary>
        /// 开门超时秒数
        /// </summary>
        public ushort TimeoutSecond { get; set; }
        
        /// <summary>
        ///  继电器输出方式
        /// </summary>
        public RelayOutputTypeV2 RelayOutput { get; set; }

        /// <summary>
        /// The field order here is the order Read takes them in.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            ms.WriteByte(Port);
            ms.WriteByte(Status?(byte)1:(byte)0);
            // Written with the Rev helper so that ReadUInt16Rev in Read decodes the same value.
            BaseParseUtility.WriteObjectRev(ms, TimeoutSecond);
            ms.WriteByte((byte)RelayOutput);

            return ms.ToArray();
        }

        /// <summary>
        /// Reads the same four fields and advances offSet past all of them.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Port = BaseParseUtility.ReadByte(buffer,ref offSet);
            Status = BaseParseUtility.ReadByte(buffer,ref offSet)==1;
            TimeoutSecond = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            RelayOutput = (RelayOutputTypeV2)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }

    /// <summary>
    /// 多卡读卡信息
    /// </summary>
    public class MutilCardOpenDoorInfo : IStructSerializable
    {
        /// <summary>
        /// Fills the list with eight zero card numbers, so Write always emits eight card slots for
        /// a new instance.
        /// </summary>
        public MutilCardOpenDoorInfo()
        {
            CardNoList=new List<uint>();
            for (int i = 0; i < 8; i++)
            {
                CardNoList.Add(0);
            }
        }

        /// <summary>
        /// 多卡开门组号
        /// </summary>
        public byte GroupNum { get; set; }

        /// <summary>
        /// 卡号数量
        /// </summary>
        public byte CardCount { get; set; }

        /// <summary>
        /// 多卡模式
        /// </summary>
        public MutilCardMode Mode { get; set; }

        /// <summary>
        /// 卡号列表
        /// </summary>
        public List<uint> CardNoList { get; set; }

        /// <summary>
        /// Writes the group number, then a count, then the mode, then one value for each entry in
        /// CardNoList.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(GroupNum);
            // The count byte is the number of nonzero card numbers in the list, not the CardCount
            // property.
            ms.WriteByte((byte)CardNoList.Count(c=>c!=0));
            ms.WriteByte((byte)Mode);

            // Every entry is written, zeros included, so each card keeps its position in the list.
            CardNoList.ForEach(c =>
                                   {
                                       BaseParseUtility.WriteObjectRev(ms, c);
                                   });

            return ms.ToArray();
        }

        /// <summary>
        /// Starts at the count byte, so the caller must already have moved offSet past the group
        /// number; GroupNum is not set here.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            CardNoList=new List<uint>();

            // Sets CardCount, which later decides how many of the eight slots are kept.
            CardCount = BaseParseUtility.ReadByte(buffer, ref offSet);
            Mode = (MutilCardMode) BaseParseUtility.ReadByte(buffer, ref offSet);

            for (int i = 0; i < 8; i++)
            {
                uint tmp = BaseParseUtility.ReadUInt32Rev(buffer, ref offSet);
                CardNoList.Add(tmp);
            }

            // Slots from CardCount through 7 are set to zero; with a count of 3, slots 3 to 7
            // become 0, and a count of 8 or more changes nothing.
            for (int i = CardCount; i < 8; i++)
            {
                 CardNoList[i] = 0;
            }
        }
    }

    /// <summary>
    /// 节假日信息
    /// </summary>
    public class HolidayInfo : IStructSerializable
    {
        /// <summary>
        /// 索引（16条节假日数据，此处设置为：1～16）
        /// </summary>
        public byte Order { get; set; }

        /// <summary>
        /// 节假日时间
        /// </summary>
        public DateTime HolidayTime { get; set; }

        /// <summary>
        /// 是否循环：true 是 false 否
        /// </summary>
        public bool IsLoop { get; set; }

        /// <summary>
        /// 模式 0 节假日使用 1 休息日使用
        /// </summary>
        public byte Mode { get; set; }

        /// <summary>
        /// Writes the index, three BCD date bytes (year, month, day) and the mode byte, for 5 bytes
        /// in all.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(Order);

            // A repeating holiday is written with year 0; otherwise the year minus 2000 is used.
            int year = IsLoop ? 0 : HolidayTime.Year - 2000;
            // The decimal digits are parsed as hex to give BCD, so day 25 becomes "25" and then
            // 0x25; month and year are packed the same way.
            byte yearBcd = Convert.ToByte(year.ToString(), 16);
            byte monthBcd = Convert.ToByte(HolidayTime.Month.ToString(), 16);
            byte dayBcd = Convert.ToByte(HolidayTime.Day.ToString(), 16);

            ms.WriteByte(yearBcd);
            ms.WriteByte(monthBcd);
            ms.WriteByte(dayBcd);
            ms.WriteByte(Mode);

            return ms.ToArray();
        }

        /// <summary>
        /// Reads the same five bytes and turns the BCD date back into a DateTime.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            Order = BaseParseUtility.ReadByte(buffer, ref offSet);
            
            int year = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Turns BCD back into decimal through a hex string: 0x25 gives "25", which gives 25.
            year = int.Parse(year.ToString("X"));
            int month = BaseParseUtility.ReadByte(buffer, ref offSet);
            month = int.Parse(month.ToString("X"));
            int day = BaseParseUtility.ReadByte(buffer, ref offSet);
            day = int.Parse(day.ToString("X"));
            Mode = BaseParseUtility.ReadByte(buffer, ref offSet);

            // Year 0 marks a repeating holiday, the same marker Write uses when IsLoop is set.
            IsLoop = year == 0;
            // A repeating holiday is given the current year, because year 0 cannot be stored in a
            // DateTime.
            HolidayTime = new DateTime(year != 0 ? 2000 + year : DateTime.Now.Year, month, day);
        }
    }

}
