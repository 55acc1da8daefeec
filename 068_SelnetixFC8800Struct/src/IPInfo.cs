/*
 * Converts network settings between string-and-number properties and a fixed byte layout in both
 * directions. Write turns each dotted or colon-separated address into one byte per part and
 * appends mode, ports, target address, auto-IP flag and a 99-character domain. Read walks the same
 * layout with a hand-kept offset and rebuilds the strings. The two methods must list the fields in
 * the same order, because neither one stores field lengths.
 */
using Selnetix.Comm;
using System.IO;
using System.Linq;
using System;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// IP信息
    /// </summary>
    public class IPInfo : IStructSerializable
    {
        /// <summary>
        /// MAC地址
        /// </summary>
        public string MAC { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get; set; }

        /// <summary>
        /// 子网掩码
        /// </summary>
        public string SubMask { get; set; }

        /// <summary>
        /// 网关地址
        /// </summary>
        public string Gateway { get; set; }

        /// <summary>
        /// DNS1
        /// </summary>
        public string DNS { get; set; }

        /// <summary>
        /// DNS2
        /// </summary>
        public string DNS_Reserve { get; set; }

        /// <summary>
        /// 模式 0TCP 1UDP
        /// </summary>
        public byte Mode { get; set; }

        /// <summary>
        /// 本地端口（TCP）
        /// </summary>
        public ushort LocalTcpPort { get; set; }

        /// <summary>
        /// 本地端口（UDP）
        /// </summary>
        public ushort LocalUdpPort { get; set; }

        /// <summary>
        /// 目标端口
        /// </summary>
        public ushort TargetPort { get; set; }

        /// <summary>
        /// 目标IP
        /// </summary>
        public string TargetIP
        {
            get { return this.m_TargetIP; }
            set { this.m_TargetIP = value; }
        }

        /// <summary>
        /// 自动获取IP
        /// </summary>
        public bool UseAutoIP { get; set; }

        /// <summary>
        /// 域名
        /// </summary>
        public string TargetDomainName { get; set; }

        /// <summary>
        /// This default lets Write emit four zero bytes for the target address when TargetIP was
        /// never set. The other address properties have no default, so they must be set before
        /// Write is called.
        /// </summary>
        private string m_TargetIP = "0.0.0.0";
        /// <summary>
        /// 序列化对应对应的字节数组
        /// </summary>
        /// <returns>
        /// </returns>
        public byte[] Write()
        {
            MemoryStream ms = new MemoryStream();
            // Writes one byte per non-empty part, so each field's width depends on its string.
            // Read assumes a width of exactly 6 for the MAC and 4 for each IP, so a string with a
            // different part count shifts every later field.
            Action<string, string, bool> action = (source, splitStr, isHex) =>
            {
                // A null source throws here. An empty part, as in "1..2", is skipped rather than
                // written as zero.
                var strArr = source.Split(new string[] { splitStr }, StringSplitOptions.RemoveEmptyEntries);
                if (isHex)
                {
                    // Each MAC part is parsed as hex, so "AA" becomes 170. A value above FF makes
                    // Convert.ToByte throw OverflowException.
                    strArr.ToList().ForEach(c => ms.WriteByte(Convert.ToByte(c, 16)));
                }
                else
                {
                    // Each IP part is parsed as decimal, so "192" becomes 192, and a part above
                    // 255 throws.
                    strArr.ToList().ForEach(c => ms.WriteByte(Convert.ToByte(c, 10)));
                }
            };

            action(MAC, ":", true);
            action(IP, ".", false);
            action(SubMask, ".", false);
            action(Gateway, ".", false);
            action(DNS, ".", false);
            action(DNS_Reserve, ".", false);

            ms.WriteByte(Mode);

            // The ports use the Rev writer, and Read takes them back with ReadUInt16Rev in the
            // same order.
            BaseParseUtility.WriteObjectRev(ms, LocalTcpPort);
            BaseParseUtility.WriteObjectRev(ms, LocalUdpPort);
            BaseParseUtility.WriteObjectRev(ms, TargetPort);
            action(TargetIP, ".", false);
            ms.WriteByte((byte)(UseAutoIP ? 1 : 0));
            // The domain is left-padded with NULs to 99 characters, so short names end up
            // right-aligned. A null TargetDomainName is written as all NULs.
            BaseParseUtility.WriteObjectASCII(ms, (TargetDomainName ?? string.Empty).PadLeft(99, '\0'));

            return ms.ToArray();
        }

        /// <summary>
        /// 把字节数组反序列化为对应的结构体对象，不足的字节数据要报错
        /// </summary>
        /// <param name="buffer">需要反序列化的数据</param><param name="offSet">开始进行反序列化的偏移量</param>
        /// <returns>
        /// 反序列化后对应的对象
        /// </returns>
        public void Read(byte[] buffer, ref int offSet)
        {
            // Backs up one byte so the indexes below can run from +1. The six MAC bytes are
            // buffer[o]..buffer[o+5], where o is the starting offset.
            offSet -= 1;
            this.MAC = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3], buffer[offSet + 4], buffer[offSet + 5], buffer[offSet + 6]);

            // Each += lands offSet on the last byte of the field just read. With start o, IP is
            // o+6..o+9, SubMask o+10..o+13 and so on, up to DNS_Reserve at o+22..o+25.
            offSet += 6;
            this.IP = String.Format("{0:D}.{1:D}.{2:D}.{3:D}",
                buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3], buffer[offSet + 4]);

            offSet += 4;
            this.SubMask = String.Format("{0:D}.{1:D}.{2:D}.{3:D}",
                buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3], buffer[offSet + 4]);

            offSet += 4;
            this.Gateway = String.Format("{0:D}.{1:D}.{2:D}.{3:D}",
                buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3], buffer[offSet + 4]);

            offSet += 4;
            this.DNS = String.Format("{0:D}.{1:D}.{2:D}.{3:D}",
                buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3], buffer[offSet + 4]);

            offSet += 4;
            this.DNS_Reserve = String.Format("{0:D}.{1:D}.{2:D}.{3:D}",
                buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3], buffer[offSet + 4]);

            // Here +5 rather than +4 steps past DNS_Reserve and undoes the earlier -1, so offSet
            // is o+26, the mode byte. From this point the helpers advance offSet themselves.
            offSet += 5;
            Mode = BaseParseUtility.ReadByte(buffer, ref offSet);
            LocalTcpPort = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            LocalUdpPort = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            TargetPort = BaseParseUtility.ReadUInt16Rev(buffer, ref offSet);
            // Unlike the blocks above, this indexes from offSet itself, so the manual += 4 that
            // follows is what moves past the target IP.
            TargetIP = String.Format("{0:D}.{1:D}.{2:D}.{3:D}",
                 buffer[offSet], buffer[offSet + 1], buffer[offSet + 2], buffer[offSet + 3]);
            offSet += 4;
            // Any nonzero byte counts as true, while Write only ever emits 0 or 1.
            UseAutoIP = (BaseParseUtility.ReadByte(buffer, ref offSet)) > 0;
            // Turning NULs into spaces and trimming strips the left padding that Write adds. It
            // also removes any real leading or trailing spaces in the name.
            TargetDomainName = BaseParseUtility.ReadASCII(buffer, ref offSet, 99).Replace('\0', ' ').Trim();
        }
    }
}
