/*
 * Sets up one point with its type, init value, and warning and alarm strings.
 */
namespace Selnetix.SmartSite.Struct
{
    public class HighSaveStartRequestItem
    {
        public string alarm { get; set; }
        public string init { get; set; }
        public string point { get; set; }
        public string pointType { get; set; }
        public string warning { get; set; }
    }
}
