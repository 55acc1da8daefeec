/*
 * Opens the camera over RTSP on port 554 with fixed channel and subtype query values, using the
 * stored user name, password and IP, and attaches one of the base handler's pipelines.
 * CreateFaceRecognition attaches SDK recognition and StartFaceTracking attaches picture-box
 * tracking. Both do nothing once a capture exists, so each instance runs only the pipeline chosen
 * by its first call.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using Emgu.CV;
using System.Windows.Forms;

namespace Selnetix.Face.SDK
{
    /// <summary>
    /// 大华摄像头人脸识别处理类
    /// </summary>
    public class MelnoNexFaceHandler : BaseFaceHandler
    {
        /// <summary>
        /// 摄像头来源
        /// </summary>
        public override VideoBrand Brand
        {
            get
            {
                return VideoBrand.MELNONEX;
            }
        }
        /// <summary>
        /// RSFaceHelper's recognition path builds handlers with this constructor.
        /// </summary>
        public MelnoNexFaceHandler(Video video) : base(video)
        {
        }
        /// <summary>
        /// The bound picture box is what the tracking pipeline paints into.
        /// </summary>
        public MelnoNexFaceHandler(Video video, PictureBox pictureBox) : base(video)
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
                    CaptureObj = new Capture(string.Format("rtsp://{0}:{1}@{2}:554/cam/realmonitor?channel=1&subtype=1", CurrentVideo.UserName, CurrentVideo.Password, CurrentVideo.IP));
                    // Start runs before the handler is attached, so frames grabbed in between are
                    // not processed.
                    CaptureObj.Start();
                    CaptureObj.ImageGrabbed += CaptureObj_ImageGrabbed;
                }
                else
                {
                    Log.WriteLog("创建人脸识别时 大华摄像头为空", LogLevel.Error);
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
                    CaptureObj = new Capture(string.Format("rtsp://{0}:{1}@{2}:554/cam/realmonitor?channel=1&subtype=1", CurrentVideo.UserName, CurrentVideo.Password, CurrentVideo.IP));
                    CaptureObj.Start();
                    // This is the tracking handler, so frames go to OpenCV detection and the
                    // picture box rather than to the SDK.
                    CaptureObj.ImageGrabbed += CaptureObj_ImageGrabbed2;
                }
                else
                {
                    Log.WriteLog("创建人脸识别时 大华摄像头为空", LogLevel.Error);
                }
            }
        }
    }
}
