/*
 * Holds an appKey with status and msg strings, and a list of token entries that is null unless
 * set.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class OpenAccessTokenResponse
    {
        public string appKey { get; set; }
        public string msg { get; set; }
        public List<OpenAccessTokenResponseItem> result { get; set; }
        public string status { get; set; }
    }
}
