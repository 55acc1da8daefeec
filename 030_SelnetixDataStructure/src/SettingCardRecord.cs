/*
 * A record of a setting card to be published: card number, password, record count, return Wiegand
 * type, output mode, card format, and a result text. Each setter raises a change notification. The
 * binary form packs WG and Output into one shared byte, and Result is not serialized.
 */
using Selnetix.Comm;
using Selnetix.U20C;
using Selnetix.U20C.Struct;
using System;
using System.Linq;
using System.IO;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 发布设置卡记录
    /// </summary>
    public class SettingCardRecord : BaseNotifyPropertyChanged, IStructSerializable
    {
        /// <summary>
        /// 卡号
        /// </summary>
        private UInt32 m_CardNo;
        public UInt32 CardNo
        {
            get
            {
                return this.m_CardNo;
            }

            set
            {
                m_CardNo = value;
                this.OnPropertyChanged("CardNo");
            }
        }

        /// <summary>
        /// 卡密码
        /// </summary>
        private UInt64 m_Password;
        public UInt64 Password
        {
            get
            {
                return this.m_Password;
            }

            set
            {
                m_Password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// 记录数量
        /// </summary>
        private Byte m_Number;
        public Byte Number
        {
            get
            {
                return this.m_Number;
            }

            set
            {
                m_Number = value;
                this.OnPropertyChanged("Number");
            }
        }

        /// <summary>
        /// 回传韦根
        /// </summary>
        private WiegandType m_WG;
        public WiegandType WG
        {
            get
            {
                return this.m_WG;
            }

            set
            {
                m_WG = value;
                this.OnPropertyChanged("WG");
            }
        }

        /// <summary>
        /// 存放是否能够通过韦根输出或者击键两种开门方式
        /// </summary>
        private OutputType m_Output;
        public OutputType Output
        {
            get
            {
                return this.m_Output;
            }

            set
            {
                m_Output = value;
                this.OnPropertyChanged("Output");
            }
        }

        /// <summary>
        /// 格式/0/韦根34
        /// </summary>
        private CardFormat m_Format;
        public CardFormat Format
        {
            get
            {
                return this.m_Format;
            }

            set
            {
                m_Format = value;
                this.OnPropertyChanged("Format");
            }
        }

        /// <summary>
        /// 发布结果
        /// </summary>
        private string m_Result;
        public string Result
        {
            get
            {
                return this.m_Result;
            }

            set
            {
                m_Result = value;
                this.OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// 反系列化
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="offSet"></param>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Layout: CardNo (4 bytes), Password (8 bytes), Number (1 byte), the combined
            // WG/Output byte, and Format (1 byte).
            this.CardNo = BaseParseUtility.ReadUInt32(buffer, ref offSet);
            this.Password = BaseParseUtility.ReadUInt64(buffer, ref offSet);
            this.Number = BaseParseUtility.ReadByte(buffer, ref offSet);
            var fc = BaseParseUtility.ReadByte(buffer, ref offSet);
            this.Format =(CardFormat) BaseParseUtility.ReadByte(buffer, ref offSet);
            // The high nibble holds WG and the low nibble holds Output. For example, 0x21 gives WG
            // 2 and Output 1.
            this.WG = (WiegandType)((fc & 0xF0) >> 4);
            this.Output = (OutputType)(fc & 0x0f);
        }

        /// <summary>
        /// 序列化卡记录
        /// </summary>
        /// <returns></returns>
        public byte[] Write()
        {
            MemoryStream stream = new MemoryStream();
            // WG is shifted into the high nibble and the result is cut to a byte, so only WG
            // values 0–15 survive the round trip; WG 2 gives 0x20.
            byte da = (byte)((byte)WG << 4);
            BaseParseUtility.WriteObject(stream, this.CardNo);
            BaseParseUtility.WriteObject(stream, this.Password);
            BaseParseUtility.WriteObject(stream, this.Number);
            // Output is ORed into the low nibble, so it must stay within 0–15 or it spills into
            // WG's bits; with WG 2 and Output 1, this writes 0x21.
            BaseParseUtility.WriteObject(stream, (byte)(da | (byte)Output));
            // Format is written after the shared byte, matching the order Read expects.
            BaseParseUtility.WriteObject(stream, (byte)Format);
            return stream.ToArray();
        }
    }
}
