/*
 * Operation progress states numbered 0 to 6; Unknown is 0 and the default.
 */
namespace Selnetix.YKT.Windows
{
    public enum OperatorType
    {
        Unknown = 0,
        Wait = 1,
        InProcessOf = 2,
        Stop = 3,
        Finish = 4,
        Error = 5,
        WriteDB = 6,
    }
}
