/*
 * Names one video and holds its HLS and RTMP stream URL strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class Video
    {
        public string hlsUrl { get; set; }

        public string name { get; set; }

        public string rtmpUrl { get; set; }
    }
}
