using Selnetix.Comm;

namespace Selnetix.SmartSite.Struct
{
    /// <summary>
    /// Requests an access token using the app key.
    /// </summary>
    public class OpenAccessTokenRequest : IStructSerializable
    {
        public string appKey { get; set; }
    }
}
