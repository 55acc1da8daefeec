/*
 * Wraps environment device entries with status and msg strings; result is null unless it is set.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class EnvironmentParameterListResponse
    {
        public string msg { get; set; }
        public List<EnvironmentParameterListResponseItem> result { get; set; }
        public string status { get; set; }
    }
}
