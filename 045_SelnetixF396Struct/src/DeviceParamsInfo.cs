/*
 * Gathers a device's settings, all held as strings, plus nested admin password and LED objects.
 * The constructor creates both nested objects so they can be filled at once. adminPwd carries
 * Json.NET's JsonIgnore, so it is skipped when the object is serialized and stays as constructed
 * when JSON is read into it.
 */
using Newtonsoft.Json;

namespace Selnetix.F396.Struct
{
    /// <summary>
    /// Old and new admin password pair, held in DeviceParamsInfo.adminPwd; both are plain strings
    /// with no check between them.
    /// </summary>
    public class AdminPwd
    {
        public string oldPwd
        {
            get;
            set;
        }
        public string newPwd
        {
            get;
            set;
        }

    }
    public class DeviceParamsInfo
    {
        public DeviceParamsInfo()
        {
           this.adminPwd=new AdminPwd();
           this.brightLed=new BrightLed();
        }
        public string devName
        {
            get;
            set;
        }
        public string wiegandType
        {
            get;
            set;
        }
        public string serverHost
        {
            get;
            set;
        }
        /// <summary>
        /// Ports are strings like every setting here, so no numeric range is checked.
        /// </summary>
        public string serverPort
        {
            get;
            set;
        }
        public string pushServerHost
        {
            get;
            set;
        }
        public string pushServerPort
        {
            get;
            set;
        }
        public string pushEnable
        {
            get;
            set;
        }
         public string interval
        {
            get;
            set;
        }
        public string language
        {
            get;
            set;
        }
        public string volume
        {
            get;
            set;
        }
        public string antiPass
        {
            get;
            set;
        }
        public string openDoorDelay
        {
            get;
            set;
        }
        public string tamperAlarm
        {
            get;
            set;
        }
        public string alarmDelay
        {
            get;
            set;
        }
        public string reverifyTime
        {
            get;
            set;
        }
        public string screensaversTime
        {
            get;
            set;
        }
        public string sleepTime
        {
            get;
            set;
        }
        public string verifyMode
        {
            get;
            set;
        }

        public string living
        {
            get;
            set;
        }
        [JsonIgnore]
        public AdminPwd adminPwd
        {
            get;
            set;
        }
        /// <summary>
        /// Unlike adminPwd, brightLed has no JsonIgnore and is serialized with the other settings.
        /// </summary>
        public BrightLed brightLed
        {
            get;
            set;
        }
    }
}
