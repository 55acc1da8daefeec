/*
 * Reply envelope mirroring the request: the command name, an int result_code, and result_data as a
 * Json.NET JObject, so callers read its fields by key.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;

namespace Selnetix.F396.Struct
{
    public class ResultJsonF396
    {
        [DataMember(Order = 0, IsRequired = true)]
        public string cmd
        {
            get;
            set;
        }
        [DataMember(Order = 1, IsRequired = true)]
        public int result_code
        {
            get;
            set;
        }
        [DataMember(Order = 2, IsRequired = false)]
        public JObject result_data
        {
            get;
            set;
        }
    }
}
