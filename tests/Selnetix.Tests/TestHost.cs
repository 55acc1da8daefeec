using System.Runtime.CompilerServices;
using System.Threading;

namespace System.Runtime.CompilerServices
{
    /// <summary>net48 does not declare it; the compiler honours this declaration.</summary>
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Selnetix.Tests
{
    static class TestHost
    {
        /// <summary>
        /// The listeners and managers under test keep pool threads busy, and Mono's pool adds threads
        /// slowly: a later test's socket callbacks then wait minutes. The pool starts wide for every test.
        /// </summary>
        [ModuleInitializer]
        internal static void WidenThreadPool() => ThreadPool.SetMinThreads(128, 128);
    }
}
