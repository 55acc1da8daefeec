/*
 * ValidataType input-check kinds, with None as the default, plus a separate WordMode enum.
 */
namespace Selnetix.CustomControl
{
    public enum ValidataType
    {
        None,
        IP,
        SubNetMask,
        MAC,
        Numeric,
        NumericStr,
        SNumeric,
        Float
    }



    public enum WordMode
    {
        Unknown,
        GoToWork,
        Overtime,
        Recess
    }


}
