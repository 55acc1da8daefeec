/*
 * Holds app_type, operation_type and a data_body payload, each as a plain string.
 */
namespace Selnetix.SmartSite.Struct
{
    public class SmartCraneSaveRequest
    {
        public string app_type { get; set; }
        public string data_body { get; set; }
        public string operation_type { get; set; }
    }
}
