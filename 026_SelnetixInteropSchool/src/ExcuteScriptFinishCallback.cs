/*
 * Declares a delegate type that takes no arguments and returns nothing.
 */
namespace Selnetix.Interop.School
{
    public delegate void ExcuteScriptFinishCallback();
}
