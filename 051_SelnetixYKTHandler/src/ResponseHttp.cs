/*
 * Uniform reply envelope with a numeric status, a text message and an arbitrary data payload.
 * Create takes the status from the result code's integer value and the message from
 * LanguageManager for that code, leaving data null unless a payload is passed.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Text;

namespace Selnetix.YKT.Handler
{
    [Serializable]
    public class ResponseHttp
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 信息
        /// </summary>
        public string msg { get; set; }
        /// <summary>
        /// 数据
        /// </summary>
        public object data { get; set; }
        public static ResponseHttp Create(YKTResultCode resultCode, object m_data = null)
        {
            ResponseHttp resHttp = new ResponseHttp()
            {
                status = (int)resultCode,
                msg = LanguageManager.GetString(resultCode),
                data = m_data
            };
            return resHttp;
        }

    }
}
