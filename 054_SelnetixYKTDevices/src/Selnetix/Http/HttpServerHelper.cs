using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Selnetix.Comm;

namespace Selnetix.Http
{
    /// <summary>
    /// F398 过闸记录回调参数: 发送记录的设备 IP 和表单字段
    /// </summary>
    public class F398FaceRecordArgs : EventArgs
    {
        public F398FaceRecordArgs(string ip, Dictionary<string, string> data)
        {
            IP = ip;
            Data = data;
        }

        /// <summary>
        /// 设备 IP
        /// </summary>
        public string IP { get; private set; }

        /// <summary>
        /// 表单字段(personID, ts, passType, name, photo, visitor, code, idPhoto …)
        /// </summary>
        public Dictionary<string, string> Data { get; private set; }
    }

    public delegate void F398FaceRecordHandler(F398FaceRecordArgs e);

    /// <summary>
    /// F396 记录回调参数: 发送记录的设备 IP 和请求正文(JSON)
    /// </summary>
    public class F396FaceRecordArgs : EventArgs
    {
        public F396FaceRecordArgs(string ip, string data)
        {
            IP = ip;
            Data = data;
        }

        /// <summary>
        /// 设备 IP
        /// </summary>
        public string IP { get; private set; }

        /// <summary>
        /// 请求正文
        /// </summary>
        public string Data { get; private set; }
    }

    public delegate void F396FaceRecordHandler(F396FaceRecordArgs e);

    /// <summary>
    /// 接收设备推送的 HTTP 服务: 在本机 IP 的端口上监听, 每个请求的正文交给 OnRequest,
    /// 然后以 200 应答。Url 是设备要回调的地址(http://本机IP:端口/)。
    /// </summary>
    public abstract class BaseHttpServerHelper
    {
        private HttpListener m_HttpListener;

        protected BaseHttpServerHelper(int port)
        {
            // Url is set here from the default port, so it can be read before Start. Start
            // overwrites it with the port actually used.
            Url = string.Format("http://{0}:{1}/", NetHelper.GetIP(), port);
        }

        /// <summary>
        /// 回调地址
        /// </summary>
        public string Url { get; private set; }

        /// <summary>
        /// 在 port 上开始监听
        /// </summary>
        public void Start(int port)
        {
            try
            {
                // The listener prefix and the Url that devices call back to come from the same IP
                // and port, so they always match. Any failure in this block, such as the listener
                // refusing the prefix, is only logged, and the server does not listen.
                Url = string.Format("http://{0}:{1}/", NetHelper.GetIP(), port);
                m_HttpListener = new HttpListener();
                m_HttpListener.Prefixes.Add(Url);
                m_HttpListener.Start();
                // Starts the accept loop; each ProcessRequest call queues the next accept.
                m_HttpListener.BeginGetContext(ProcessRequest, null);
            }
            catch (Exception ex)
            {
                Log.WriteLog("启动Http服务时异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// 停止监听
        /// </summary>
        public void Stop()
        {
            try
            {
                // Stop does nothing if Start has never created the listener.
                if (m_HttpListener != null)
                {
                    m_HttpListener.Stop();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("停止Http服务时异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        private void ProcessRequest(IAsyncResult result)
        {
            HttpListenerContext context = null;
            try
            {
                //重设成待连接状态
                m_HttpListener.BeginGetContext(ProcessRequest, null);
                // The next accept is queued above, before this request is finished. Later devices
                // can then connect while this one is handled, and an exception here does not end
                // the loop.
                context = m_HttpListener.EndGetContext(result);
                string body;
                // The body is decoded as UTF-8 whatever charset the request declares.
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                // OnRequest, and so the event subscribers it calls, runs on the thread of the
                // listener's callback. An exception a handler throws is caught below and logged.
                OnRequest(context.Request.RemoteEndPoint.Address.ToString(), body);
            }
            catch (Exception ex)
            {
                Log.WriteLog("HttpServer ProcessRequest 异常 原因：" + ex.Message, LogLevel.Error);
            }
            finally
            {
                // context is null only when EndGetContext itself failed. Otherwise the device
                // always gets a 200 and a closed response, even when reading the body or OnRequest
                // failed.
                if (context != null)
                {
                    try
                    {
                        context.Response.StatusCode = 200;
                        context.Response.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// 处理一个请求的正文
        /// </summary>
        protected abstract void OnRequest(string ip, string body);
    }

    /// <summary>
    /// F395~F398 过闸记录推送服务: 设备把记录以表单(key=value&amp;…)提交到 Url
    /// </summary>
    public class HttpServerHelper : BaseHttpServerHelper
    {
        private static HttpServerHelper m_Single;

        /// <summary>
        /// 单例(默认端口 8091, Start 时按实际端口更新 Url)
        /// </summary>
        public static HttpServerHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new HttpServerHelper();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// The only instance comes from Single; 8091 sets only the initial Url.
        /// </summary>
        private HttpServerHelper() : base(8091)
        {
        }

        /// <summary>
        /// 收到过闸记录
        /// </summary>
        public event F398FaceRecordHandler F398FaceRecordNotify;

        protected override void OnRequest(string ip, string body)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            // Decodes an application/x-www-form-urlencoded body. Pairs are split on '&' and empty
            // pairs are skipped; a pair without '=' becomes a key with an empty value. '+' becomes
            // a space before percent-decoding, and a repeated key keeps its last value. Example:
            // "passType=1&name=a+b%21" gives passType "1" and name "a b!".
            foreach (string pair in body.Split('&'))
            {
                if (string.IsNullOrEmpty(pair))
                {
                    continue;
                }
                int index = pair.IndexOf('=');
                string key = index < 0 ? pair : pair.Substring(0, index);
                string value = index < 0 ? string.Empty : pair.Substring(index + 1);
                data[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
            }
            F398FaceRecordNotify?.Invoke(new F398FaceRecordArgs(ip, data));
        }
    }

    /// <summary>
    /// F396 记录推送服务: 设备把记录以 JSON 正文提交到 Url
    /// </summary>
    public class HttpServerHelperF396 : BaseHttpServerHelper
    {
        private static HttpServerHelperF396 m_Single;

        /// <summary>
        /// 单例(默认端口 9001, Start 时按实际端口更新 Url)
        /// </summary>
        public static HttpServerHelperF396 Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new HttpServerHelperF396();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Same singleton pattern as HttpServerHelper, with 9001 as the initial port.
        /// </summary>
        private HttpServerHelperF396() : base(9001)
        {
        }

        /// <summary>
        /// 收到记录
        /// </summary>
        public event F396FaceRecordHandler F396FaceRecordNotify;

        protected override void OnRequest(string ip, string body)
        {
            // The body is passed on unparsed, so subscribers decode the JSON themselves.
            F396FaceRecordNotify?.Invoke(new F396FaceRecordArgs(ip, body));
        }
    }
}
