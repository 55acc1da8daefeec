/*
 * Holds a mode string plus start and end strings, the three values of DeviceParamsInfo.brightLed.
 */
namespace Selnetix.F396.Struct
{
    public class BrightLed
    {
        public string mode
        {
            get;
            set;
        }
        public string start
        {
            get;
            set;
        }
        public string end
        {
            get;
            set;
        }
    }
}
