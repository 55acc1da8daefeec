/*
 * LCD statistics modes: None is 0 and the default, History is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum LCDStatisticsMode
    {
        None = 0,
        History = 1,
    }
}
