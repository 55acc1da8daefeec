/*
 * Holds a parsed device reply: a protocol version, the request type, a sequence number, a result
 * code and message, and any payload kept as untyped JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selnetix.F398.Struct
{
    public class F395ResultJson
    {
        public string version { get; set; }
        /// <summary>
        /// 1.重置setting请求 reset_setting_req
        
        /// 2.设置语言请求   set_language_req   
        
        /// 3.设置配置请求   set_config_req   
        
        /// 4.获取配置请求   get_config_req
        
        /// 5.设置旧协议方案适配请求  set_adaptation_proto_req
        /// </summary>
        public string type { get; set; }
        public int seq { get; set; }

        public int code { get; set; }
        public string msg { get; set; }

        /// <summary>
        /// The payload stays a raw JObject, so each request type can read its own fields from it
        /// without a dedicated class.
        /// </summary>
        public JObject Data { get; set; }
    }
}
