/*
 * Holds only status and msg strings, with no result payload.
 */
namespace Selnetix.SmartSite.Struct
{
    public class UssResponse
    {
        public string msg { get; set; }
        public string status { get; set; }
    }
}
