/*
 * Categories of message box, with Hint as the zero default.
 */
namespace Selnetix.CustomControl
{
    public enum MessageBoxType
    {
        Hint,
        Help,
        Error,
        Warning
    }
}
