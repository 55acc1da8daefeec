/*
 * Reports a device stopping within a project, with status and local time as strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class HighSaveStopRequest
    {
        public string deviceSerial { get; set; }
        public string localTime { get; set; }
        public string projectCode { get; set; }
        public string status { get; set; }
    }
}
