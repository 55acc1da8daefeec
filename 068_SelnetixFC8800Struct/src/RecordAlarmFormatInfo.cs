/*
 * Handles an alarm record for the base record handler: a door byte, a six-byte timestamp, then an
 * alarm-state byte. ModuleType fixes the record kind as Alarm. OnWrite and OnRead must keep the
 * same field order.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 报警记录信息
    /// </summary>
    public class RecordAlarmFormatInfo : BaseRecordHandle
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public override RecordModuleType ModuleType
        {
            get { return RecordModuleType.Alarm; }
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
        ///报警状态
        /// </summary>
        public RecordAlarmFormatType State { get; set; }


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
            // The time goes out as six YMDHMS bytes from ConvertToByteArrayV2, and OnRead reads
            // back exactly six.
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
            // The six raw bytes are passed through ByteToBCDArray before use. Only the converted
            // values feed the DateTime.
            var date = BaseParseUtility.ReadByteArray(buffer, ref offSet, 6);
            date = BaseParseUtility.ByteToBCDArray(date);
            // The first value is an offset from 2000, so 5 becomes 2005. A converted month or day
            // of 0, or any value out of range, makes the DateTime constructor throw
            // ArgumentOutOfRangeException.
            DTime = new DateTime(2000 + date[0], date[1], date[2], date[3], date[4], date[5]);
            State = (RecordAlarmFormatType)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
