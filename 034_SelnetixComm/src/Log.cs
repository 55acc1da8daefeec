/*
 * Appends text lines to per-day files in a Log folder beside the entry executable, and deletes
 * month-old files from that folder and from an exception folder. The static constructor works out
 * the folder and an application-name prefix once. If there is no entry assembly, or its path has
 * no backslash, both stay empty; Directory.Exists then returns false and writes are silently
 * skipped. Both writers take one shared lock, so lines written from threads in this process do not
 * interleave. Every I/O error is swallowed.
 */
using Selnetix.Comm.Helper;
using System;
using System.IO;
using System.Reflection;
using System.Text;

namespace Selnetix.Comm
{
    public static class Log
    {
        #region 变量定义
        public const string LogDirName = "Log";

        public static string CurrentAppPath = string.Empty;

        public static string CurrentExceptionPath = string.Empty;

        public static string CurrentAppName = string.Empty;

        private static object WriteLock = new object();
        #endregion

        #region 静态构造
        static Log()
        {
            Assembly curAssembly = Assembly.GetEntryAssembly();
            if (curAssembly == null)
            {
                return;
            }

            String filepath = curAssembly.Location;
            CurrentExceptionPath = PathHelper.GetPath(PathType.Exception);
            if (filepath.Contains(@"\"))
            {
                CurrentAppPath = Path.Combine(filepath.Substring(0, filepath.LastIndexOf(@"\")), LogDirName);
                if (!Directory.Exists(CurrentAppPath)) Directory.CreateDirectory(CurrentAppPath);
                int start = filepath.LastIndexOf(@"\");
                int end = filepath.LastIndexOf(".");
                // The length end - start keeps the dot: for C:\App\Tool.exe, start is 6 and end is
                // 11, so CurrentAppName is "Tool." and files are named like Tool._yyyy-MM-dd.Log.
                CurrentAppName = filepath.Substring(start + 1, end - start);
            }
        }
        #endregion

        #region Log操作
        public static void WriteLog(string msg, LogLevel m_LogLevel = LogLevel.Debug)
        {
            // Null, empty or whitespace-only messages write nothing.
            if (string.IsNullOrWhiteSpace(msg)) return;
            try
            {
                lock (WriteLock)
                {
                    DateTime time = DateTime.Now;
                    // Four fractional-second digits, then five spaces that separate the time from
                    // the message.
                    string strTime = time.ToString("yyyy-MM-dd HH:mm:ss.ffff     ");
                    string strLevel = m_LogLevel.ToString().Substring(0, 1);
                    String LogPath = Path.Combine(CurrentAppPath, String.Format("{0}_{1}", CurrentAppName, DateTime.Now.ToString("yyyy-MM-dd") + ".Log"));
                    // The directory is not recreated here; if it is missing, the line is dropped.
                    if (Directory.Exists(CurrentAppPath))
                    {
                        using (FileStream fs = new FileStream(LogPath, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            byte[] bufferBuf = (Encoding.Default.GetBytes(strTime + msg + "\r\n"));
                            // OpenOrCreate keeps existing content and the seek moves to the end,
                            // so each call appends. The bytes use Encoding.Default, so the file's
                            // encoding depends on the runtime and the system.
                            fs.Seek(0, SeekOrigin.End);
                            fs.Write(bufferBuf, 0, bufferBuf.Length);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Uses the same per-day naming and lock as WriteLog, but with the .OperatorLog extension
        /// and no timestamp prefix on the line.
        /// </summary>
        public static void WriteOperatorLog(string msg)
        {
            if (string.IsNullOrWhiteSpace(msg)) return;
            try
            {
                lock (WriteLock)
                {
                    String LogPath = Path.Combine(CurrentAppPath, String.Format("{0}_{1}", CurrentAppName, DateTime.Now.ToString("yyyy-MM-dd") + ".OperatorLog"));
                    if (Directory.Exists(CurrentAppPath))
                    {
                        using (FileStream fs = new FileStream(LogPath, FileMode.OpenOrCreate, FileAccess.Write))
                        {
                            byte[] bufferBuf = (Encoding.Default.GetBytes(msg + "\r\n"));
                            fs.Seek(0, SeekOrigin.End);
                            fs.Write(bufferBuf, 0, bufferBuf.Length);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        public static void ClearLog(DateTime dTime)
        {
            try
            {
                if (Directory.Exists(CurrentAppPath))
                {
                    FileInfo[] files = FileHelper.GetFiles(CurrentAppPath);
                    foreach (FileInfo file in files)
                    {
                        // AddMonths(-1) clamps the day, so a dTime on the 31st gives a cutoff on
                        // the last day of the previous month.
                        if (file.LastWriteTime < dTime.AddMonths(-1))
                        {
                            File.Delete(file.FullName);
                        }
                    }
                }

                // One try covers both folders, so the first failed listing or delete silently
                // abandons all remaining deletions.
                if (Directory.Exists(CurrentExceptionPath))
                {
                    FileInfo[] files = FileHelper.GetFiles(CurrentExceptionPath);
                    foreach (FileInfo file in files)
                    {
                        if (file.LastWriteTime < dTime.AddMonths(-1))
                        {
                            File.Delete(file.FullName);
                        }
                    }
                }
            }
            catch
            { }
        }
        #endregion
    }
}
