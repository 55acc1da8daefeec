/*
 * Wraps person entries with status and msg strings; result is null unless it is set.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class LabourPersonListResponse
    {
        public string msg { get; set; }
        public List<LabourPersonListResponseItem> result { get; set; }
        public string status { get; set; }
    }
}
