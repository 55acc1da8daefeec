/*
 * GroupA is sent as 0x00 and GroupB as 0x01.
 */
namespace Selnetix.FC8800.Struct
{
    public enum GroupType
    {
        GroupA=0x00,
        GroupB=0x01
    }
}
