using System;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 读卡器记录信息
    /// </summary>
    public class RecordReadCardFormatInfo : BaseRecordHandle
    {
        /// <summary>
        /// 模块类型
        /// </summary>
        public override RecordModuleType ModuleType
        {
            get { return RecordModuleType.ReadCard; }
        }

        /// <summary>
        /// 卡号
        /// </summary>
        public string CardNo { get; set; }

        /// <summary>
        /// 时间
        /// </summary>
        public DateTime DTime { get; set; }

        /// <summary>
        /// 门编号。 1~4
        /// </summary>
        public byte DoorNum { get; set; }

        /// <summary>
        ///读卡状态
        /// </summary>
        public ReadCardRecordState State { get; set; }

        /// <summary>
        /// 进出标志
        /// </summary>
        public AccessSignType AccessSign { get; set; }

        /// <summary>
        /// 门号标志
        /// <remarks>
        ///读卡器1:1 出门    2 进门
        ///读卡器2:3 出门   4 进门
        ///读卡器3:5 出门   6 进门
        ///读卡器4:7 出门   8 进门
        /// </remarks>
        /// </summary>
        public byte DoorTag { get; set; }


        /// <summary>
        /// 写内容
        /// </summary>
        /// <returns>
        /// 记录数据
        /// </returns>
        public override byte[] OnWrite()
        {
            MemoryStream ms = new MemoryStream();
            // A null or blank card number becomes "0", so the card field is still written and
            // later fields keep their offsets. This also changes CardNo on the object.
            if (string.IsNullOrWhiteSpace(CardNo))
            {
                CardNo = "0";
            }
            FormatConvertHelper.CardNoToByteArray(ms, CardNo);
            BaseParseUtility.WriteByteArrayV2(ms, FormatConvertHelper.ConvertToByteArrayV2(DTime, DateTimeType.YMDHMS));
            // Only DoorTag is written. DoorNum and AccessSign are not serialized and are rebuilt
            // from it on read.
            ms.WriteByte(DoorTag);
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
            // The card number takes five bytes. Together with six time bytes, DoorTag and State,
            // the record is 13 bytes.
            CardNo = FormatConvertHelper.ByteArrayToCardNo(buffer, ref offSet, 5, "F");
            var date = BaseParseUtility.ReadByteArray(buffer, ref offSet, 6);
            date = BaseParseUtility.ByteToBCDArray(date);
            DTime = new DateTime(2000 + date[0], date[1], date[2], date[3], date[4], date[5]);
            DoorTag = BaseParseUtility.ReadByte(buffer, ref offSet);
            // Odd tags mean exit and even tags mean entry. For example, tag 3 is Out and tag 4 is
            // In.
            AccessSign = DoorTag % 2 != 0 ? AccessSignType.Out : AccessSignType.IN;
            // Both branches map tags 2n-1 and 2n to door n. Tag 3 gives (3+1)/2 = 2 and tag 4
            // gives 4/2 = 2. Tag 0 gives door 0.
            DoorNum = (byte)(DoorTag % 2 == 1 ? (DoorTag + 1) / 2 : DoorTag / 2);
            State = (ReadCardRecordState)BaseParseUtility.ReadByte(buffer, ref offSet);
        }
    }
}
