/*
 * Holds the settings of one door on a DK402 device: release and alarm seconds, a communication
 * password, alarm and record switches, three lists of time intervals, holidays and weekend
 * settings. WriteRestData and ReadRestData extend the base Door serialization. The base data goes
 * first, then these fields in one fixed sequence. Both sides must keep that sequence in step, or
 * every field after a change is read from the wrong bytes. The constructor fills in defaults,
 * including eight holiday dates in the current year.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.DataStructure
{
    public class DK402Door : Door
    {
        /// <summary>
        /// Every list is created here, so a new door never exposes a null list even if ReadRestData
        /// is never called.
        /// </summary>
        public DK402Door()
        {
            ModeInerval = new List<DK402TimeInterval>();
            PermitInterval = new List<DK402TimeInterval>();
            DK402GroupInterval = new List<DK402GroupInterval>();

            Holidays = new List<DateTime>();
            WeekHoliday = new List<int>();

            // Defaults are a 6-second release delay and a 120-second alarm time.
            OpenDoorSecond = 6;
            AlarmSecond = 120;

            // The holiday dates take their year from DateTime.Now at the moment of construction,
            // so a door built in a later year gets that year's dates.
            Holidays.Add(new DateTime(DateTime.Now.Year, 1, 1));
            Holidays.Add(new DateTime(DateTime.Now.Year, 1, 2));

            Holidays.Add(new DateTime(DateTime.Now.Year, 5, 1));
            Holidays.Add(new DateTime(DateTime.Now.Year, 5, 2));
            Holidays.Add(new DateTime(DateTime.Now.Year, 5, 3));

            Holidays.Add(new DateTime(DateTime.Now.Year, 10, 1));
            Holidays.Add(new DateTime(DateTime.Now.Year, 10, 2));
            Holidays.Add(new DateTime(DateTime.Now.Year, 10, 3));
        }

        public override ObjectType ObjectType
        {
            get
            {
                return ObjectType.DK402Door;
            }
        }

        /// <summary>
        /// ObjectType names the door itself, while DeviceType names the device model it sits on
        /// (DK402).
        /// </summary>
        public override ObjectType DeviceType
        {
            get
            {
                return ObjectType.DK402;
            }
        }

        /// <summary>
        /// 延迟释放时间
        /// </summary>
        public byte OpenDoorSecond { get; set; }

        /// <summary>
        /// 报警时间
        /// </summary>
        public byte AlarmSecond { get; set; }

        /// <summary>
        /// 通信密码
        /// </summary>
        public UInt32 CommPassword { get; set; }

        /// <summary>
        /// 门磁状态
        /// </summary>
        public bool DoorStateMonitor { get; set; }

        /// <summary>
        /// 刷卡需密码
        /// </summary>
        public bool KeyBoard { get; set; }

        /// <summary>
        /// 防潜回
        /// </summary>
        public bool PreventSneak { get; set; }

        /// <summary>
        /// 防尾随
        /// </summary>
        public bool PreventShadow { get; set; }

        /// <summary>
        /// 无效卡报警
        /// </summary>
        public bool InvalidCardAlarm { get; set; }

        /// <summary>
        /// 错误密码报警
        /// </summary>
        public bool ErrorPwdAlarm { get; set; }

        /// <summary>
        /// 刷卡开门是否保存记录
        /// </summary>
        public bool SaveKeyOpenDoorRecord { get; set; }

        /// <summary>
        /// 密码开门是否保存记录
        /// </summary>
        public bool SavePwdOpenDoorRecord { get; set; }

        /// <summary>
        /// 报警是否保存记录
        /// </summary>
        public bool SaveAlarmRecord { get; set; }

        /// <summary>
        /// 门模式时间段
        /// </summary>
        public List<DK402TimeInterval> ModeInerval { get; set; }

        /// <summary>
        /// 卡通行时间段
        /// </summary>
        public List<DK402TimeInterval> PermitInterval { get; set; }

        /// <summary>
        /// 门分组时间段
        /// </summary>
        public List<DK402GroupInterval> DK402GroupInterval { get; set; }

        /// <summary>
        /// 节假日
        /// </summary>
        public List<DateTime> Holidays { get; set; }

        /// <summary>
        /// 周末设置
        /// 0代表没启用
        /// 1代表周一,以此类推
        /// </summary>
        public List<int> WeekHoliday { get; set; }

        /// <summary>
        /// 节假日执行模式
        /// 0代表普通卡
        /// 1代表VIP
        /// 2代表禁止通行模式
        /// 3代表卡&PIN模式
        /// </summary>
        public int HolidayFuncMode { get; set; }

        /// <summary>
        /// 是否启用周末功能
        /// </summary>
        public bool UseWeekendFunc { get; set; }

        /// <summary>
        /// 写参数
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            // Base fields are written first because ReadRestData also calls the base before
            // reading anything here, so both sides see the same prefix.
            base.WriteRestData(stream);
            stream.WriteObject(OpenDoorSecond);
            stream.WriteObject(AlarmSecond);
            stream.WriteObject(CommPassword);
            stream.WriteObject(DoorStateMonitor);
            stream.WriteObject(KeyBoard);
            stream.WriteObject(PreventSneak);
            stream.WriteObject(PreventShadow);
            stream.WriteObject(InvalidCardAlarm);
            stream.WriteObject(ErrorPwdAlarm);
            stream.WriteObject(SaveKeyOpenDoorRecord);
            stream.WriteObject(SavePwdOpenDoorRecord);
            stream.WriteObject(SaveAlarmRecord);
            // The three interval lists use WriteClassList and must match the ReadClassList calls
            // in ReadRestData in type and order.
            stream.WriteClassList<List<DK402TimeInterval>, DK402TimeInterval>(this.ModeInerval);
            stream.WriteClassList<List<DK402TimeInterval>, DK402TimeInterval>(this.PermitInterval);
            stream.WriteClassList<List<DK402GroupInterval>, DK402GroupInterval>(this.DK402GroupInterval);
            // Holidays has no list helper here, so an Int32 count is written and then each date.
            // ReadRestData reads the count first and then loops that many times.
            stream.WriteObject(Holidays.Count);
            Holidays.ForEach(c => stream.WriteObject(c));
            // WeekHoliday goes through the generic list overload, and ReadRestData reads it back
            // with the matching ReadObject<List<int>, int>.
            stream.WriteObject<List<int>, int>(WeekHoliday);
            stream.WriteObject(HolidayFuncMode);
            stream.WriteObject(UseWeekendFunc);
        }

        /// <summary>
        /// 读参数
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            // Base data is consumed first, so offSet already points at OpenDoorSecond when the
            // fields below are read.
            base.ReadRestData(fullData, ref offSet);
            ModeInerval = new List<DK402TimeInterval>();
            PermitInterval = new List<DK402TimeInterval>();
            DK402GroupInterval = new List<DK402GroupInterval>();
            // Holidays is replaced before the read loop adds to it, so the eight default dates
            // from the constructor are dropped and not mixed with the stored ones.
            Holidays = new List<DateTime>();

            // OpenDoorSecond and AlarmSecond are single bytes and CommPassword is a UInt32, the
            // same widths WriteRestData uses.
            this.OpenDoorSecond = fullData.ReadByte(ref offSet);
            this.AlarmSecond = fullData.ReadByte(ref offSet);
            this.CommPassword = fullData.ReadUInt32(ref offSet);
            this.DoorStateMonitor = fullData.ReadBoolean(ref offSet);
            this.KeyBoard = fullData.ReadBoolean(ref offSet);
            this.PreventSneak = fullData.ReadBoolean(ref offSet);
            this.PreventShadow = fullData.ReadBoolean(ref offSet);
            this.InvalidCardAlarm = fullData.ReadBoolean(ref offSet);
            this.ErrorPwdAlarm = fullData.ReadBoolean(ref offSet);
            this.SaveKeyOpenDoorRecord = fullData.ReadBoolean(ref offSet);
            this.SavePwdOpenDoorRecord = fullData.ReadBoolean(ref offSet);
            this.SaveAlarmRecord = fullData.ReadBoolean(ref offSet);
            this.ModeInerval = fullData.ReadClassList<List<DK402TimeInterval>, DK402TimeInterval>(ref offSet);
            this.PermitInterval = fullData.ReadClassList<List<DK402TimeInterval>, DK402TimeInterval>(ref offSet);	
			this.DK402GroupInterval = fullData.ReadClassList<List<DK402GroupInterval>, DK402GroupInterval>(ref offSet);

            // Here holidayCount is the Int32 that WriteRestData put just before the dates. A count
            // of 0 leaves Holidays empty.
            int holidayCount = fullData.ReadInt32(ref offSet);
            for (int i = 0; i < holidayCount; i++)
            {
                Holidays.Add(fullData.ReadDateTime(ref offSet));
            }

            // WeekHoliday is assigned a new list from the buffer, so any earlier content is
            // discarded.
            WeekHoliday = fullData.ReadObject<List<int>,int>(ref offSet);

            this.HolidayFuncMode = fullData.ReadInt32(ref offSet);

            this.UseWeekendFunc = fullData.ReadBoolean(ref offSet);
        }
    }
}
