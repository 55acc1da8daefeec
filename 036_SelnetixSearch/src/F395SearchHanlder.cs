/*
 * Discovers F395 devices by listening on UDP port 13209; the base constructor binds that port
 * because Type is F395. Each datagram is decoded as ASCII JSON into F395SearchInfo, turned into
 * F395ControllerParams and raised through OnReceivedNotify. StartSearch is inherited from the
 * base, whose body is empty, so this searcher sends no request and only listens.
 */
using Selnetix.Comm;
using Selnetix.Config;
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Selnetix.Search
{
    public class F395SearchHanlder : BaseSearchHandler
    {
        /// <summary>
        /// F395搜索器
        /// </summary>
        public F395SearchHanlder() { }

        /// <summary>
        /// 命令包的字节数
        /// </summary>
        public const int BYTE_LENGTH = 174;

        /// <summary>
        /// 设备类型标志
        /// </summary>
        public const string TYPE = "AI100";

        public override SearchType Type
        {
            get { return SearchType.Selnetix_F395; }
        }

        public override IPAddress EndIP
        {
            get { return IPAddress.Broadcast; }
        }

        public override int ListenPort
        {
            get { return 13209; }
        }

        protected override int Port
        {
            get
            {
                return ListenPort;
            }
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
                        string json = Encoding.ASCII.GetString(buffer);
                        F395SearchInfo info = JsonHelper.ToObject<F395SearchInfo>(json, typeof(F395SearchInfo));
                        // A null result skips the datagram. Exceptions from decoding or parsing
                        // are logged by the catch below, and the loop continues.
                        if (info != null)
                        {
                            F395ControllerParams cParam = F395ControllerParams.Create(info);
                            // The IP given in the JSON is replaced by the address the datagram
                            // actually came from, which Receive stored in p.
                            cParam.IP = p.Address.ToString();
                            OnReceivedNotify(new DevParamEventArgs(cParam));
                        }
                    }
                    catch (Exception e)
                    {
                        Log.WriteLog(string.Format("接收搜索控制器时异常 原因：{0}", e.Message), LogLevel.Error);
                    }
                }
            });
        }
    }
}
