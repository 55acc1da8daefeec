/*
 * Contract exposing a single PrivilegeType value through the Privilege property.
 */
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public interface IPrivilege
    {
        PrivilegeType Privilege { get; }
    }
}
