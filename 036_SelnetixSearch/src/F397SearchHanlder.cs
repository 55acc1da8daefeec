/*
 * Defines the JSON shape of an F397 search reply and a searcher that listens on UDP port 14209;
 * the base constructor binds that port because Type is F397. Each datagram is decoded as ASCII
 * JSON into F397SearchInfo, turned into F397ControllerParams with the sender's address as its IP,
 * and raised through OnReceivedNotify. StartSearch comes from the base unchanged and sends
 * nothing.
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
    /// <summary>
    /// JsonHelper.ToObject fills these properties in Received, and F397ControllerParams.Create maps
    /// them onto the device parameters.
    /// </summary>
    public class F397SearchInfo
    {
        public string type { get; set; }
        public string version { get; set; }
        public string ip { get; set; }
        public string mac { get; set; }
        public string sn { get; set; }
    }

    public class F397SearchHanlder : BaseSearchHandler
    {
        /// <summary>
        /// F397搜索器
        /// </summary>
        public F397SearchHanlder() { }

        /// <summary>
        /// 命令包的字节数
        /// </summary>
        public const int BYTE_LENGTH = 174;

        /// <summary>
        /// 设备类型标志
        /// </summary>
        public const string TYPE = "AI16";

        public override SearchType Type
        {
            get { return SearchType.Selnetix_F397; }
        }

        public override IPAddress EndIP
        {
            get { return IPAddress.Broadcast; }
        }

        public override int ListenPort
        {
            get { return 14209; }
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
                        // Each datagram is decoded as ASCII text before JSON parsing.
                        string json = Encoding.ASCII.GetString(buffer);
                        F397SearchInfo info = JsonHelper.ToObject<F397SearchInfo>(json, typeof(F397SearchInfo));
                        // A null result skips the datagram. Exceptions from decoding or parsing
                        // are logged by the catch below, and the loop continues.
                        if (info != null)
                        {
                            F397ControllerParams cParam = F397ControllerParams.Create(info);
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
