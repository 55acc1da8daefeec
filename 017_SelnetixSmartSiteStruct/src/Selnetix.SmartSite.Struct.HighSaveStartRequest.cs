/*
 * Describes a device start with its project, type details and per-point item list. jcTime and
 * scTime are ints, and this class leaves their unit open.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class HighSaveStartRequest
    {
        public string deviceSerial { get; set; }
        public string deviceType { get; set; }
        public string deviceTypeCode { get; set; }
        public List<HighSaveStartRequestItem> items { get; set; }
        public int jcTime { get; set; }
        public string localTime { get; set; }
        public string projectCode { get; set; }
        public int scTime { get; set; }
    }
}
