/*
 * Lists the kinds of business operation, with Unknown as the zero default.
 */
namespace Selnetix.CustomControl
{
    public enum BusinessType
    {
        Unknown,
        Add,
        Delete,
        Modify,
        View
    }
}
