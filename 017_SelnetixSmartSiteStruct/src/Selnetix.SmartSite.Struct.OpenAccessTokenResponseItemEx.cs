/*
 * Holds the same token and expireTime pair, plus a DateTime member named DTime.
 */
using System;

namespace Selnetix.SmartSite.Struct
{
    public class OpenAccessTokenResponseItemEx
    {
        public string accessToken { get; set; }
        public long expireTime { get; set; }

        public DateTime DTime { get; set; }
    }


}
