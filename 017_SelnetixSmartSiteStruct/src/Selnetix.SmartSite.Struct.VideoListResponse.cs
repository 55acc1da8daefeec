/*
 * Wraps video device entries with status and msg strings; result may be null.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class VideoListResponse
    {
        public string msg { get; set; }
        public List<VideoListResponseItem> result { get; set; }
        public string status { get; set; }
    }
}
