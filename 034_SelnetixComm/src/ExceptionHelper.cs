/*
 * Catches unhandled exceptions of a WPF application and writes a text report of them into an
 * "exception" folder under the application's base directory. The one shared instance from Single
 * sets up the paths and creates the Config and exception directories. Monitor subscribes both the
 * dispatcher event and the AppDomain event, and each of them ends in HandleUnhandledException.
 * That method fixes a timestamped target in m_saveInfo, writes version details plus the innermost
 * exception's fields through SaveException and OutPutLog, then runs the handler-specific action
 * and ProcessCallBack. m_exceptionHandled is shared by the two handlers so that an exception
 * already seen by the dispatcher is not written twice.
 */
namespace Selnetix.Comm {
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Windows;
    using System.Windows.Threading;
    using System.Diagnostics;
    /// <summary>
    /// 异常捕获帮助类
    /// </summary>
    public class ExceptionHelper {
        /// <summary>
        /// Two overloads of the same native DbgHelp.dll entry point: this one passes an
        /// ExceptionInfo block by reference, and the next passes a raw pointer so that IntPtr.Zero
        /// can be sent; TryDefaultexception picks between them.
        /// </summary>
        [DllImport("DbgHelp.dll")]
        private static extern bool WriteException(IntPtr hProcess, int processId, IntPtr fileHandle, ExceptionType exceptionType, ref ExceptionInfo excepInfo, IntPtr userInfo, IntPtr extInfo);
        [DllImport("DbgHelp.dll")]
        private static extern bool WriteException(IntPtr hProcess, int processId, IntPtr fileHandle, ExceptionType exceptionType, IntPtr excepInfo, IntPtr userInfo, IntPtr extInfo);

