/*
 * Holds the appKey string for an access-token request.
 */
namespace Selnetix.SmartSite.Struct
{
    public class OpenAccessTokenRequest
    {
        public string appKey { get; set; }
    }
}
