/*
 * Holds one reading from a monitoring device: serial and type details, a battery value, position
 * and local time, and measurement groups under the jgndy, qjy, wyj and zxy prefixes.
 */
namespace Selnetix.SmartSite.Struct
{
    public class DeepSaveRequest
    {
        /// <summary>
        /// batVol is an int, so any fractional value is lost before it is assigned.
        /// </summary>
        public int batVol { get; set; }
        public string deviceSerial { get; set; }
        public string deviceType { get; set; }
        public string deviceTypeCode { get; set; }
        public double jgndyConvergence { get; set; }
        public double jgndyPile { get; set; }
        public double latitude { get; set; }
        public string localTime { get; set; }
        public double longitude { get; set; }
        public double qjyDipangleX { get; set; }
        public double qjyDipangleY { get; set; }
        public double qjyTemp { get; set; }
        public double wyjDirftX { get; set; }
        public double wyjDirftY { get; set; }
        public double wyjTemp { get; set; }
        /// <summary>
        /// zxyInclinometer is a string, while every zxy reading and resistance below it is a
        /// double.
        /// </summary>
        public string zxyInclinometer { get; set; }
        /// <summary>
        /// The zxy readings and resistances are four fixed numbered slots each, not lists, so there
        /// is no place for a fifth value.
        /// </summary>
        public double zxyReading1 { get; set; }
        public double zxyReading2 { get; set; }
        public double zxyReading3 { get; set; }
        public double zxyReading4 { get; set; }
        public double zxyResistance1 { get; set; }
        public double zxyResistance2 { get; set; }
        public double zxyResistance3 { get; set; }
        public double zxyResistance4 { get; set; }
    }
}
