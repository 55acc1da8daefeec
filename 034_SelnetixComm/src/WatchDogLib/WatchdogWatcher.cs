/*
 * Runs inside the watched program. It starts a background ProcessKeeper that keeps the watchdog
 * executable in this program's base directory running. The watchdog is launched with this
 * program's quoted path and the interval as its arguments, for example "<path>" 5000, so the
 * watchdog can watch this program in turn.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Selnetix.WatchDogLib
{
    /// <summary>
    /// 在被看护的程序（一卡通服务）里运行：保持看门狗程序运行，看门狗程序不在时从本程序目录启动它，
    /// 参数为本程序路径和查看间隔，由看门狗程序反过来看护本程序
    /// </summary>
    public class WatchdogWatcher
    {
        /// <param name="watchdogAppName">看门狗程序进程名</param>
        /// <param name="watchdogExeName">看门狗程序文件名</param>
        /// <param name="interval">查看间隔（毫秒）</param>
        public WatchdogWatcher(string watchdogAppName, string watchdogExeName, int interval)
        {
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, watchdogExeName);
            // 本程序路径：入口程序集（与一卡通服务重启自己时相同），无入口程序集（非托管宿主）时取进程的主模块
            Assembly entry = Assembly.GetEntryAssembly();
            // Without an entry assembly, the file of the process's main module is used as this
            // program's path.
            string self = entry != null ? entry.Location : Process.GetCurrentProcess().MainModule.FileName;
            // The quotes keep a path that contains spaces together as a single argument.
            string arguments = string.Format("\"{0}\" {1}", self, interval);
            // 后台线程：不挡住本程序退出
            new ProcessKeeper(watchdogAppName, fileName, arguments, interval).Start(true);
        }
    }
}
