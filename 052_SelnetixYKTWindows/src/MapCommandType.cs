/*
 * Door commands numbered 1 to 5; no member has the default value 0.
 */
namespace Selnetix.YKT.Windows
{
    public enum MapCommandType
    {
        OpenDoor = 1,
        CloseDoor = 2,
        NormallyOpen = 3,
        Lock = 4,
        Unlock = 5,
    }
}
