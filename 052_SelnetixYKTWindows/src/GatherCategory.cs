/*
 * Gather target kinds: None is 0 and the default, then Device and Door.
 */
namespace Selnetix.YKT.Windows
{
    public enum GatherCategory
    {
        None = 0,
        Device = 1,
        Door = 2,
    }
}
