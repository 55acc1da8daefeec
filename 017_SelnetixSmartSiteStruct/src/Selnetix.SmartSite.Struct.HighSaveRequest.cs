/*
 * Groups point readings from one device under a project code and local time, with one item per
 * point.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class HighSaveRequest
    {
        public string deviceSerial { get; set; }
        public List<HighSaveRequestItem> items { get; set; }
        public string localTime { get; set; }
        public string projectCode { get; set; }
    }
}
