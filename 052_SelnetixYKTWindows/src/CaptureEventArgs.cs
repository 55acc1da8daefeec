/*
 * Event data holding a file name and a directory name; the constructor takes the file name first
 * but assigns the directory first, and both stay writable.
 */
using System;

namespace Selnetix.YKT.Windows
{
    public class CaptureEventArgs : EventArgs
    {
        public CaptureEventArgs(string fileName, string dirName)
        {
            this.DirName = dirName;
            this.FileName = fileName;
        }
        /// <summary>
        /// 视频根目录
        /// </summary>
        public string DirName { get; set; }
        /// <summary>
        /// 图片名称
        /// </summary>
        public string FileName { get; set; }
    }
}
