/*
 * Runs inside the watchdog process. The process count includes this watchdog itself, so any count
 * above 1 means another watchdog is already running; in that case it logs a warning and does
 * nothing. Otherwise it starts a foreground ProcessKeeper for the watched program. The keeper uses
 * the program's file name without extension as the process name and passes no arguments.
 */
using Selnetix.Comm;
using System.Diagnostics;
using System.IO;

namespace Selnetix.WatchDogLib
{
    /// <summary>
    /// 在看门狗程序里运行：看护给定路径的程序，它不在运行时重新启动它
    /// </summary>
    public class ApplicationWatcher
    {
        /// <param name="applicationPath">被看护程序的路径</param>
        /// <param name="watchdogAppName">看门狗程序自己的进程名</param>
        /// <param name="interval">查看间隔（毫秒）</param>
        public ApplicationWatcher(string applicationPath, string watchdogAppName, int interval)
        {
            // 已有另一个看门狗在运行时，本看门狗不再看护
            if (Process.GetProcessesByName(watchdogAppName).Length > 1)
            {
                Log.WriteLog("看门狗程序已在运行", LogLevel.Warn);
                return;
            }
            // 前台线程：Main 返回后看门狗进程靠它继续运行
            new ProcessKeeper(Path.GetFileNameWithoutExtension(applicationPath), applicationPath, string.Empty, interval).Start(false);
        }
    }
}
