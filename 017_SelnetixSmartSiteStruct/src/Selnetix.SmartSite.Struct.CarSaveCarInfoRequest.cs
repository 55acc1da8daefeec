/*
 * Holds one vehicle's registration details as strings, plus two lists: plain strings under pocs,
 * and Video entries that each carry a name and two stream URLs.
 */
using System.Collections.Generic;

namespace Selnetix.SmartSite.Struct
{
    public class CarSaveCarInfoRequest
    {
        public string carNumber { get; set; }
        public string carType { get; set; }
        public string drivingLicense { get; set; }
        public string loadWeight { get; set; }
        public string manufactureDate { get; set; }
        public string model { get; set; }
        /// <summary>
        /// Neither list has an initializer, so both stay null until assigned.
        /// </summary>
        public List<string> pocs { get; set; }
        public string purpose { get; set; }
        public string registerDate { get; set; }
        public string registerPlace { get; set; }
        public List<Video> videos { get; set; }
    }
}
