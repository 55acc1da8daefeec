/*
 * Handles a system operation record: a state byte first, then a six-byte timestamp, then one
 * reserved byte. ModuleType fixes the record kind as System. Unlike the door records, this layout
 * has no door byte and puts the state first.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 单片机操作记录信息
    /// </summary>
    public class RecordSystemFormatInfo : BaseRecordHandle
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public override RecordModuleType ModuleType
        {
            get { return RecordModuleType.System; }
        }

        /// <summary>
        /// 单片机操作状态
        /// </summary>
        public RecordSystemFormatType State { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime { get; set; }


        /// <summary>
        /// 保留
        /// </summary>
        public byte Persist { get; set; }


        /// <summary>
        /// 写内容
        /// </summary>
        /// <returns>
        /// 记录数据
        /// </returns>
        public override byte[] OnWrite()
        {
            MemoryStream ms = new MemoryStream();
            ms.WriteByte((byte)State);
            // The time is written as six YMDHMS bytes between the state byte and the reserved
            // byte.
            BaseParseUtility.WriteByteArrayV2(ms, FormatConvertHelper.ConvertToByteArrayV2(DTime, DateTimeType.YMDHMS));
            ms.WriteByte(Persist);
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
            State = (RecordSystemFormatType)BaseParseUtility.ReadByte(buffer, ref offSet);
            var date = BaseParseUtility.ReadByteArray(buffer, ref offSet, 6);
            // ByteToBCDArray converts the six raw time bytes, and the year is then 2000 plus the
            // first converted value.
            date = BaseParseUtility.ByteToBCDArray(date);
            DTime = new DateTime(2000 + date[0], date[1], date[2], date[3], date[4], date[5]);
            // The reserved byte is read only to advance offSet. It is not stored, so Persist keeps
            // whatever value it had before OnRead.
            BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
