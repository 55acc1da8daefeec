/*
 * Single-member enum; Department is 0, so it is also the default value.
 */
namespace Selnetix.YKT.Windows
{
    public enum CpuCardCreateType
    {
        Department = 0,
    }
}
