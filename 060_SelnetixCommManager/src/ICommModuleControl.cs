/*
 * Contract for a communication module that reports its type and has Init and Dispose calls.
 */
namespace Selnetix.CommManager
{
    public interface ICommModuleControl
    {
        CommModuleType CurrentModuleType { get; }
        void Init();
        void Dispose();
    }
}
