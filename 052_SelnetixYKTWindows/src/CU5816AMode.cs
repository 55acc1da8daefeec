/*
 * Two operating modes: Lift is 0, the default, and Locker is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum CU5816AMode
    {
        Lift = 0,
        Locker = 1,
    }
}
