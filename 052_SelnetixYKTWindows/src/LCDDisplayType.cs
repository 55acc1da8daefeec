/*
 * LCD display targets: Main is 0 and the default, Sub is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum LCDDisplayType
    {
        Main = 0,
        Sub = 1,
    }
}
