using System;
using Selnetix.Comm;
using System.IO;
using System.Linq;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 防区防劫持信息
    /// </summary>
    public class AreaFQHFunctionInfo : IStructSerializable
    {
        /// <summary>
        /// 防区变量
        /// </summary>
        public byte Identity { get; set; }

        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsUse { get; set; }

        /// <summary>
        /// 劫持类型
        /// </summary>
        public HypotaxisType Hypotaxis { get; set; }

        /// <summary>
        /// SN序列号
        /// </summary>
        public string SN { get; set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 端口号
        /// </summary>
        public ushort Port { get; set; }

        /// <summary>
        /// 将结构转换为字节
        /// </summary>
        /// <returns>字节</returns>
        public byte[] Write()
        {
            var ms = new MemoryStream();

            // An IP that fails the check writes nothing, so the record is empty rather than
            // partial.
            if (NetHelper.CheckIP(IP))
            {
                ms.WriteByte(this.Identity);
                ms.WriteByte(IsUse ? (byte)1 : (byte)0);
                ms.WriteByte((byte)this.Hypotaxis);
                // SN is left-padded with '0' to 16 characters; a longer SN is not cut, so it would
                // overflow the 16-byte field.
                ms.WriteObjectASCII(SN.PadLeft(16, '0'));
                // The four octets come from the dotted string, and byte.Parse throws on any part
                // above 255.
                byte[] ipbyte = IP.Split('.').Select(cc => byte.Parse(cc)).ToArray();
                ms.WriteByteArrayV2(ipbyte);
                // The port is written in reversed byte order, and Read reverses it back.
                ms.WriteObjectRev(Port);
            }

            return ms.ToArray();
        }

        /// <summary>
        /// 读取字节转成此结构
        /// </summary>
        /// <param name="buffer">字节</param>
        /// <param name="offSet">偏移量</param>
        public void Read(byte[] buffer, ref int offSet)
        {
            this.Identity = BaseParseUtility.ReadByte(buffer, ref offSet);
            IsUse = (BaseParseUtility.ReadByte(buffer, ref offSet) == 1);
            this.Hypotaxis = (HypotaxisType)BaseParseUtility.ReadByte(buffer, ref offSet);
            SN = BaseParseUtility.ReadASCII(buffer, ref offSet, 16);
            // NUL characters are removed so the padding bytes do not appear in SN.
            SN = SN.Replace("\0", "");

            byte[] nByte = BaseParseUtility.ReadByteArray(buffer, ref offSet, 4);
            this.IP = string.Format("{0}.{1}.{2}.{3}", nByte[0], nByte[1], nByte[2], nByte[3]);

            Port = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
        }
    }
}
