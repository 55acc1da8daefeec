/*
 * Function modes numbered 1 to 3; no member has the default value 0.
 */
namespace Selnetix.YKT.Windows
{
    public enum FunctionMode
    {
        Normal = 1,
        God = 2,
        Diy = 3,
    }
}
