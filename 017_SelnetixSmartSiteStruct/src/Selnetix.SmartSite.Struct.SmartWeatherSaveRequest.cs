/*
 * Holds one weather reading with all ten members as strings, so numeric parsing is left to whoever
 * reads them.
 */
namespace Selnetix.SmartSite.Struct
{
    public class SmartWeatherSaveRequest
    {
        public string LT { get; set; }
        public string NVH { get; set; }
        public string PM10 { get; set; }
        public string PM25 { get; set; }
        public string RH { get; set; }
        public string SP { get; set; }
        public string STN { get; set; }
        public string STP { get; set; }
        public string TEMP { get; set; }
        public string WD { get; set; }
    }
}
