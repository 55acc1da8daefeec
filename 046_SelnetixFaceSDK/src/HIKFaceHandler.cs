/*
 * Opens the camera's RTSP sub-stream path with the stored user name, password and IP, and wires it
 * to one of the base handler's frame pipelines: CreateFaceRecognition for SDK recognition,
 * StartFaceTracking for on-screen tracking. Both create the capture only when none exists yet, so
 * the first call on an instance decides its pipeline and a later call of the other method does
 * nothing.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Emgu.CV;
using System.Windows.Forms;

namespace Selnetix.Face.SDK
{
    /// <summary>
    /// 海康摄像头人脸处理类
    /// </summary>
    public class HIKFaceHandler : BaseFaceHandler
    {
        /// <summary>
        /// 摄像头来源
        /// </summary>
        public override VideoBrand Brand
        {
            get
            {
                return VideoBrand.HIK_VISON;
            }
        }

        /// <summary>
        /// RSFaceHelper's recognition path builds handlers with this constructor, which needs no
        /// picture box.
        /// </summary>
        public HIKFaceHandler(Video video) : base(video)
        {
        }
        /// <summary>
        /// Tracking needs the bound picture box, since without one its frames are discarded.
        /// </summary>
        public HIKFaceHandler(Video video, PictureBox pictureBox) : base(video)
        {
            BindPictureBox = pictureBox;
        }

        /// <summary>
        /// 创建摄像头处理类
        /// </summary>
        public override void CreateFaceRecognition()
        {
            ////启动摄像头方法
            if (CaptureObj == null)
            {
                if (CurrentVideo != null)
                {
                    CaptureObj = new Capture(string.Format("rtsp://{0}:{1}@{2}/h264/ch1/sub/av_stream", CurrentVideo.UserName, CurrentVideo.Password, CurrentVideo.IP));
                    // Grabbing starts before the frame handler is attached, so frames grabbed in
                    // that gap trigger no work.
                    CaptureObj.Start();
                    CaptureObj.ImageGrabbed += CaptureObj_ImageGrabbed;
                }
                else
                {
                    Log.WriteLog("创建人脸识别时 海康摄像头为空", LogLevel.Error);
                }
            }
        }

        /// <summary>
        /// 开启人脸追踪
        /// </summary>
        public override void StartFaceTracking()
        {
            ////启动摄像头方法
            if (CaptureObj == null)
            {
                if (CurrentVideo != null)
                {
                    CaptureObj = new Capture(string.Format("rtsp://{0}:{1}@{2}/h264/ch1/sub/av_stream", CurrentVideo.UserName, CurrentVideo.Password, CurrentVideo.IP));
                    CaptureObj.Start();
                    // Attaching the tracking handler instead of the recognition one is the only
                    // difference from CreateFaceRecognition.
                    CaptureObj.ImageGrabbed += CaptureObj_ImageGrabbed2;
                }
                else
                {
                    Log.WriteLog("创建人脸识别时 海康摄像头为空", LogLevel.Error);
                }
            }
        }
    }
}
