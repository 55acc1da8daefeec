/*
 * Contract exposing a tree ObjectType plus Init and Exit lifecycle calls.
 */
using Selnetix.DataStructure;

namespace Selnetix.YKT.Windows
{
    public interface IBindingControl
    {
        ObjectType TreeType { get; }

        void Init();

        void Exit();
    }
}
