/*
 * Login kinds; Unknown is -1, below the positive real values.
 */
namespace Selnetix.YKT.Comm
{
    public enum YKTLoginType
    {
        Unknown = -1,
        YKT = 1,
        MelnoNex = 2
    }
}
