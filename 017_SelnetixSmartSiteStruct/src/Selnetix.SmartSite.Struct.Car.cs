/*
 * Holds one vehicle alarm report: plate, alarm type, content, address, a local time string, and
 * latitude and longitude as doubles.
 */
namespace Selnetix.SmartSite.Struct
{
    public class CarSaveAlarmRequest
    {
        public string address { get; set; }
        public string alarmType { get; set; }
        public string carNumber { get; set; }
        public string content { get; set; }
        public double latitude { get; set; }
        public string localTime { get; set; }
        public double longitude { get; set; }
    }
}
