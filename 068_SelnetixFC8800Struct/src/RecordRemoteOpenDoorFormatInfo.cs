/*
 * Handles a record of a remotely triggered door operation: a door byte, a six-byte timestamp, then
 * an operation-state byte. ModuleType fixes the record kind as SoftwareOperator. The byte layout
 * is the same as the other door records, so the record kind alone tells them apart.
 */
using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 远程开门操作记录信息
    /// </summary>
    public class RecordRemoteOpenDoorFormatInfo : BaseRecordHandle
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public override RecordModuleType ModuleType
        {
            get { return RecordModuleType.SoftwareOperator; }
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
        ///远程开门操作状态
        /// </summary>
        public SoftwareOperatorRecordType State { get; set; }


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
            // Writes six YMDHMS time bytes from ConvertToByteArrayV2. OnRead reads exactly six
            // back at the same position.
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
            var date = BaseParseUtility.ReadByteArray(buffer, ref offSet, 6);
            // The raw bytes pass through ByteToBCDArray, and the DateTime below is built only from
            // the converted values.
            date = BaseParseUtility.ByteToBCDArray(date);
            // The year becomes 2000 plus the first value, so 12 becomes 2012. A day that the month
            // does not have makes the constructor throw.
            DTime = new DateTime(2000 + date[0], date[1], date[2], date[3], date[4], date[5]);
            State = (SoftwareOperatorRecordType)BaseParseUtility.ReadByte(buffer, ref offSet);

        }
    }
}
