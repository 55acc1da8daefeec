/*
 * Keeps one program alive by polling on a thread of its own. After each check the thread sleeps
 * m_Interval ms. If the lock file is absent and the program is not running, it starts the program
 * and keeps the Process. The loop never ends. Errors from the check or the start are logged, and
 * the loop sleeps and tries again. ApplicationWatcher and WatchdogWatcher each create one keeper,
 * in opposite directions.
 */
using Selnetix.Comm;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace Selnetix.WatchDogLib
{
    /// <summary>
    /// 看护一个程序：每隔一段时间查看一次，锁文件 watchdoglock（当前目录下，一卡通服务开关看门狗时建立/删除）
    /// 不存在且程序没有在运行时，启动它
    /// </summary>
    internal class ProcessKeeper
    {
        /// <summary>
        /// 看门狗锁文件：存在时看门狗关闭，不启动任何程序
        /// </summary>
        internal const string LockFileName = "watchdoglock";

        private readonly string m_ProcessName;
        private readonly string m_FileName;
        private readonly string m_Arguments;
        private readonly int m_Interval;
        /// <summary>
        /// The process this keeper last started. It is checked together with the process-name
        /// lookup and replaced on each restart.
        /// </summary>
        private Process m_Process;

        /// <param name="processName">进程名（不含 .exe）</param>
        /// <param name="fileName">程序路径</param>
        /// <param name="arguments">启动参数</param>
        /// <param name="interval">查看间隔（毫秒）</param>
        internal ProcessKeeper(string processName, string fileName, string arguments, int interval)
        {
            m_ProcessName = processName;
            m_FileName = fileName;
            m_Arguments = arguments;
            m_Interval = interval;
        }

        /// <summary>
        /// 开始看护
        /// </summary>
        /// <param name="isBackground">false 时看护线程让进程一直运行</param>
        internal void Start(bool isBackground)
        {
            Thread thread = new Thread(Keep);
            // A foreground thread keeps the process alive after every other thread has ended. A
            // background thread ends with the process.
            thread.IsBackground = isBackground;
            thread.Start();
        }

        private void Keep()
        {
            while (true)
            {
                try
                {
                    // The lock file name is relative, so it is looked up in the process's current
                    // working directory, not necessarily the program's directory.
                    if (!File.Exists(LockFileName) && !IsRunning())
                    {
                        ProcessStartInfo info = new ProcessStartInfo(m_FileName, m_Arguments);
                        info.UseShellExecute = false;
                        m_Process = Process.Start(info);
                        Log.WriteLog(string.Format("看门狗启动程序 {0}", m_FileName), LogLevel.Info);
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("看门狗启动程序 {0} 异常 原因：{1}", m_FileName, ex.Message), LogLevel.Error);
                }
                // The sleep also follows a failed start, so a start that keeps failing is retried
                // once per interval rather than in a tight loop.
                Thread.Sleep(m_Interval);
            }
        }

        private bool IsRunning()
        {
            // 也看自己启动的进程：Mono 下由 Process.Start 启动的托管程序，进程名是 mono-sgen 而不是程序名
            return (m_Process != null && !m_Process.HasExited) || Process.GetProcessesByName(m_ProcessName).Length > 0;
        }
    }
}
