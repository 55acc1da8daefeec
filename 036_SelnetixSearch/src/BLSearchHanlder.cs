/*
 * Discovers devices that use a 0x7E-framed binary protocol over UDP broadcast on port 8101.
 * StartSearch builds one request frame, adds a one-byte additive checksum and broadcasts it
 * through the base class's Send. The receive loop, started by the base constructor, reads each
 * reply, removes the 0x7F escapes with DecipheringTranslate and parses the fields at running
 * offsets into a BLControllerParams. A reply is raised through OnReceivedNotify only when its
 * three type bytes sum to an accepted value and its model is enabled in DeviceConfig.
 * EncryptTranslate applies the escaping that DecipheringTranslate reverses.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Selnetix.Config;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.Search
{
    /// <summary>
    /// 冰箱格式搜索器
    /// </summary>
    public class BLSearchHanlder : BaseSearchHandler
    {
        /// <summary>
        /// Received replaces this reported model string with CU5816A before the configuration
        /// lookup, so such devices are looked up and reported under the other name.
        /// </summary>
        public const string MC5816A = "MC-5816A";
        public const string CU5816A = "CU-DT16";

        public override SearchType Type
        {
            get { return SearchType.Selnetix_BL; }
        }

        public override IPAddress EndIP
        {
            get { return IPAddress.Broadcast; }
        }

        public override int ListenPort
        {
            // Requests are broadcast to this port. Type is neither F395 nor F397, so the base
            // constructor binds the local socket to a port the OS chooses, not to this one.
            get { return 8101; }
        }

        protected override int Port
        {
            get
            {
                return ListenPort;
            }
        }

        /// <summary>
        /// 开始搜索
        /// </summary>
        public override void StartSearch()
        {
            // The frame is built as a 0x7E start byte, sixteen ASCII zeros, 0xFFFFFFFF, a random
            // value, three fixed command bytes, 0x0002 and a random serial number. It ends with
            // two zero bytes that hold the places of the checksum and the closing 0x7E written
            // below.
            MemoryStream m = new MemoryStream();
            BaseParseUtility.WriteObject(m, (byte)0x7E);
            BaseParseUtility.WriteObjectASCII(m, "0000000000000000");
            BaseParseUtility.WriteObject(m, 0xFFFFFFFF);
            // The seed is the hash of a new GUID, so each call starts from a different seed.
            BaseParseUtility.WriteObjectRev(m, new Random(Guid.NewGuid().GetHashCode()).Next(int.MinValue, int.MaxValue));
            BaseParseUtility.WriteObject(m, (byte)0x01);
            BaseParseUtility.WriteObject(m, (byte)0xFE);
            BaseParseUtility.WriteObject(m, (byte)0x00);
            BaseParseUtility.WriteObjectRev(m, 0x0002);
            // Next's upper bound is exclusive, so the serial number falls in 1..65534 and is never
            // 0 or 65535.
            ushort serialNumber = (ushort)new Random().Next(1, 65535);
            BaseParseUtility.WriteObjectRev(m, serialNumber);
            BaseParseUtility.WriteObject(m, (byte)0x00);
            BaseParseUtility.WriteObject(m, (byte)0x00);

            byte[] buff = m.ToArray();
            // The checksum covers every byte except the leading 0x7E and the two trailing
            // placeholders, so an N-byte frame sums bytes 1 through N-3. For example, a sum of
            // 0x2A5 gives 0x2A5 % 0x100 = 0xA5.
            byte[] checkBuff = new byte[buff.Length - 3];
            Array.Copy(buff, 1, checkBuff, 0, buff.Length - 3);
            long sumByte = 0;
            for (int i = 0; i < checkBuff.Length; i++)
            {
                sumByte += checkBuff[i];
            }
            buff[buff.Length - 2] = (byte)(sumByte % 0x100);
            // This overwrites the second placeholder with the closing 0x7E, which Received also
            // requires on the replies it parses.
            buff[buff.Length - 1] = 0x7E;

            Send(buff);
        }

        /// <summary>
        /// 执行搜索返回值
        /// </summary>
        protected override void Received()
        {
            // 起一个线程不断接收搜索到的设备
            Task.Factory.StartNew(() =>
            {
                // p starts as the broadcast address on port 8101, and each Receive overwrites it
                // with the sender of that datagram. The loop has no exit condition.
                IPEndPoint p = new IPEndPoint(EndIP, ListenPort);
                while (true)
                {
                    try
                    {
                        byte[] buffer = Comm.Receive(ref p);
                        // Only datagrams longer than two bytes that start and end with 0x7E are
                        // parsed. All others are dropped without a log entry.
                        if (buffer.Length > 2 && buffer[0] == 0x7E && buffer[buffer.Length - 1] == 0x7E)
                        {
                            // Unescaping has to come before parsing, because an escaped pair is
                            // two bytes on the wire and would shift every later offset.
                            byte[] jbuffer = DecipheringTranslate(buffer);
                            // Starting at 1 steps over the leading 0x7E.
                            int offSet = 1;
                            BLControllerParams param = new BLControllerParams();
                            param.Identity = BaseParseUtility.ReadUInt32Rev(jbuffer, ref offSet);
                            param.Model = BaseParseUtility.ReadASCII(jbuffer, ref offSet, 8);
                            if (param.Model == MC5816A)
                            {
                                param.Model = CU5816A;
                            }
                            // This rewinds over the 8 bytes Model just consumed. The 16-character
                            // serial number is read from the same position, so Model is its first
                            // 8 characters.
                            offSet -= 8;
                            param.SerialNumber = BaseParseUtility.ReadASCII(jbuffer, ref offSet, 16);
                            param.Password = FormatConvertHelper.BCDToPassword(jbuffer, ref offSet, 4);
                            byte whb = BaseParseUtility.ReadByte(jbuffer, ref offSet);
                            byte acb = BaseParseUtility.ReadByte(jbuffer, ref offSet);
                            byte scb = BaseParseUtility.ReadByte(jbuffer, ref offSet);
                            // The sum of the three bytes selects the reply format. Only sums of 55
                            // and 303 are parsed, and replies with any other sum are ignored.
                            int ftype = whb + acb + scb;
                            // These three bytes are skipped without being read.
                            offSet += 3;

                            switch (ftype)
                            {
                                case 55:
                                case 303:
                                    {
                                        this.RequestTime = DateTime.Now;
                                        // Up to ReserveDNS, each field is read from offSet+1
                                        // onward while offSet advances by the field's length. The
                                        // byte at offSet is therefore skipped, and the final += 5
                                        // absorbs the shift. Example with offSet 40: MAC is 41–46,
                                        // IP 47–50, SubMask 51–54, Gateway 55–58, DNS 59–62 and
                                        // ReserveDNS 63–66, and offSet becomes 67 for Mode.
                                        param.MAC = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3], jbuffer[offSet + 4], jbuffer[offSet + 5], jbuffer[offSet + 6]);
                                        offSet += 6;
                                        param.IP = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3], jbuffer[offSet + 4]);
                                        offSet += 4;
                                        param.SubMask = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3], jbuffer[offSet + 4]);
                                        offSet += 4;
                                        param.Gateway = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3], jbuffer[offSet + 4]);
                                        offSet += 4;
                                        param.DNS = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3], jbuffer[offSet + 4]);
                                        offSet += 4;
                                        param.ReserveDNS = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3], jbuffer[offSet + 4]);
                                        offSet += 5;
                                        param.Mode = (TcpWorkMode)BaseParseUtility.ReadByte(jbuffer, ref offSet);
                                        param.LocalTcpPort = BaseParseUtility.ReadUInt16Rev(jbuffer, ref offSet);
                                        param.LocalUdpPort = BaseParseUtility.ReadUInt16Rev(jbuffer, ref offSet);
                                        param.TargetPort = BaseParseUtility.ReadUInt16Rev(jbuffer, ref offSet);
                                        // After the += 5 realignment the offset points at the
                                        // field itself, so TargetIP is read from offSet+0.
                                        param.TargetIP = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", jbuffer[offSet + 0], jbuffer[offSet + 1], jbuffer[offSet + 2], jbuffer[offSet + 3]);
                                        offSet += 4;
                                        param.UseAutoIP = BaseParseUtility.ReadByte(jbuffer, ref offSet) > 0;
                                        // Null padding in the 99-byte field becomes spaces, and
                                        // Trim removes them from both ends.
                                        param.TargetDomainName = BaseParseUtility.ReadASCII(jbuffer, ref offSet, 99).Replace('\0', ' ').Trim();

                                        // Replies whose model is missing from DeviceInfoDic, or
                                        // whose entry is not in use, are parsed but never
                                        // reported.
                                        if (DeviceConfig.Single.DeviceInfoDic.ContainsKey(param.Model))
                                        {
                                            if (DeviceConfig.Single.DeviceInfoDic[param.Model].IsUse)
                                            {
                                                OnReceivedNotify(new DevParamEventArgs(param));
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception, including an index error from a short reply, is logged,
                        // and the loop goes on to the next datagram.
                        Log.WriteLog(string.Format("接收搜索控制器时异常 原因：{0}", e.Message), LogLevel.Error);
                    }
                }
            });
        }

        /// <summary>
        /// Every byte between the first and the last is escaped: 0x7E becomes 7F 01, 0x7F becomes
        /// 7F 02, and other bytes are copied unchanged. The first and last bytes are kept as they
        /// are, so the frame delimiters survive. Null input and input of length 0 or 1 are returned
        /// unchanged. Example: 7E 41 7E 7F 7E becomes 7E 41 7F 01 7F 02 7E.
        /// </summary>
        public static byte[] EncryptTranslate(byte[] buf)
        {
            if (buf == null || buf.Length == 0 || buf.Length == 1)
            {
                return buf;
            }

            int len = 1;
            // In the worst case every inner byte doubles, so twice the input length plus one is
            // enough. The result is trimmed to len + 1 bytes at the end.
            byte[] rBuf = new byte[buf.Length * 2 + 1];
            rBuf[0] = buf[0];
            for (int i = 1; i <= buf.Length - 2; i++)
            {
                switch (buf[i])
                {
                    case 0x7E:
                        rBuf[len] = 0x7F;
                        len++;
                        rBuf[len] = 0x01;
                        len++;
                        break;
                    case 0x7F:
                        rBuf[len] = 0x7F;
                        len++;
                        rBuf[len] = 0x02;
                        len++;
                        break;
                    default:
                        rBuf[len] = buf[i];
                        len++;
                        break;
                }
            }
            rBuf[len] = buf[buf.Length - 1];
            byte[] retBuf = new byte[len + 1];
            Array.Copy(rBuf, retBuf, len + 1);
            return retBuf;
        }

        /// <summary>
        /// This reverses EncryptTranslate between the delimiters: 7F 01 becomes 7E and 7F 02
        /// becomes 7F, while a 0x7F followed by any other byte is kept as it is. Example: 7E 41 7F
        /// 01 7F 02 7E gives 7E 41 7E 7F 7E. Null input and input of length 0 or 1 are returned
        /// unchanged.
        /// </summary>
        public static byte[] DecipheringTranslate(byte[] buf)
        {
            if (buf == null || buf.Length == 0 || buf.Length == 1)
            {
                return buf;
            }

            int len = 1;
            byte[] rBuf = new byte[buf.Length * 2 + 1];
            rBuf[0] = buf[0];
            for (int i = 1; i <= buf.Length - 2; i++)
            {
                byte b = buf[i];
                // i stops at Length-2, so the look-ahead buf[i + 1] reaches at most the last byte.
                // When a pair is decoded, i++ skips its second byte.
                if (b == 0x7F)
                {
                    // 满足解译条件
                    if (buf[i + 1] == 0x01)
                    {
                        rBuf[len] = 0x7E;
                        len++;
                        i++;
                    }
                    else if (buf[i + 1] == 0x02)
                    {
                        rBuf[len] = 0x7F;
                        len++;
                        i++;
                    }
                    else
                    {
                        rBuf[len] = buf[i];
                        len++;
                    }
                }
                else
                {
                    rBuf[len] = buf[i];
                    len++;
                }
            }
            rBuf[len] = buf[buf.Length - 1];
            byte[] retBuf = new byte[len + 1];
            Array.Copy(rBuf, retBuf, len + 1);
            return retBuf;
        }
    }
}
