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
    }
}
