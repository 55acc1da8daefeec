/*
 * Pairs an access token string with an expireTime stored as a long.
 */
namespace Selnetix.SmartSite.Struct
{
    public class OpenAccessTokenResponseItem
    {
        public string accessToken { get; set; }
        public long expireTime { get; set; }
    }
}
