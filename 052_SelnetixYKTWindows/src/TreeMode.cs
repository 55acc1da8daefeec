/*
 * Tree modes: None is 0 and the default, then Normal and Batches.
 */
namespace Selnetix.YKT.Windows
{
    public enum TreeMode
    {
        None = 0,
        Normal = 1,
        Batches = 2,
    }
}
