using Selnetix.Comm;
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Selnetix.Http
{
    /// <summary>
    /// 智慧工地平台 HTTP 客户端: 以 JSON 正文(UTF-8)提交 POST, 应答正文在线程池线程上交给回调。
    /// 请求失败时记日志并以 null 回调, 调用方把解析不出的应答当作连接失败。
    /// </summary>
    public class SmartSiteHttpHelper
    {
        /// <summary>
        /// POST 请求
        /// </summary>
        /// <param name="url">接口地址(含查询参数)</param>
        /// <param name="content">JSON 正文</param>
        /// <param name="resultAction">应答正文, 失败时为 null</param>
        public void Post(string url, string content, Action<string> resultAction)
        {
            Task.Run(() =>
            {
                string result = null;
                try
                {
                    using (WebClient client = new WebClient())
                    {
                        client.Encoding = Encoding.UTF8;
                        client.Headers[HttpRequestHeader.ContentType] = "application/json;charset=UTF-8";
                        result = client.UploadString(url, "POST", content ?? string.Empty);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("智慧工地平台请求失败 地址：{0} 原因：{1}", url, ex.Message), LogLevel.Error);
                }
                resultAction?.Invoke(result);
            });
        }
    }
}
