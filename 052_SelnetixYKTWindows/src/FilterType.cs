/*
 * Filter input kinds: Text is 0 and the default, then Enum and Time.
 */
namespace Selnetix.YKT.Windows
{
    public enum FilterType
    {
        Text = 0,
        Enum = 1,
        Time = 2,
    }
}
