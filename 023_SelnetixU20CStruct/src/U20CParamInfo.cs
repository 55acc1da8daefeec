/*
 * Holds one channel's access-control settings, raising a property-change notification on every
 * property set, and converts a part of them to and from a byte record. Write emits the number, a
 * byte packing the Wiegand type and output direction, the card format, then a 38-element reserved
 * array. Read takes back the first three of these in the same order. TimeIntervalInfo stores a
 * start and an end time and writes both with the same HMS conversion, reading them back in that
 * same order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.U20C.Struct
{
    /// <summary>
    /// 通道参数
    /// </summary>
    public class U20CParamInfo : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// Pre-fills TimeList with eight default periods, so a fresh instance can be indexed from 0
        /// to 7 before anything is read.
        /// </summary>
        public U20CParamInfo()
        {
            TimeList = new List<TimeIntervalInfo>();

            for (int i = 0; i < 8; i++)
            {
                TimeList.Add(new TimeIntervalInfo());
            }
        }

        /// <summary>
        /// 编号，1、跟主板一样，黑色为1，白色为2  2、门表示： 0xFF代表未知
        /// </summary>
        private byte m_Number;

        /// <summary>
        /// 编号，1、跟主板一样，黑色为1，白色为2  2、门表示： 0xFF代表未知
        /// </summary>
        public byte Number
        {
            get { return m_Number; }
            set
            {
                m_Number = value;
                // The name passed here matches the property; keep the two in step if the property
                // is renamed.
                OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// 韦根类型 0x00：韦根26 Byte=3 0x01：韦根34 Byte=4
        /// </summary>
        private WiegandType m_WG;

        /// <summary>
        /// 韦根类型 0x00：韦根26 Byte=3 0x01：韦根34 Byte=4
        /// </summary>
        public WiegandType WG
        {
            get { return m_WG; }
            set
            {
                m_WG = value;
                OnPropertyChanged("WG");
            }
        }

        /// <summary>
        /// 韦根输出方向 0x00：正向输出 0x01：反向输出
        /// </summary>
        private OutputType m_Output;

        /// <summary>
        /// 韦根输出方向 0x00：正向输出 0x01：反向输出
        /// </summary>
        public OutputType Output
        {
            get { return m_Output; }
            set
            {
                m_Output = value;
                OnPropertyChanged("Output");
            }
        }

        /// <summary>
        /// 卡格式 0x00：Card 0x01：SN
        /// </summary>
        private CardFormat m_Format;

        /// <summary>
        /// 卡格式 0x00：Card 0x01：SN
        /// </summary>
        public CardFormat Format
        {
            get { return m_Format; }
            set
            {
                m_Format = value;
                OnPropertyChanged("Format");
            }
        }

        /// <summary>
        /// 开门延时(1-60)
        /// </summary>
        private byte m_OpenDoorSecond;

        /// <summary>
        /// 开门延时(1-60)
        /// </summary>
        public byte OpenDoorSecond
        {
            get { return m_OpenDoorSecond; }
            set
            {
                m_OpenDoorSecond = value;
                OnPropertyChanged("OpenDoorSecond");
            }
        }

        /// <summary>
        /// 门状态监控 0：不监控  1：监控
        /// </summary>
        private bool m_DoorStateMonitor;

        /// <summary>
        /// 门状态监控 0：不监控  1：监控
        /// </summary>
        public bool DoorStateMonitor
        {
            get { return m_DoorStateMonitor; }
            set
            {
                m_DoorStateMonitor = value;
                OnPropertyChanged("DoorStateMonitor");
            }
        }

        /// <summary>
        /// 门关闭后，延时多少秒报警
        /// </summary>
        private byte m_AlarmTime;

        /// <summary>
        /// 门关闭后，延时多少秒报警
        /// </summary>
        public byte AlarmTime
        {
            get { return m_AlarmTime; }
            set
            {
                m_AlarmTime = value;
                OnPropertyChanged("AlarmTime");
            }
        }

        /// <summary>
        /// 是否使用防反潜
        /// </summary>
        private bool m_UseAntiAlarm;

        /// <summary>
        /// 是否使用防反潜
        /// </summary>
        public bool UseAntiAlarm
        {
            get { return m_UseAntiAlarm; }
            set
            {
                m_UseAntiAlarm = value;
                OnPropertyChanged("UseAntiAlarm");
            }
        }

        /// <summary>
        /// 是否使用门外读卡器同时接门内读卡器
        /// </summary>
        private bool m_UseOneInOut;

        /// <summary>
        /// 是否使用门外读卡器同时接门内读卡器
        /// </summary>
        public bool UseOneInOut
        {
            get { return m_UseOneInOut; }
            set
            {
                m_UseOneInOut = value;
                OnPropertyChanged("UseOneInOut");
            }
        }

        /// <summary>
        /// 门开关信号输入方向，0为进，1为出
        /// </summary>
        private AccessSignType m_AccessSign;

        /// <summary>
        /// 门开关信号输入方向，0为进，1为出
        /// </summary>
        public AccessSignType AccessSign
        {
            get { return m_AccessSign; }
            set
            {
                m_AccessSign = value;
                OnPropertyChanged("AccessSign");
            }
        }

        /// <summary>
        /// 密码掩码设置
        /// </summary>
        private ushort m_Mask;

        /// <summary>
        /// 密码掩码设置
        /// </summary>
        public ushort Mask
        {
            get { return m_Mask; }
            set
            {
                m_Mask = value;
                OnPropertyChanged("Mask");
            }
        }

        /// <summary>
        /// 获取或设置时间段列表
        /// </summary>
        public List<TimeIntervalInfo> TimeList { get; set; }

        /// <summary>
        /// Record layout: byte 0 is the number, byte 1 holds the Wiegand type in its high nibble
        /// and the output direction in its low nibble, byte 2 is the card format, and the reserved
        /// block follows.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            //高位 
            byte WG = (byte)((byte)this.WG << 4);

            // A number of 0 goes out as 0xFF. Reading this record back gives 255, not 0, while
            // other values pass through unchanged.
            BaseParseUtility.WriteObject(ms, (byte)(this.Number == 0 ? 0xFF : this.Number));
            // Example: Wiegand34Byte4 (1) shifted left by four gives 0x10, and OR with DESC (1)
            // gives 0x11. Read's mask and shift undo this split.
            BaseParseUtility.WriteObject(ms, (byte)(WG | (byte)this.Output));
            BaseParseUtility.WriteObject(ms, (byte)this.Format);
            // The array's elements default to zero, so the reserved part carries no settings.
            BaseParseUtility.WriteObject(ms, new byte[38]); //保留 

            return ms.ToArray();
        }

        /// <summary>
        /// Reads only the three leading bytes, using Write's order. It does not step over the
        /// reserved block, so offSet is left just after the format byte.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Drops the eight periods made by the constructor and leaves an empty list; nothing in
            // this method refills it.
            TimeList = new List<TimeIntervalInfo>();

            // Kept as read, so a 0xFF from the wire stays 0xFF rather than turning back into 0.
            this.Number = BaseParseUtility.ReadByte(buffer, ref offSet);

            var b = BaseParseUtility.ReadByte(buffer, ref offSet);

            this.Format = (CardFormat)BaseParseUtility.ReadByte(buffer, ref offSet);

            // The packed byte is held in b, so it can be split after Format has been read.
            // Example: 0x11 gives WG 1 from the high nibble and Output 1 from the low nibble.
            this.WG = (WiegandType)((b & 0xF0) >> 4);
            this.Output = (OutputType)(b & 0x0F);
        }
    }

    /// <summary>
    /// 时间段信息
    /// </summary>
    public class TimeIntervalInfo : IStructSerializable
    {
        /// <summary>
        /// Leaves both times at TimeSpan.Zero. U20CParamInfo's constructor fills its default list
        /// with instances made this way.
        /// </summary>
        public TimeIntervalInfo()
        {
        }

        /// <summary>
        /// 初始化<see cref="TimeIntervalInfo"/>的新实例
        /// </summary>
        /// <param name="startTime">开始时间，时</param>
        /// <param name="endTime">结束时间，时</param>
        public TimeIntervalInfo(TimeSpan startTime, TimeSpan endTime)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
        }

        /// <summary>
        /// 获取或设置开始时间
        /// </summary>
        public TimeSpan StartTime { get; set; }

        /// <summary>
        /// 获取或设置结束时间
        /// </summary>
        public TimeSpan EndTime { get; set; }

        /// <summary>
        /// Writes the start time first and the end time second. Read relies on that order to tell
        /// them apart.
        /// </summary>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();

            // Both times use the same HMS conversion, so each period's wire size is the size of
            // two such encodings.
            byte[] startTimeArray = FormatConvertHelper.ConvertToByteArrayV2(this.StartTime, DateTimeType.HMS); //开始时间
            byte[] endTimeArray = FormatConvertHelper.ConvertToByteArrayV2(this.EndTime, DateTimeType.HMS); //结束时间

            BaseParseUtility.WriteByteArrayV2(ms, startTimeArray);
            BaseParseUtility.WriteByteArrayV2(ms, endTimeArray);

            return ms.ToArray();
        }

        /// <summary>
        /// Each ConvertToTimeSpan call moves offSet past one HMS value, so the second call reads
        /// the end time that follows the start time.
        /// </summary>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.StartTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HMS, ref offSet);
            this.EndTime = FormatConvertHelper.ConvertToTimeSpan(buffer, DateTimeType.HMS, ref offSet);
        }
    }
}
