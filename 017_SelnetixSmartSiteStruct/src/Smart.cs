/*
 * Defines a response envelope with a status code, a message and an optional JObject result.
 * Extension methods classify a ResultCodeSmartSite as success or error.
 */
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;


namespace Selnetix.SmartSite.Struct
{
    public class ResultJsonSmartSite
    {
        [DataMember(Order = 0, IsRequired = true)]
        public ResultCodeSmartSite status { get; set; }

        [DataMember(Order = 1, IsRequired = true)]
        public string msg { get; set; }

        [DataMember(Order = 2, IsRequired = false)]
        public JObject result { get; set; }
    }

    public static class SmartResultCodeHelper
    {
        public const int  OK_FIX = 0;
        public const int ERROR_FIX = 0;

        /// <summary>
        /// Returns true only for OK, which is 0; every negative code, such as TokenError, gives
        /// false.
        /// </summary>
        public static bool IsOK(this ResultCodeSmartSite pwResultCode)
        {
            return pwResultCode == ResultCodeSmartSite.OK;
        }

        /// <summary>
        /// Negates IsOK, so any value other than OK counts as an error, including a number cast
        /// into the enum that has no named member.
        /// </summary>
        public static bool IsError(this ResultCodeSmartSite pwResultCode)
        {
            return !pwResultCode.IsOK();
        }
    }
}
