/*
 * Application modules numbered 1 to 6, with Unknown set to -1; the value 0 has no member.
 */
namespace Selnetix.YKT.Windows
{
    public enum ModuleType
    {
        Unknown = -1,
        ApplicationScene = 1,
        DeviceManager = 2,
        PersonnelManager = 3,
        AuthorityManager = 4,
        MonitorManager = 5,
        AttendanceManager = 6,
    }
}
