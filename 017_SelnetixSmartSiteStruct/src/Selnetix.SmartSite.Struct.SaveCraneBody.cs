/*
 * Holds one crane record in which every member is a string. The timestamp is split into separate
 * Year, Mouth, Day, Hour, Minute and Second parts, and the caller must parse any numbers.
 */
namespace Selnetix.SmartSite.Struct
{
    public class SaveCraneBody
    {
        /// <summary>
        /// Flag and status members are also free text, so this class enforces no set of allowed
        /// values.
        /// </summary>
        public string AlertFlag { get; set; }
        public string Amplitude { get; set; }
        public string AngleX { get; set; }
        public string AngleY { get; set; }
        public string Card { get; set; }
        public string Craneno { get; set; }
        public string CurrentRate { get; set; }
        public string Day { get; set; }
        /// <summary>
        /// These coordinates are strings, while the other request classes store latitude and
        /// longitude as doubles.
        /// </summary>
        public string GeoCoordinateX { get; set; }
        public string GeoCoordinateY { get; set; }
        public string Heavy { get; set; }
        public string Height { get; set; }
        public string Hour { get; set; }
        public string Minute { get; set; }
        public string Mouth { get; set; }
        public string PowerStatu { get; set; }
        public string Reserve { get; set; }
        public string Rotary { get; set; }
        public string SafeWeight { get; set; }
        public string Safetorque { get; set; }
        public string Second { get; set; }
        public string SensorStatus { get; set; }
        public string WarnType { get; set; }
        public string WindSpeed { get; set; }
        public string Year { get; set; }
    }
}
