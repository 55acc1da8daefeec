/*
 * Carries the image file name and folder name of a finished snapshot to CaptureNotify subscribers;
 * OnCaptureNotify creates it.
 */
using System;

namespace Selnetix.YKT.Devices
{
    public  class CaptureEventArgs:EventArgs
    {
        public CaptureEventArgs(string fileName, string dirName)
        {
            this.FileName = fileName;
            this.DirName = dirName;
        }
        /// <summary>
        /// 文件夹名称
        /// </summary>
        public string DirName { get; set; }
        /// <summary>
        /// 抓拍图片名称
        /// </summary>
        public string FileName { get; set; }
    }
   
}
