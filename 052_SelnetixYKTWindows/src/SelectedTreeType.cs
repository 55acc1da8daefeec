/*
 * Selected tree kinds: Device is 0 and the default, Personnel is 1.
 */
namespace Selnetix.YKT.Windows
{
    public enum SelectedTreeType
    {
        Device = 0,
        Personnel = 1,
    }
}
