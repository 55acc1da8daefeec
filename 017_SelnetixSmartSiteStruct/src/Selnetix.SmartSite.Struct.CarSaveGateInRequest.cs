/*
 * Records a vehicle entering through a gate, with gate, park, operator, photo and time details.
 */
namespace Selnetix.SmartSite.Struct
{
    public class CarSaveGateInRequest
    {
        public string carNumber { get; set; }
        public string carType { get; set; }
        public string gate { get; set; }
        public string gateId { get; set; }
        public string localTime { get; set; }
        /// <summary>
        /// Called operator1 because operator is a reserved word in C#.
        /// </summary>
        public string operator1 { get; set; }
        public double park { get; set; }
        public double parkId { get; set; }
        public string photo { get; set; }
    }
}
