/*
 * Carries the IP camera handler that raised a video-related event to its subscribers.
 */
using System;

namespace Selnetix.YKT.Devices
{
    #region Video相关

    public class VideoEventArgs : EventArgs
    {
        public VideoEventArgs(BaseIPCameraHandler handler)
        {
            this.VideoHandler = handler;
        }
        public BaseIPCameraHandler VideoHandler { get; set; }

    }
    #endregion
}
