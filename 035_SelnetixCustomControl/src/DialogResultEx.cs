/*
 * Lists the results a dialog can report; OK is the zero default.
 */
namespace Selnetix.CustomControl
{
    public enum DialogResultEx
    {
        OK,
        Cancel,
        Yes,
        NO,
        Ignore
    }
}
