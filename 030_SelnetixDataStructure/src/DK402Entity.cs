/*
 * Holds the data records for a DK402 device: system settings, card entries, and group and
 * time-interval entries. DK402SysInfo and DK402CommInfo extend DevBaseInfo and write their own
 * fields after the base fields through BaseParseUtility. DK402GroupInterval and DK402TimeInterval
 * implement IStructSerializable and produce a separate byte array for each record. In every type
 * the read order must mirror the write order field for field, because each read advances a shared
 * offset and takes the next value in sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;
using Selnetix.DataBase;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// Device-wide DK402 settings: two byte values, nine on/off switches and five numeric values,
    /// stored after the DevBaseInfo fields.
    /// </summary>
    public class DK402SysInfo : DevBaseInfo
    {
        /// <summary>
        /// Held as a byte, so the value stays within 0 to 255; it is written as a byte and read
        /// back with ReadByte.
        /// </summary>
        public byte OpenDoorSecond
        {
            get;
            set;
        }

        public byte AlarmSecond
        {
            get;
            set;
        }

        public bool DoorStateMonitor
        {
            get;
            set;
        }

        public bool KeyBoard
        {
            get;
            set;
        }

        public bool PreventSneak
        {
            get;
            set;
        }

        public bool PreventShadow
        {
            get;
            set;
        }

        public bool InvalidCardAlarm
        {
            get;
            set;
        }

        public bool ErrorPwdAlarm
        {
            get;
            set;
        }

        public bool SaveKeyOpenDoorRecord
        {
            get;
            set;
        }

        public bool SavePwdOpenDoorRecord
        {
            get;
            set;
        }

        public bool SaveAlarmRecord
        {
            get;
            set;
        }

        public int OutputSignal
        {
            get;
            set;
        }

        public int SpeedMode
        {
            get;
            set;
        }

        public int Second
        {
            get;
            set;
        }

        /// <summary>
        /// Unsigned, unlike its int neighbours, so it is read with ReadUInt32. Changing its type
        /// means changing both ReadRestData and WriteRestData.
        /// </summary>
        public uint NewPasswod
        {
            get;
            set;
        }

        public int SignalNum
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the base fields first, then all sixteen settings in declaration order: two bytes,
        /// nine booleans, three ints, one uint and a final int. offSet ends just after SignalNum.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);

            this.OpenDoorSecond = BaseParseUtility.ReadByte(fullData, ref offSet);
            this.AlarmSecond = BaseParseUtility.ReadByte(fullData, ref offSet);
            this.DoorStateMonitor = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.KeyBoard = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.PreventSneak = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.PreventShadow = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.InvalidCardAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.ErrorPwdAlarm = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.SaveKeyOpenDoorRecord = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.SavePwdOpenDoorRecord = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.SaveAlarmRecord = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.OutputSignal = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.SpeedMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.Second = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.NewPasswod = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            this.SignalNum = BaseParseUtility.ReadInt32(fullData, ref offSet);
        }

        /// <summary>
        /// Writes in exactly the order ReadRestData reads. Reordering, adding or removing a line on
        /// only one side shifts every later field and misaligns the rest of the record.
        /// </summary>
        protected override void WriteRestData(System.IO.Stream stream)
        {
            base.WriteRestData(stream);

            BaseParseUtility.WriteObject(stream, this.OpenDoorSecond);
            BaseParseUtility.WriteObject(stream, this.AlarmSecond);
            BaseParseUtility.WriteObject(stream, this.DoorStateMonitor);
            BaseParseUtility.WriteObject(stream, this.KeyBoard);
            BaseParseUtility.WriteObject(stream, this.PreventSneak);
            BaseParseUtility.WriteObject(stream, this.PreventShadow);
            BaseParseUtility.WriteObject(stream, this.InvalidCardAlarm);
            BaseParseUtility.WriteObject(stream, this.ErrorPwdAlarm);
            BaseParseUtility.WriteObject(stream, this.SaveKeyOpenDoorRecord);
            BaseParseUtility.WriteObject(stream, this.SavePwdOpenDoorRecord);
            BaseParseUtility.WriteObject(stream, this.SaveAlarmRecord);
            BaseParseUtility.WriteObject(stream, this.OutputSignal);
            BaseParseUtility.WriteObject(stream, this.SpeedMode);
            BaseParseUtility.WriteObject(stream, this.Second);
            BaseParseUtility.WriteObject(stream, this.NewPasswod);
            BaseParseUtility.WriteObject(stream, this.SignalNum);
        }
    }

    /// <summary>
    /// One card entry for a DK402: card type, open-door mode, two card numbers, group, start and
    /// end times, password, two limits, state and WeekendList, stored after the DevBaseInfo fields.
    /// </summary>
    public class DK402CommInfo : DevBaseInfo
    {
        public int CardType { get; set; }

        public int OpenDoorMode { get; set; }

        public string CardNo1 { get; set; }

        public string CardNo2 { get; set; }

        public int Group { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public uint Password { get; set; }

        public int AuthorityLimit { get; set; }

        public int HolidayTypeLimit { get; set; }
        
        /// <summary>
        /// 存储器存储卡数量
        /// </summary>
        public int Count { get; set; }

        /// <summary>
        /// 存储器当前状态
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Keeps only the hour, minute and second of StartTime, dropping the date and any fraction
        /// of a second. For example, a StartTime of 08:30:15.750 on any day gives 08:30:15.
        /// </summary>
        public TimeSpan StartTimeSpan
        {
            get 
            {
                return new TimeSpan(this.StartTime.Hour
                    , this.StartTime.Minute
                    , this.StartTime.Second);
            }
        }

        /// <summary>
        /// Same reduction as StartTimeSpan, applied to EndTime.
        /// </summary>
        public TimeSpan EndTimeSpan
        {
            get 
            {
                return new TimeSpan(this.EndTime.Hour
                    , this.EndTime.Minute
                    , this.EndTime.Second);
            }
        }

        public bool UseWeekend
        {
            get;
            set;
        }

        /// <summary>
        /// 每周使用日期
        /// </summary>
        public List<int> WeekendList
        {
            get;
            set;
        }

        /// <summary>
        /// Starts WeekendList as an empty list rather than null, so callers can add items to a
        /// freshly built entry.
        /// </summary>
        public DK402CommInfo()
        {
            this.WeekendList = new List<int>();
        }

        /// <summary>
        /// Reads the base fields, then this entry's fields in the order WriteRestData writes them.
        /// WeekendList is replaced by the list that ReadObject returns, not filled in place.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);

            this.CardType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.OpenDoorMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.CardNo1 = BaseParseUtility.ReadString(fullData, ref offSet);
            this.CardNo2 = BaseParseUtility.ReadString(fullData, ref offSet);
            this.Group = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.StartTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            this.EndTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            this.Password = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            this.AuthorityLimit = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.HolidayTypeLimit = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.State = BaseParseUtility.ReadInt32(fullData, ref offSet);
            this.UseWeekend = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            this.WeekendList = BaseParseUtility.ReadObject<List<int>, int>(fullData, ref offSet);
        }

        /// <summary>
        /// Mirrors ReadRestData field for field. The list is written last, through the generic
        /// overload that takes both the list type and its element type.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);

            BaseParseUtility.WriteObject(stream, this.CardType);
            BaseParseUtility.WriteObject(stream, this.OpenDoorMode);
            BaseParseUtility.WriteObject(stream, this.CardNo1);
            BaseParseUtility.WriteObject(stream, this.CardNo2);
            BaseParseUtility.WriteObject(stream, this.Group);
            BaseParseUtility.WriteObject(stream, this.StartTime);
            BaseParseUtility.WriteObject(stream, this.EndTime);
            BaseParseUtility.WriteObject(stream, this.Password);
            BaseParseUtility.WriteObject(stream, this.AuthorityLimit);
            BaseParseUtility.WriteObject(stream, this.HolidayTypeLimit);
            BaseParseUtility.WriteObject(stream, this.State);
            BaseParseUtility.WriteObject(stream, this.UseWeekend);
            BaseParseUtility.WriteObject<List<int>, int>(stream, this.WeekendList);
        }
    }

    /// <summary>
    /// A group record that pairs a group ID with two card-number strings and is serialized on its
    /// own rather than as part of a DevBaseInfo.
    /// </summary>
    public class DK402GroupInterval : IStructSerializable
    {
        /// <summary>
        /// 组ID
        /// </summary>
        public int GroupID { get; set; }

        public string CardNo1 { get; set; }

        public string CardNo2 { get; set; }

        /// <summary>
        /// Serializes GroupID, CardNo1 and CardNo2 into a new MemoryStream and returns its
        /// contents. ToArray copies the written bytes, so the returned array is independent of the
        /// stream.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memStream = new MemoryStream();

            BaseParseUtility.WriteObject(memStream, this.GroupID);
            BaseParseUtility.WriteObject(memStream, this.CardNo1);
            BaseParseUtility.WriteObject(memStream, this.CardNo2);

            return memStream.ToArray();
        }

        /// <summary>
        /// Reads the three fields back in Write's order, starting at offSet. Because offSet is
        /// passed by ref into every read, the position carries from field to field, and records
        /// packed one after another can be read by calling Read repeatedly with the same variable.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.GroupID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.CardNo1 = BaseParseUtility.ReadString(buffer, ref offSet);
            this.CardNo2 = BaseParseUtility.ReadString(buffer, ref offSet);
        }

    }

    /// <summary>
    /// A time-interval record for a group: start and end TimeSpan values plus an integer mode.
    /// </summary>
    public class DK402TimeInterval : IStructSerializable
    {
        /// <summary>
        /// 组ID
        /// </summary>
        public int GroupID { get; set; }

        public TimeSpan StartTime { get; set; }

        public TimeSpan EndTime { get; set; }

        public int Mode { get; set; }

        /// <summary>
        /// Writes GroupID, StartTime, EndTime and Mode in that order into a new array. The two
        /// TimeSpan values go through the same WriteObject call as the ints.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream memStream = new MemoryStream();

            BaseParseUtility.WriteObject(memStream, this.GroupID);
            BaseParseUtility.WriteObject(memStream, this.StartTime);
            BaseParseUtility.WriteObject(memStream, this.EndTime);
            BaseParseUtility.WriteObject(memStream, this.Mode);

            return memStream.ToArray();
        }

        /// <summary>
        /// Reads the record back in Write's order. The TimeSpan fields use the generic
        /// ReadObject&lt;TimeSpan&gt; and the ints use ReadInt32, so changing a field's type means
        /// changing the matching reader here too.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.GroupID = BaseParseUtility.ReadInt32(buffer, ref offSet);
            this.StartTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            this.EndTime = BaseParseUtility.ReadObject<TimeSpan>(buffer, ref offSet);
            this.Mode = BaseParseUtility.ReadInt32(buffer, ref offSet);
        }
    }

}
