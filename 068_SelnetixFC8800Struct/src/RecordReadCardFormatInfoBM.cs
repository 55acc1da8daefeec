/*
 * Parses and builds one card-swipe record: 9-byte card number, 6-byte date and time, a door tag
 * byte and a state byte. Read gets the door number and in/out direction from the tag; any
 * exception while parsing marks the record invalid instead of passing the exception on.
 */
using System;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 刷卡记录格式结构体
    /// </summary>
    public class RecordReadCardFormatInfoBM : BaseRecordHandle 
    {
        /// <summary>
        /// 读卡记录模块类型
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
        /// 门号
        /// </summary>
        public byte DoorNum { get; set; }

        /// <summary>
        /// 状态
        /// </summary>
        public ReadCardRecordState State { get; set; }

        /// <summary>
        /// 进出门标志
        /// </summary>
        public AccessSignType AccessSign { get; set; }

        /// <summary>
        /// 门磁标志
        /// </summary>
        public byte DoorTag { get; set; }

        /// <summary>
        /// 是否有效
        /// </summary>
        public bool IsValid { get; set; }

        /// <summary>
        /// 将结构转换为字节
        /// </summary>
        /// <returns>字节</returns>
        public override byte[] OnWrite()
        {
            var ms = new MemoryStream();

            // A blank card number is replaced by "0" and stored back in CardNo, so calling Write
            // changes the object.
            if (string.IsNullOrWhiteSpace(CardNo))
            {
                CardNo = "0";
            }

            FormatConvertHelper.CardNoToByteArrayBM(ms, CardNo);

            //卡日期
            byte[] dateTime = FormatConvertHelper.ConvertToByteArrayV2(DTime, DateTimeType.YMDHMS);
            ms.WriteByteArrayV2(dateTime);
            // Only the raw DoorTag is written; DoorNum and AccessSign are worked out from it in
            // OnRead.
            ms.WriteByte(DoorTag);
            ms.WriteByte((byte)State);
            // OnRead does not read this flag back; it sets IsValid from whether its own parsing
            // succeeds.
            ms.WriteBoolean(IsValid);
            return ms.ToArray();
        }

        /// <summary>
        /// 读取字节转成此结构
        /// </summary>
        /// <param name="buffer">字节</param>
        /// <param name="offSet">偏移量</param>
        public override void OnRead(byte[] buffer, ref int offSet)
        {
            try
            {
                IsValid = true;
                CardNo = FormatConvertHelper.ByteArrayToCardNoBM(buffer, ref offSet, 9);
                byte[] bufferDate = BaseParseUtility.ReadByteArray(buffer, ref offSet, 6);
                bufferDate = BaseParseUtility.ByteToBCDArray(bufferDate);
                // The first converted byte is the year offset from 2000, so a value of 24 gives
                // 2024. An out-of-range month, day or time throws here and lands in the catch.
                this.DTime = new DateTime(bufferDate[0] + 2000, bufferDate[1], bufferDate[2], bufferDate[3], bufferDate[4], bufferDate[5]);

                DoorTag = BaseParseUtility.ReadByte(buffer, ref offSet);
                // Odd tags mean IN and even tags mean Out. Example: tag 3 is door (3+1)/2 = 2 IN,
                // tag 4 is door 4/2 = 2 Out, and tag 0 gives door 0 Out.
                this.AccessSign = DoorTag % 2 != 0 ? AccessSignType.IN : AccessSignType.Out;

                if (DoorTag % 2 == 1)
                {
                    DoorNum = (byte)((DoorTag + 1) / 2);
                }
                else
                {
                    DoorNum = (byte)(DoorTag / 2);
                }
                State = (ReadCardRecordState)BaseParseUtility.ReadByte(buffer, ref offSet);
            }
            catch (Exception)
            {
                // Fields parsed before the failure keep their new values, and offSet stays
                // wherever the failed read left it.
                IsValid = false;
            }
        }
    }
}
