/*
 * Removal targets: All is 0 and the default, then five credential kinds numbered 1 to 5.
 */
namespace Selnetix.YKT.Windows
{
    public enum RemoveBackupNumber
    {
        All = 0,
        Finger = 1,
        Card = 2,
        Pwd = 3,
        Face = 4,
        Palmvein = 5,
    }
}
