/*
 * CPU card binding choices numbered 0 to 2, so NewUser is the default.
 */
namespace Selnetix.YKT.Windows
{
    public enum CpuCardBindType
    {
        NewUser = 0,
        Modify = 1,
        OnlyMachine = 2,
    }
}
