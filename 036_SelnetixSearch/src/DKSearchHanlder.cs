/*
 * Discovers devices that answer a fixed-header UDP broadcast on port 5050. StartSearch sends the
 * header followed by five zero bytes. The receive loop, started by the base constructor, accepts
 * replies longer than 510 bytes and reads the serial number and model at fixed positions. It maps
 * some raw model strings to display names, reads IP, mask, gateway and MAC from fixed byte
 * positions, and raises OnReceivedNotify. No configuration filter is applied before reporting.
 */
using System;
using System.Text;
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
    /// DK格式搜索器
    /// </summary>
    public class DKSearchHanlder : BaseSearchHandler
    {
        /// <summary>
        /// StartSearch sends this header as UTF-8 bytes.
        /// </summary>
        public const string FIX_HEAD = "CHIYU TECH INC.";

        public override SearchType Type
        {
            get { return SearchType.Selnetix_DK; }
        }

        public override IPAddress EndIP
        {
            get { return IPAddress.Broadcast; }
        }

        public override int ListenPort
        {
            get { return 5050; }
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
            byte[] fbuff = System.Text.Encoding.UTF8.GetBytes(FIX_HEAD);
            MemoryStream m = new MemoryStream();
            // BaseParseUtility decides how WriteByteArrayV2 lays out the header. Five zero bytes
            // follow it.
            BaseParseUtility.WriteByteArrayV2(m, fbuff);
            m.WriteByte(0);
            m.WriteByte(0);
            m.WriteByte(0);
            m.WriteByte(0);
            m.WriteByte(0);

            byte[] buff = m.ToArray();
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
                IPEndPoint p = new IPEndPoint(EndIP, ListenPort);
                while (true)
                {
                    try
                    {
                        byte[] buffer = Comm.Receive(ref p);
                        // Shorter datagrams are ignored. Every fixed position read below, up to
                        // index 101, lies within this length.
                        if (buffer.Length > 510)
                        {
                            // The serial number occupies bytes 36–51 and the model bytes 52–83.
                            // Both are null-padded, and the padding is turned into spaces and
                            // trimmed.
                            int offSet = 36;
                            this.RequestTime = DateTime.Now;
                            BaseControllerParams param = new BaseControllerParams();
                            param.SerialNumber = BaseParseUtility.ReadASCII(buffer, ref offSet, 16).Replace('\0', ' ').Trim();
                            param.Model = BaseParseUtility.ReadASCII(buffer, ref offSet, 32).Replace('\0', ' ').Trim();
                            // Two raw model strings are both reported under the single name
                            // CU-DK402.
                            if (param.Model == "SELNETIX Serial Server" || param.Model == "SELNETIX DK402/202")
                            {
                                param.Model = "CU-DK402";
                            }

                            if (param.Model == "SELNETIX WT116")
                            {
                                // A serial number containing "G7" counts as G7 only when the two
                                // characters that start four from the end are "G7". For example,
                                // "AB12G7XY" gives Substring(4, 2) = "G7", while "G7AB1234" gives
                                // "12" and becomes OS-S7. A serial number without "G7" also
                                // becomes OS-S7.
                                if (param.SerialNumber.Contains("G7"))
                                {
                                    string mflag = param.SerialNumber.Substring(param.SerialNumber.Length - 4, 2);
                                    if (mflag == "G7")
                                    {
                                        param.Model = "G7";
                                        param.Icon = "path_g7";
                                    }
                                    else
                                    {
                                        param.Model = "OS-S7";
                                    }
                                }
                                else
                                {
                                    param.Model = "OS-S7";
                                }
                            }                     

                            // The network fields sit at fixed positions after the model: IP 84–87,
                            // mask 88–91, gateway 92–95 and MAC 96–101.
                            param.IP = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", buffer[84], buffer[85], buffer[86], buffer[87]);
                            param.SubMask = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", buffer[88], buffer[89], buffer[90], buffer[91]);
                            param.Gateway = string.Format("{0:D}.{1:D}.{2:D}.{3:D}", buffer[92], buffer[93], buffer[94], buffer[95]);
                            param.MAC = string.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}", buffer[96], buffer[97], buffer[98], buffer[99], buffer[100], buffer[101]);
                            OnReceivedNotify(new DevParamEventArgs(param));
                        }
                    }
                    catch (Exception e)
                    {
                        // The error is logged and the loop keeps receiving.
                        Log.WriteLog(string.Format("接收搜索控制器时异常 原因：{0}", e.Message), LogLevel.Error);
                    }
                }
            });
        }
    }
}
