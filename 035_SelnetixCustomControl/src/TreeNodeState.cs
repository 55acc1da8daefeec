/*
 * State values for tree nodes, with Unknown as the zero default.
 */
namespace Selnetix.CustomControl
{
    public enum TreeNodeState
    {
        Unknown,
        Online,
        Offline,
        Alarm,
        Urgent
    }


}
