/*
 * One log entry: user id, time and mode fields as strings, a float temperature, and logPhoto as a
 * string. Time is never parsed here, and temperature is 0 when left unset.
 */
namespace Selnetix.F396.Struct
{
    public class LogDataInfo
    {
        public string userId
        {
            get;
            set;
        }
        public string time
        {
            get;
            set;
        }
        public string verifyMode
        {
            get;
            set;
        }
        public string ioMode
        {
            get;
            set;
        }
        public string inOut
        {
            get;
            set;
        }
        public string doorMode
        {
            get;
            set;
        }
        public float temperature
        {
            get;
            set;
        }
        public string logPhoto
        {
            get;
            set;
        }
    }
}