        /// <summary>
        /// GetCurrentThreadId supplies the native thread id that TryDefaultexception puts into
        /// ExceptionInfo.ThreadId.
        /// </summary>
        [DllImport("Kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [DllImport("Kernel32.dll")]
        private static extern IntPtr GetCurrentProcess();

        [DllImport("Kernel32.dll")]
        private static extern int GetCurrentProcessId();

        #region 字段
        /// <summary>
        /// Backing instance for Single; the constructor is private, so all callers share this one
        /// set of paths and handlers.
        /// </summary>
        private static ExceptionHelper m_Single;
        //异常
        private ExceptionSaveInfo m_saveInfo;
        /// <summary>
        /// Last exception seen by the dispatcher handler; CurrentDomain_UnhandledException compares
        /// against it by reference so the same object is not reported again.
        /// </summary>
        private Exception m_exceptionHandled;
        /// <summary>
        /// Set by the first Monitor call only; later calls keep this application and do not touch
        /// its dispatcher subscription.
        /// </summary>
        private Application m_currentApplication = null;
        private string m_appPath;
        private string m_appName;
        private string m_FilePath = string.Empty;
        #endregion

        #region 属性
        public static ExceptionHelper Single {
            get {
                // The first access runs the constructor, which also creates the Config and
                // exception directories on disk.
                if (m_Single == null)
                    m_Single = new ExceptionHelper();
                return m_Single;
            }
        }

        /// <summary>
        /// Invoked after each handled exception, after the report is written and after the
        /// handler-specific action has run.
        /// </summary>
        public Action ProcessCallBack { get; set; }
        public string AppPath {
            get { return m_appPath; }
            private set { m_appPath = value; }
        }
        /// <summary>
        /// 获取配置文件路径
        /// </summary>
        public string ConfigPath {
            get;
            private set;
        }
        /// <summary>
        /// 记录异常路径
        /// </summary>
        public string exceptionPath {
            get;
            private set;
        }
        #endregion

        #region 构造函数,初始化路径信息 创建路径
        /// <summary>
        /// Order matters: the name and the paths must be set before CreateDirectory, which reads
        /// ConfigPath and exceptionPath.
        /// </summary>
        ExceptionHelper() {
            m_appName = GetAppName();
            m_appPath = AppDomain.CurrentDomain.BaseDirectory;
            ConfigPath = Path.Combine(m_appPath, "Config");
            //异常记录目录
            exceptionPath = Path.Combine(m_appPath, "exception");
            // 创建目录
            CreateDirectory();
        }
        #endregion

        #region 捕获异常
        /// <summary>
        /// 捕获异常
        /// </summary>
        /// <param name="_application">被捕获的application</param>
        /// <param name="_processCallBack">一般对话框处理完后的回调函数</param>
        public void Monitor(Application _application, Action _processCallBack) {
            // The null check limits the dispatcher subscription to the first call; removing before
            // adding means the handler is never attached twice.
            if (m_currentApplication == null) {
                m_currentApplication = _application;
                //监视UI线程异常
                _application.DispatcherUnhandledException -= _application_DispatcherUnhandledException;
                _application.DispatcherUnhandledException += _application_DispatcherUnhandledException;
            }

            // ProcessCallBack is replaced on every call, and the AppDomain handler is removed and
            // re-added, so repeated calls leave a single subscription.
            ProcessCallBack = _processCallBack;
            //监视非UI线程异常
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }
        #endregion

        #region 获取异常信息
        /// <summary>
        /// 获取异常信息
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public static string GetExceptionInfo(Exception e) {
            string info = string.Empty;
            string newLine = "\r\n";

            #region 获取异常信息
            // Any failure while reading the fields is swallowed and the text built so far is
            // returned; a null argument returns an empty string.
            try {
                if (e != null) {
                    // Only the innermost exception is reported. For example, a wrapper exception
                    // holding an IOException produces the IOException's message and stack, and the
                    // wrapper's own message is lost.
                    Exception ex = e;
                    while (ex.InnerException != null) {
                        ex = ex.InnerException;
                    }
                    // Each heading has CRLF on both sides, so the text reads as a blank line, the
                    // heading, a line break and then the value; an empty field leaves the heading
                    // with nothing under it.
                    info = string.Format("{0}原因:{0}", newLine);
                    if (!string.IsNullOrEmpty(ex.Message))
                        info += ex.Message;
                    info += string.Format("{0}堆栈:{0}", newLine);
                    if (!string.IsNullOrEmpty(ex.StackTrace))
                        info += ex.StackTrace;
                    info += string.Format("{0}对象:{0}", newLine);
                    if (!string.IsNullOrEmpty(ex.Source))
                        info += ex.Source;
                    info += string.Format("{0}方法:{0}", newLine);
                    if (ex.TargetSite != null) info = info + ex.TargetSite;
                    info += string.Format("{0}帮助连接:{0}", newLine);
                    if (!string.IsNullOrEmpty(ex.HelpLink))
                        info += ex.HelpLink;
                }
            }
            catch { }

            #endregion
            return info;
        }
        #endregion

        #region 创建目录
        /// <summary>
        /// 创建目录
        /// </summary>
        private void CreateDirectory() {
            // Creation failures, such as a lack of write permission, are ignored here; later
            // writes into exceptionPath then fail inside their own catch blocks.
            try {
                // 判断文件夹是否存在
                if (!Directory.Exists(ConfigPath))
                    Directory.CreateDirectory(ConfigPath);
                if (!Directory.Exists(exceptionPath))
                    Directory.CreateDirectory(exceptionPath);
            }
            catch (Exception) {
            }
        }
        #endregion 创建目录

        #region 获取AppNname
        /// <summary>
        /// 获取AppNname
        /// </summary>
        /// <returns></returns>
        private string GetAppName() {
            string appName = "";
            try {
                Process tProcess = System.Diagnostics.Process.GetCurrentProcess();
                if (tProcess != null && tProcess.MainModule != null) {
                    string fileModelName = tProcess.MainModule.ModuleName;
                    // Cuts at the last dot, so "Foo.Bar.exe" becomes "Foo.Bar"; a name without a
                    // dot, or any exception while reading MainModule, leaves appName empty.
                    int index = fileModelName.LastIndexOf(".");
                    if (index != -1)
                        appName = fileModelName.Substring(0, index);
                }
            }
            catch (Exception) {
            }
            return appName;
        }
        #endregion 获取AppNname

        #region 获取异常信息实体
        private ExceptionSaveInfo GetExceptionSaveInfo() {
            ExceptionSaveInfo saveInfo = new ExceptionSaveInfo();

            DateTime dateTime = DateTime.Now;
            // Both names come from one DateTime, so the .exception and .txt files differ only in
            // extension. Hyphens replace colons because Windows file names cannot contain colons,
            // and ffff adds ten-thousandths of a second.
            saveInfo.SavePath = Path.Combine(exceptionPath, m_appName + "(" + dateTime.ToString("yyyy-MM-dd HH-mm-ss-ffff") + ").exception");
            saveInfo.TxtSavePath = Path.Combine(exceptionPath, m_appName + "(" + dateTime.ToString("yyyy-MM-dd HH-mm-ss-ffff") + ").txt");
            return saveInfo;
        }
        #endregion 获取异常信息实体

        #region 生成异常文档
        /// <summary>
        /// Creates a file named to the second without parentheses, passes its OS handle to the
        /// native WriteException and returns the native result. Nothing is caught here, so a
        /// failure to create the file reaches the caller.
        /// </summary>
        private bool TryDefaultexception(IntPtr exceptionPointer) {
            DateTime dateTime = DateTime.Now;
            string saveFile = Path.Combine(exceptionPath, m_appName + dateTime.ToString("yyyy-MM-dd HHmmss") + ".exception");
            ExceptionType exceptionType = ExceptionType.Normal;
            using (FileStream fileStream = new FileStream(saveFile, FileMode.Create)) {
                Process tprocess = Process.GetCurrentProcess();
                bool result;
                // With no exception pointer, the info argument is IntPtr.Zero; otherwise an
                // ExceptionInfo carrying the current native thread id and the pointer is passed by
                // reference, with ClientPointers false.
                if (exceptionPointer == IntPtr.Zero) {
                    result = WriteException(tprocess.Handle, tprocess.Id, fileStream.SafeFileHandle.DangerousGetHandle(), exceptionType, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
                }
                else {
                    ExceptionInfo excepinfo = new ExceptionInfo();
                    excepinfo.ThreadId = GetCurrentThreadId();
                    excepinfo.ExceptionPointers = exceptionPointer;
                    excepinfo.ClientPointers = false;
                    result = WriteException(tprocess.Handle, tprocess.Id, fileStream.SafeFileHandle.DangerousGetHandle(), exceptionType, ref excepinfo, IntPtr.Zero, IntPtr.Zero);
                }
                fileStream.Flush();
                fileStream.Close();
                return result;
            }
        }


        /// <summary>
        /// 保存异常信息
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool SaveException(Exception e) {
            // The return value of OutPutLog is ignored, so true only means that no exception
            // escaped; a null argument also returns true without writing.
            try {
                if (e != null) {
                    string txtInfo = "";
                    txtInfo = GetVersionInfo();
                    txtInfo = txtInfo + GetExceptionInfo(e);
                    OutPutLog(txtInfo);
                }
            }
            catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 记录运行过程中的记录
        /// </summary>
        /// <param name="log"></param>
        /// <returns></returns>
        private bool OutPutLog(string log) {
            try {
                if (!string.IsNullOrEmpty(log)) {
                    // Uses the target that HandleUnhandledException fixed for the current
                    // exception; if none is set yet, each call generates a fresh timestamped path
                    // of its own.
                    ExceptionSaveInfo info = m_saveInfo ?? GetExceptionSaveInfo();
                    if (info.TxtSavePath.Length == 0) {
                        return false;
                    }

                    // Append mode lets repeated writes for the same m_saveInfo accumulate in one
                    // file; Encoding.Default depends on the runtime and the system, so the bytes
                    // of the Chinese headings vary by machine.
                    using (FileStream fs = new FileStream(info.TxtSavePath, FileMode.Append, FileAccess.Write)) {//如果不存在就自动新建
                        string str = log;
                        byte[] buffer = Encoding.Default.GetBytes(str);
                        fs.Write(buffer, 0, buffer.Length);
                        fs.Flush();
                        fs.Close();
                    }
                }
            }
            catch {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 保存默认的
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool SaveDefaultException(Exception e) {
            try {
                if (e != null) {
                    DateTime dateTime = DateTime.Now;
                    // Unlike GetExceptionSaveInfo, the name has no parentheses and only second
                    // precision, and FileMode.Create overwrites a report written earlier in the
                    // same second.
                    string saveFile = Path.Combine(exceptionPath, m_appName + dateTime.ToString("yyyy-MM-dd HHmmss") + ".txt");
                    using (FileStream fileStream = new FileStream(saveFile, FileMode.Create, FileAccess.Write)) {
                        string txtInfo = "";
                        txtInfo = GetVersionInfo();
                        txtInfo = txtInfo + GetExceptionInfo(e);
                        byte[] infoBytes = Encoding.Default.GetBytes(txtInfo);
                        fileStream.Write(infoBytes, 0, infoBytes.Length);
                        fileStream.Flush();
                        fileStream.Close();
                    }
                }
            }
            catch {
                return false;
            }
            return true;
        }
        #endregion

        #region 获取版本信息
        /// <summary>
        /// 获取版本信息
        /// </summary>
        /// <returns></returns>
        private string GetVersionInfo() {
            string info = "";
            Assembly assembly = Assembly.GetExecutingAssembly();
            string newLine = "\r\n";
            string iniVersion = string.Empty;
            // Reads Version from the VersionInfo section when Config\Version.ini exists. The line
            // break is added only in that case, so without the file the CLR heading follows on the
            // same line.
            string verFilePath = AppDomain.CurrentDomain.BaseDirectory + "Config\\Version.ini";
            if (File.Exists(verFilePath)) {
                iniVersion = INIHelper.IniReadValue("VersionInfo", "Version", verFilePath) + "\r\n";
            }

            info = string.Format("软件版本信息:{0}", iniVersion);
            info += string.Format("通用语言运行时(CLR)版本:{0}{1}", assembly.ImageRuntimeVersion, newLine);
            info += string.Format("程序集版本:{0}{1}", assembly.GetName().Version, newLine);
            // GetExecutingAssembly is the assembly holding this helper, not the entry executable,
            // so the versions and the architecture reported are this library's.
            FileVersionInfo fileVersionInfo = FileVersionInfo.GetVersionInfo(assembly.Location);
            info += string.Format("程序版本:{0}{1}", fileVersionInfo.FileVersion, newLine);
            info += string.Format("CPU架构:{0}{1}", assembly.GetName().ProcessorArchitecture, newLine);
            return info;
        }
        #endregion 获取版本信息

        #region 处理异常事件

        /// <summary>
        /// 监视UI线程异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) {
            m_exceptionHandled = e.Exception;
            // Setting Handled through the action keeps WPF from ending the application; it runs
            // only after the report has been written.
            HandleUnhandledException(e.Exception, () => e.Handled = true); //防止应用程序退出
        }

        /// <summary>
        /// 监视非UI线程异常
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            // ExceptionObject need not derive from Exception, and such objects are skipped without
            // a report.
            var exception = e.ExceptionObject as Exception;
            if (exception != null) {
                if (ReferenceEquals(exception, m_exceptionHandled))//排除已处理异常
                    return;
                HandleUnhandledException(exception);
            }
        }
        /// <summary>
        /// 处理非UI线程异常消息
        /// </summary>
        /// <param name="e"></param>
        /// <param name="action"></param>
        private void HandleUnhandledException(Exception e, Action action = null) {
            // Assigned first so that OutPutLog writes to this exception's new .txt file; the field
            // stays set, so later OutPutLog calls append to the same file until the next exception
            // replaces it.
            m_saveInfo = GetExceptionSaveInfo();
            SaveException(e);
            // An exception from the action or from ProcessCallBack is logged at Debug level and
            // not rethrown; SaveException sits outside this try because it catches its own errors.
            try {
                if (action != null) {
                    action();
                }
                if (ProcessCallBack != null) {
                    ProcessCallBack();
                }
            }
            catch (Exception ex) {
                Log.WriteLog(string.Format("遇到不可恢复异常信息 原因：{0}", ex.Message), LogLevel.Debug);
            }
        }
        #endregion 处理异常事件
    }
}
