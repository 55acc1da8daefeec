/*
 * Operation tags Add, Modify, Delete and Query, numbered 0 to 3, so Add is the default.
 */
namespace Selnetix.YKT.Windows
{
    public enum OperatorTag
    {
        Add = 0,
        Modify = 1,
        Delete = 2,
        Query = 3,
    }
}
