using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Selnetix.Http
{
    /// <summary>
    /// HTTP 客户端: 调用设备的 Web 接口(F395~F398 人脸终端)。参数取自匿名对象的公共属性,
    /// GET 拼在地址后, POST 按表单(application/x-www-form-urlencoded)提交; 应答正文按 UTF-8
    /// 读出后交给 success, 请求失败交给 failed。两个回调都在线程池线程上执行。
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// GET 请求
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <param name="param">参数对象(匿名对象), 可为 null</param>
        /// <param name="success">应答正文</param>
        /// <param name="failed">请求异常</param>
        public void Get(string url, object param, Action<string> success, Action<WebException> failed = null)
        {
            NameValueCollection values = ToValues(param);
            StringBuilder query = new StringBuilder();
            foreach (string key in values.AllKeys)
            {
                query.Append(query.Length == 0 ? "" : "&").Append(Uri.EscapeDataString(key)).Append('=').Append(Uri.EscapeDataString(values[key]));
            }
            string target = query.Length == 0 ? url : url + (url.Contains("?") ? "&" : "?") + query;
            Send(client => client.DownloadString(target), success, failed);
        }

        /// <summary>
        /// POST 请求(表单)
        /// </summary>
        /// <param name="url">接口地址</param>
        /// <param name="param">参数对象(匿名对象), 可为 null</param>
        /// <param name="success">应答正文</param>
        /// <param name="failed">请求异常</param>
        public void Post(string url, object param, Action<string> success, Action<WebException> failed = null)
        {
            NameValueCollection values = ToValues(param);
            Send(client => Encoding.UTF8.GetString(client.UploadValues(url, "POST", values)), success, failed);
        }

        private static void Send(Func<WebClient, string> request, Action<string> success, Action<WebException> failed)
        {
            Task.Run(() =>
            {
                string result;
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        result = request(client);
                    }
                }
                catch (Exception ex)
                {
                    // A bad address (UriFormatException and the like) is reported the same way as
                    // a failed request.
                    failed?.Invoke(ex as WebException ?? new WebException(ex.Message, ex));
                    return;
                }
                success?.Invoke(result);
            });
        }

        private static NameValueCollection ToValues(object param)
        {
            NameValueCollection values = new NameValueCollection();
            if (param != null)
            {
                foreach (var property in param.GetType().GetProperties())
                {
                    values.Add(property.Name, Convert.ToString(property.GetValue(param, null), CultureInfo.InvariantCulture) ?? string.Empty);
                }
            }
            return values;
        }
    }
}
