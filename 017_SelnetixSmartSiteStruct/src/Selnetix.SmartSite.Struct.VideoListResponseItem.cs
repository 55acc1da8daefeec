/*
 * Describes one video device with name, serial, uid, project and paragraphs codes and names, and
 * hslUrl and rtmpUrl strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class VideoListResponseItem
    {
        public string deviceName { get; set; }
        public string deviceSerial { get; set; }
        public string hslUrl { get; set; }
        public string paragraphsCode { get; set; }
        public string paragraphsName { get; set; }
        public string projectCode { get; set; }
        public string projectName { get; set; }
        public string rtmpUrl { get; set; }
        public string uid { get; set; }
    }
}
