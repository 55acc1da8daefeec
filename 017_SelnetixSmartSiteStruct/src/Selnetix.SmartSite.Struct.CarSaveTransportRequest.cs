namespace Selnetix.SmartSite.Struct
{
    /// <summary>
    /// Report of a completed transport, with both its load and unload points.
    /// </summary>
    public class CarSaveTransportRequest
    {
        public string carNumber { get; set; }
        public string driver { get; set; }
        /// <summary>
        /// Duration and mileage are doubles and can hold fractional values.
        /// </summary>
        public double duration { get; set; }
        public string loadAddress { get; set; }
        public double loadCapacity { get; set; }
        public double loadLatitude { get; set; }
        public double loadLongitude { get; set; }
        public string loadTime { get; set; }
        public double mileage { get; set; }
        public string mobile { get; set; }
        public string projectName { get; set; }
        public string unloadAddress { get; set; }
        public double unloadLatitude { get; set; }
        public double unloadLongitude { get; set; }
        public string unloadTime { get; set; }
    }
}
