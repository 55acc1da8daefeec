/*
 * Two enums naming kinds of drag and kinds of drop handler; Unknown is value zero in each, so it
 * is the default for uninitialised fields.
 */
namespace Selnetix.CustomControl
{
    public enum DragType
    {
        Unknown,
        SearchDevice,
        TreeView,
        PersonnelTable
    }

    public enum DragDropHandlerType
    {
        Unknown,
        SearchDevice,
        BindCardInfo,
        Authorize,
        Move,
        AttendanceBind,
        PersonnelToTree,
        DeviceClient
    }
}
