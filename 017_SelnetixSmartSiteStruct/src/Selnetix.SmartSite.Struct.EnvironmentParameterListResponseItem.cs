/*
 * Describes one environment device: name and serial, project and paragraphs codes with their
 * names, coordinates as doubles, and localTime and startDate as strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class EnvironmentParameterListResponseItem
    {
        public string deviceName { get; set; }
        public string deviceSerial { get; set; }
        public double latitude { get; set; }
        public string localTime { get; set; }
        public double longitude { get; set; }
        public string paragraphsCode { get; set; }
        public string paragraphsName { get; set; }
        public string projectCode { get; set; }
        public string projectName { get; set; }
        public string startDate { get; set; }
    }
}
