/*
 * Contract exposing the current ModuleType plus Init and Dispose calls.
 */
namespace Selnetix.YKT.Windows
{
    public interface IModuleControl
    {
        ModuleType CurrentModuleType { get; }

        void Init();

        void Dispose();
    }
}
