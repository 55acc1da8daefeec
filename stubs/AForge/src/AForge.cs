// Stand-in for AForge.NET's video pieces: the VideoSourcePlayer control (AForge.Controls) and the
// DirectShow capture classes (AForge.Video.DirectShow). AForge.NET is not served by a registry this
// build reaches, so this holds only what the callers (052's UsbCameraDialog) use. It talks to no
// device: FilterInfoCollection finds no camera, a VideoCaptureDevice delivers no frame, and the
// player shows nothing (GetCurrentVideoFrame gives null), so the callers' "no camera" path runs.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AForge.Video
{
    /// <summary>视频源</summary>
    public interface IVideoSource
    {
    }
}

namespace AForge.Video.DirectShow
{
    /// <summary>DirectShow 设备类别</summary>
    public static class FilterCategory
    {
        /// <summary>视频输入设备（CLSID_VideoInputDeviceCategory）</summary>
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    /// <summary>一个设备：名称与 moniker 串</summary>
    public class FilterInfo
    {
        public FilterInfo(string monikerString)
        {
            MonikerString = monikerString;
            Name = monikerString;
        }

        public string Name { get; private set; }

        public string MonikerString { get; private set; }
    }

    /// <summary>某类别下的设备列表；此处不枚举任何设备，列表总是空的</summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category)
        {
        }
    }

    /// <summary>视频采集设备；此处不打开设备，不出帧</summary>
    public class VideoCaptureDevice : AForge.Video.IVideoSource
    {
        public VideoCaptureDevice(string deviceMoniker)
        {
        }
    }
}

namespace AForge.Controls
{
    /// <summary>视频播放控件（WinForms）；此处不播放</summary>
    public class VideoSourcePlayer : System.Windows.Forms.Control
    {
        public AForge.Video.IVideoSource VideoSource { get; set; }

        public void Start()
        {
        }

        public void SignalToStop()
        {
        }

        public void WaitForStop()
        {
        }

        /// <summary>当前帧；不播放，故为 null</summary>
        public Bitmap GetCurrentVideoFrame()
        {
            return null;
        }
    }
}
