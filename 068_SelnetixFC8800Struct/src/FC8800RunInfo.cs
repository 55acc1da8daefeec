/*
 * Serializes controller run statistics in one fixed order for both Read and Write: three 16-bit
 * counters, a power-state byte, a two-byte temperature, a seven-byte BCD start time and a two-byte
 * voltage. RunInfo hands the temperature and voltage to their own structs through WriteClass and
 * ReadClass, so each struct's two-byte layout must stay in step on both sides. The start time
 * carries only a two-digit year, and both directions take the century from the current system
 * clock.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 控制器运行信息
    /// </summary>
    public class RunInfo : IStructSerializable
    {
        /// <summary>
        /// 控制器运行日期(天)
        /// </summary>
        public ushort RunDays { get; set; }

        /// <summary>
        /// 格式化次数
        /// </summary>
        public ushort FormatCount { get; set; }

        /// <summary>
        /// 开机复位次数
        /// </summary>
        public ushort DogResetCount { get; set; }

        /// <summary>
        /// 供电状态
        /// </summary>
        public UPSState State { get; set; }

        /// <summary>
        /// 温度
        /// </summary>
        public SysTemperature Temperature { get; set; }

        /// <summary>
        /// 开机时间
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// 电压
        /// </summary>
        public VoltageStruct Voltage { get; set; }

        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            stream.WriteObjectRev(RunDays);
            stream.WriteObjectRev(FormatCount);
            stream.WriteObjectRev(DogResetCount);
            stream.WriteObject((byte)State);
            stream.WriteClass(Temperature, false);
            // The century comes from today's year: 2024 gives "20", padded to "2000", so a 2024
            // start time stores year byte 24. The bytes run second, minute, hour, day, month,
            // weekday (Sunday as 7, Monday 1 to Saturday 6), then year.
            int century = int.Parse(DateTime.Now.Year.ToString().Substring(0, 2).PadRight(4, '0'));
            byte[] timeBuffer = new byte[7] { (byte)StartTime.Second, (byte)StartTime.Minute, (byte)StartTime.Hour, (byte)StartTime.Day, (byte)StartTime.Month, (byte)(StartTime.DayOfWeek == DayOfWeek.Sunday ? 7 : (int)StartTime.DayOfWeek), (byte)(StartTime.Year - century) };
            byte[] bcdBuffer = timeBuffer.BCDToByteArray();
            stream.WriteByteArrayV2(bcdBuffer);
            stream.WriteClass(Voltage, false);
            return stream.ToArray();
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            RunDays = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            FormatCount = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            DogResetCount = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            State = (UPSState)BaseParseUtility.ReadByte(buffer, ref offSet);
            Temperature = BaseParseUtility.ReadClass<SysTemperature>(buffer, ref offSet, false);
            // After BCD decoding, index 6 is the year offset, 4 the month, 3 the day, 2 the hour,
            // 1 the minute and 0 the second. The weekday at index 5 is ignored, and an impossible
            // date throws from the DateTime constructor.
            byte[] timeBuffer = BaseParseUtility.ReadByteArray(buffer, ref offSet, 7).ByteToBCDArray();
            int century = int.Parse(DateTime.Now.Year.ToString().Substring(0, 2).PadRight(4, '0')) + timeBuffer[timeBuffer.Length - 1];
            StartTime = new DateTime(century, (int)timeBuffer[timeBuffer.Length - 3], (int)timeBuffer[timeBuffer.Length - 4], (int)timeBuffer[timeBuffer.Length - 5], (int)timeBuffer[timeBuffer.Length - 6], (int)timeBuffer[timeBuffer.Length - 7]);
            Voltage = buffer.ReadClass<VoltageStruct>(ref offSet, false);
        }
    }

    /// <summary>
    /// 系统温度
    /// </summary>
    public struct SysTemperature : IStructSerializable
    {
        /// <summary>
        /// 是否正数
        /// </summary>
        public bool IsPositiveNum { get; set; }

        /// <summary>
        /// 温度值
        /// </summary>
        public byte Temperature { get; set; }

        public byte[] Write()
        {
            byte[] buffer = new byte[2];
            // The sign goes in its own byte ahead of the magnitude: 1 when positive, 0 otherwise.
            // On read, any sign byte other than 1 means not positive.
            buffer[0] = (byte)(this.IsPositiveNum == false ? 0 : 1);
            buffer[1] = this.Temperature;
            return buffer;
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            this.IsPositiveNum = (buffer.ReadByte(ref offSet) == 1);
            this.Temperature = buffer.ReadByte(ref offSet);
        }
    }

    /// <summary>
    /// 电压结构
    /// </summary>
    public struct VoltageStruct : IStructSerializable
    {
        /// <summary>
        /// 首个值
        /// </summary>
        public byte FirstValue { get; set; }

        /// <summary>
        /// 尾值
        /// </summary>
        public byte LastValue { get; set; }

        /// <summary>
        /// 读取电压值
        /// </summary>
        public double Voltage
        {
            get
            {
                double value;
                // Joins the two bytes as text around a point: FirstValue 12 with LastValue 5 gives
                // 12.5, and with LastValue 50 it also gives 12.5 because the trailing zero drops.
                // Returns 0 when parsing fails.
                if (double.TryParse(string.Format("{0}.{1}", FirstValue, LastValue), out value))
                    return value;
                return 0;
            }
        }

        public byte[] Write()
        {
            byte[] buffer = new byte[2];
            buffer[0] = FirstValue;
            buffer[1] = LastValue;
            return buffer;
        }

        public void Read(byte[] buffer, ref int offSet)
        {
            FirstValue = buffer.ReadByte(ref offSet);
            LastValue = buffer.ReadByte(ref offSet);
        }
    }
}
