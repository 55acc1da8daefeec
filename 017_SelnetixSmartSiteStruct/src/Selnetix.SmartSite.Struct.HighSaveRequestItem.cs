/*
 * Holds one point's value and status, both as strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class HighSaveRequestItem
    {
        public string point { get; set; }
        public string status { get; set; }
        public string value { get; set; }
    }
}
