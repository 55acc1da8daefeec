namespace Selnetix.SmartSite.Struct
{
    /// <summary>
    /// Holds one vehicle position and engine telemetry sample. The only numeric members are
    /// gasPressure, latitude, statusSpan and workSpan, so the caller formats every other reading as
    /// text.
    /// </summary>
    public class CarSaveLocationRequest
    {
        public string address { get; set; }
        public string ambientTemp { get; set; }
        public string averageGas { get; set; }
        public string batteryVoltage { get; set; }
        public string carNumber { get; set; }
        public string engineOilTemp { get; set; }
        public string engineRunning { get; set; }
        public string engineSpeed { get; set; }
        public double gasPressure { get; set; }
        public string instantGas { get; set; }
        public string intakePressure { get; set; }
        public string intakeTemp { get; set; }
        public double latitude { get; set; }
        public string localTime { get; set; }
        public string longitude { get; set; }
        public string oilPressure { get; set; }
        public string skyPressure { get; set; }
        public string speed { get; set; }
        public string status { get; set; }
        /// <summary>
        /// statusSpan and workSpan are longs, and this class does not fix their unit.
        /// </summary>
        public long statusSpan { get; set; }
        public string throttleOpening { get; set; }
        public string totalGas { get; set; }
        public string totalMileage { get; set; }
        public string waterTemp { get; set; }
        public long workSpan { get; set; }
    }
}
