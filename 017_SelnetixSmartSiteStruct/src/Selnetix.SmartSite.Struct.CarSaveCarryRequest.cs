/*
 * Records one haul by a vehicle: driver and mobile, task, transport and project identifiers,
 * status, load point with coordinates and time, and distance, duration and capacity figures.
 */
namespace Selnetix.SmartSite.Struct
{
    public class CarSaveCarryRequest
    {
        public string carNumber { get; set; }
        public string driver { get; set; }
        public double duration { get; set; }
        /// <summary>
        /// Times are plain strings, so this class enforces no format.
        /// </summary>
        public string issueTime { get; set; }
        public string loadAddress { get; set; }
        public double loadCapacity { get; set; }
        public double loadLatitude { get; set; }
        public double loadLongitude { get; set; }
        public string loadTime { get; set; }
        public double mileage { get; set; }
        public string mobile { get; set; }
        public string projectName { get; set; }
        public double remainingMileage { get; set; }
        /// <summary>
        /// roundtripNo is the only integer member; the other figures are doubles, so they can hold
        /// fractions.
        /// </summary>
        public int roundtripNo { get; set; }
        public string status { get; set; }
        public string taskNo { get; set; }
        public string transportNo { get; set; }
    }
}
