/*
 * LCD statistics time modes: Today is 0 and the default, Diy is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum LCDStatisticsTimeMode
    {
        Today = 0,
        Diy = 1,
    }
}
