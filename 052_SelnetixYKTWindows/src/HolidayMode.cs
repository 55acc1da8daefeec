/*
 * Three holiday modes numbered 1 to 3; no member has the default value 0.
 */
namespace Selnetix.YKT.Windows
{
    public enum HolidayMode
    {
        Mode1 = 1,
        Mode2 = 2,
        Mode3 = 3,
    }
}
