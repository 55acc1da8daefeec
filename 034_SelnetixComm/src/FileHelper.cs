/*
 * Static file-system helpers: listing one directory's files, collecting every file with a given
 * extension through a directory tree, swapping in a fully written temporary file for a target
 * file, and adding or removing a per-user Windows autostart entry. The methods share no state, and
 * each call works directly on the disk or the registry.
 */
namespace Selnetix.Comm
{
    using System.IO;

    /// <summary>
    /// 文件帮助类
    /// </summary>
    public static class FileHelper
    {
        /// <summary> 目录下的文件(不含子目录) </summary>
        public static FileInfo[] GetFiles(string path)
        {
            return new DirectoryInfo(path).GetFiles();
        }

        /// <summary> 目录及其子目录下扩展名为 extension 的文件(不分大小写), 追加到 fileList </summary>
        public static void GetAllFile(string path, string extension, ref System.Collections.Generic.List<FileInfo> fileList)
        {
            DirectoryInfo dir = new DirectoryInfo(path);
            foreach (FileInfo file in dir.GetFiles())
            {
                // FileInfo.Extension includes the leading dot, so extension must be given as
                // ".xls" and not "xls". Case is ignored, so ".XLS" also matches.
                if (string.Equals(file.Extension, extension, System.StringComparison.OrdinalIgnoreCase))
                {
                    fileList.Add(file);
                }
            }
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                // The same list is passed down at every level, so matches from subdirectories are
                // appended after the current directory's own files.
                GetAllFile(sub.FullName, extension, ref fileList);
            }
        }

        /// <summary> 用已写完的临时文件 tempFileName 替换 fileName(先清除只读、隐藏等属性), fileName 不存在时改名为它; 写临时文件失败时旧文件仍在 </summary>
        public static void ReplaceFile(string tempFileName, string fileName)
        {
            if (File.Exists(fileName))
            {
                // File.Replace refuses a read-only destination, so its attributes are reset first.
                File.SetAttributes(fileName, FileAttributes.Normal);
                File.Replace(tempFileName, fileName, null);
            }
            else
            {
                File.Move(tempFileName, fileName);
            }
        }

        /// <summary>
        /// 设置程序是否随 Windows 登录自启动: 在当前用户的 Run 注册表项下以文件名(不含扩展名)写入或删除该路径
        /// </summary>
        /// <param name="filePath">程序的完整路径</param>
        /// <param name="isAutoRun">是否自启动</param>
        public static void SetAutoRun(string filePath, bool isAutoRun)
        {
            using (Microsoft.Win32.RegistryKey runKey = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
            {
                string name = Path.GetFileNameWithoutExtension(filePath);
                if (isAutoRun)
                {
                    // The path is stored in quotes so that Windows launches it as one command even
                    // when it contains spaces.
                    runKey.SetValue(name, "\"" + filePath + "\"");
                }
                else if (runKey.GetValue(name) != null)
                {
                    // A missing value is checked first because DeleteValue throws when the name
                    // does not exist.
                    runKey.DeleteValue(name);
                }
            }
        }
    }
}
