/*
 * Carries one card or user entry for a device, layered on DevBaseInfo, and moves it between a byte
 * buffer and a stream. ReadRestData and WriteRestData first let the base class handle its own
 * fields, then read or write this class's fields in one fixed sequence, so together they define
 * the layout and must change in step. StartTimeSpan and EndTimeSpan expose only the time of day of
 * the start and end times, and Clone builds a new instance from the current values.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.DataStructure
{
    public class S7CommInfo : DevBaseInfo
    {
        /// <summary>
        /// WeekendList starts as an empty list rather than null, so an instance never filled from
        /// data can be enumerated at once; ReadRestData later replaces it with the list it decodes.
        /// </summary>
        public S7CommInfo()
        {
            WeekendList = new List<int>();
        }
        
        /// <summary>
        /// 卡片类型
        /// </summary>
        public int CardType { get; set; }
        /// <summary>
        /// 开门方式
        /// </summary>
        public int OpenDoorMode { get; set; }
        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo1 { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 用户分组号
        /// </summary>
        public int Group { get; set; }
        /// <summary>
        /// 启用时间
        /// </summary>
        public DateTime StartTime { get; set; }
        /// <summary>
        /// 截止时间
        /// </summary>
        public DateTime EndTime { get; set; }
        /// <summary>
        /// 密码
        /// </summary>
        public uint Password { get; set; }
        /// <summary>
        /// 权限限定
        /// </summary>
        public int AuthorityLimit { get; set; }
        /// <summary>
        /// 节假日类型限制
        /// </summary>
        public int HolidayTypeLimit { get; set; }
        /// <summary>
        /// 通行次数
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// 卡片状态
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Rebuilds a TimeSpan from the hour, minute and second of StartTime, dropping the date and
        /// any fraction of a second; a StartTime at 08:30:15.750 gives 08:30:15.
        /// </summary>
        public TimeSpan StartTimeSpan
        {
            get
            {
                return new TimeSpan(StartTime.Hour, StartTime.Minute, StartTime.Second);
            }
        }
        /// <summary>
        /// Same reduction for EndTime, so a window such as 08:30:00 to 17:45:00 can be compared as
        /// times of day whatever dates the two values carry.
        /// </summary>
        public TimeSpan EndTimeSpan
        {
            get
            {
                return new TimeSpan(EndTime.Hour, EndTime.Minute, EndTime.Second);
            }
        }

        /// <summary>
        /// 使用周末规则
        /// </summary>
        public bool UseWeekend { get; set; }
        /// <summary>
        /// 周末规则列表
        /// </summary>
        public List<int> WeekendList { get; set; }


        /// <summary>
        /// 有效时间
        /// </summary>
        public DateTime ValidityTime { get; set; }
        /// <summary>
        /// 使用频次
        /// </summary>
        public int UseFrequency { get; set; }
        /// <summary>
        /// 序列号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Each read gets the shared offSet by reference and moves it past what it consumed, so the
        /// next field starts where the last ended and the caller is left just after this entry.
        /// Base fields come first; reordering, adding or removing a read here without the same
        /// change in WriteRestData shifts every later field.
        /// </summary>
        protected override void ReadRestData(byte[] fullData, ref int offSet)
        {
            base.ReadRestData(fullData, ref offSet);
            CardType = BaseParseUtility.ReadInt32(fullData, ref offSet);
            OpenDoorMode = BaseParseUtility.ReadInt32(fullData, ref offSet);
            CardNo1 =BaseParseUtility. ReadString(fullData, ref offSet);
            Name = BaseParseUtility.ReadString(fullData, ref offSet);
            Group = BaseParseUtility.ReadInt32(fullData, ref offSet);
            StartTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);
            EndTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);

            // Read as unsigned to match the uint Password property that WriteRestData passes out.
            Password = BaseParseUtility.ReadUInt32(fullData, ref offSet);
            AuthorityLimit = BaseParseUtility.ReadInt32(fullData, ref offSet);
            HolidayTypeLimit = BaseParseUtility.ReadInt32(fullData, ref offSet);
            State = BaseParseUtility.ReadInt32(fullData, ref offSet);


            UseWeekend = BaseParseUtility.ReadBoolean(fullData, ref offSet);
            // The list goes through the generic collection reader with int elements, mirroring the
            // WriteObject<List<int>, int> call in WriteRestData.
            WeekendList = BaseParseUtility.ReadObject<List<int>, int>(fullData, ref offSet);


            ValidityTime = BaseParseUtility.ReadDateTime(fullData, ref offSet);

            UseFrequency = BaseParseUtility.ReadInt32(fullData, ref offSet);

            SerialNumber = BaseParseUtility.ReadString(fullData, ref offSet);
            Content = BaseParseUtility.ReadString(fullData, ref offSet);
        }

        /// <summary>
        /// Writes in exactly the order ReadRestData reads, with the base fields first, starting at
        /// whatever position the caller left the stream.
        /// </summary>
        protected override void WriteRestData(Stream stream)
        {
            base.WriteRestData(stream);
            BaseParseUtility.WriteObject(stream, CardType);
            BaseParseUtility.WriteObject(stream, OpenDoorMode);
            BaseParseUtility.WriteObject(stream, CardNo1);
            BaseParseUtility.WriteObject(stream, Name);
            BaseParseUtility.WriteObject(stream, Group);
            BaseParseUtility.WriteObject(stream, StartTime);
            BaseParseUtility.WriteObject(stream, EndTime);

            BaseParseUtility.WriteObject(stream, Password);
            BaseParseUtility.WriteObject(stream, AuthorityLimit);
            BaseParseUtility.WriteObject(stream, HolidayTypeLimit);
            BaseParseUtility.WriteObject(stream, State);

            BaseParseUtility.WriteObject(stream, UseWeekend);
            BaseParseUtility.WriteObject<List<int>, int>(stream, WeekendList);

            BaseParseUtility.WriteObject(stream, ValidityTime);
            BaseParseUtility.WriteObject(stream, UseFrequency);
            BaseParseUtility.WriteObject(stream, SerialNumber);
            BaseParseUtility.WriteObject(stream, Content);
        }

        /// <summary>
        /// Of the base members, Device and SDID are copied; value fields are copied directly.
        /// WeekendList is assigned by reference, so the clone and the source share one list and an
        /// Add on either shows in both. Strings are immutable, so sharing them has no such effect.
        /// </summary>
        public S7CommInfo Clone()
        {
            return new S7CommInfo()
            {
                Device = this.Device,
                SDID = this.SDID,
                CardType = this.CardType,
                OpenDoorMode = this.OpenDoorMode,
                CardNo1 = this.CardNo1,
                Name = this.Name,
                Group = this.Group,
                StartTime = this.StartTime,
                EndTime = this.EndTime,
                Password = this.Password,
                AuthorityLimit = this.AuthorityLimit,
                HolidayTypeLimit = this.HolidayTypeLimit,
                State = this.State,
                UseWeekend = this.UseWeekend,
                WeekendList = this.WeekendList,
                ValidityTime = this.ValidityTime,
                UseFrequency = this.UseFrequency,
                SerialNumber = this.SerialNumber,
                Content = this.Content
            };
        }
    }
}
