/*
 * Handles a door-sensor record: a door byte, a six-byte timestamp, then a sensor-state byte.
 * ModuleType fixes the record kind as DoorSensor. The layout matches the alarm record, so only the
 * meaning of the state byte differs.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门磁记录信息
    /// </summary>
    public class RecordDoorSensorFormatInfo : BaseRecordHandle
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public override RecordModuleType ModuleType
        {
            get { return RecordModuleType.DoorSensor; }
        }


        /// <summary>
        /// 门编号。 1~4
        /// </summary>
        public byte DoorNum { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime { get; set; }

        /// <summary>
        ///门磁状态
        /// </summary>
        public RecordDoorSensorType State { get; set; }


        /// <summary>
        /// 写内容
        /// </summary>
        /// <returns>
        /// 记录数据
        /// </returns>
        public override byte[] OnWrite()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte(DoorNum);
            // The time is written as six YMDHMS bytes, which OnRead takes back as exactly six.
            BaseParseUtility.WriteByteArrayV2(ms, FormatConvertHelper.ConvertToByteArrayV2(DTime, DateTimeType.YMDHMS));
            ms.WriteByte((byte)State);
            return ms.ToArray();
        }


        /// <summary>
        /// 读内容
        /// </summary>
        /// <param name="buffer">
        /// </param>
        /// <param name="offSet">
        /// </param>
        /// <returns>
        /// </returns>
        public override void OnRead(byte[] buffer, ref int offSet)
        {

            DoorNum = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Reads the six time bytes, then converts them with ByteToBCDArray before building the
            // date.
            var date = BaseParseUtility.ReadByteArray(buffer, ref offSet, 6);
            date = BaseParseUtility.ByteToBCDArray(date);
            // The year is 2000 plus the first converted value. Invalid values, such as month 0 or
            // hour 24, make the DateTime constructor throw.
            DTime = new DateTime(2000 + date[0], date[1], date[2], date[3], date[4], date[5]);
            // The state byte is cast without a range check, so an unknown value becomes an unnamed
            // enum value.
            State = (RecordDoorSensorType)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
