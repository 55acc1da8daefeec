/*
 * Drives a camera through CHCNetSDK, where a handle of zero or more counts as valid. Login and
 * Play record success in _loggedIn and _playing, and Dispose decides what to release from those
 * flags, not from the handles. Play relies on the LoginID that Login stores, and Capture takes a
 * still from channel 1 over that same login.
 */
using Selnetix.DataStructure;
using HIKNetSDKCS;
using System;

namespace IPCameraSDK
{
    public class HIKIPCamera:BaseIPCamera
    {
        public HIKIPCamera(Video video, IntPtr ctrHandle) : base(video, ctrHandle) { }

        /// <summary>
        /// Set only by a successful Login and cleared by Dispose. It stops Login from opening a
        /// second session.
        /// </summary>
        private bool _loggedIn;
        /// <summary>
        /// True once Play gets a valid handle. Stop and Dispose clear it, so a Dispose after Stop
        /// does not stop the preview a second time.
        /// </summary>
        private bool _playing;

        public override VideoBrand Brand => VideoBrand.HIK_VISON;

        public override bool Init()
        {
            IsInit = CHCNetSDK.NET_DVR_Init();
            return IsInit;
        }

        public override int Login()
        {
            CHCNetSDK.NET_DVR_DEVICEINFO_V30 deviceInfo = new CHCNetSDK.NET_DVR_DEVICEINFO_V30();
            // A new login is made until one succeeds; after that the same LoginID
            // is returned unchanged.
            if (!_loggedIn)
            {
                LoginID = CHCNetSDK.NET_DVR_Login_V30(CurrentVideo.IP, CurrentVideo.Port, CurrentVideo.UserName, CurrentVideo.Password, ref deviceInfo);
                _loggedIn = LoginID >= 0;
            }
            return LoginID;
        }

        public override int Play()
        {
            // A negative LoginID marks a failed login, so -1 is returned without calling into the
            // SDK.
            if (LoginID >= 0)
            {
                CHCNetSDK.NET_DVR_PREVIEWINFO lpPreviewInfo = new CHCNetSDK.NET_DVR_PREVIEWINFO();
                lpPreviewInfo.hPlayWnd = ControlHandle;
                lpPreviewInfo.lChannel = 1;
                lpPreviewInfo.dwStreamType = 1;
                lpPreviewInfo.dwLinkMode = 0;
                lpPreviewInfo.bBlocked = true;
                lpPreviewInfo.dwDisplayBufNum = 15;
                // The preview is drawn into ControlHandle. The returned handle is kept in
                // RealPlayHandle for Stop and Dispose.
                RealPlayHandle = CHCNetSDK.NET_DVR_RealPlay_V40(LoginID, ref lpPreviewInfo, null, IntPtr.Zero);
                _playing = RealPlayHandle >= 0;
                
                return RealPlayHandle;
            }
            else
            {
                return -1;
            }
        }

        public override bool Stop()
        {
            // Here a handle of 0 is treated as a live preview.
            if (RealPlayHandle >= 0)
            {
                _playing = false;
                return CHCNetSDK .NET_DVR_StopRealPlay(RealPlayHandle);
            }
            return false;
        }

        /// <summary>
        /// When called through a BaseIPCamera reference with no argument, fileName takes the base
        /// declaration's default of an empty string.
        /// </summary>
        public override bool Capture(string fileName)
        {
            CHCNetSDK.NET_DVR_JPEGPARA lpJpegPara = new CHCNetSDK.NET_DVR_JPEGPARA();
            //JPEG图像质量，数值越小，图像质量越高（0-最好,1-较好,2-一般）
            lpJpegPara.wPicQuality = 0;
            //抓图分辨率
            lpJpegPara.wPicSize = 0xff;
            return CHCNetSDK.NET_DVR_CaptureJPEGPicture(LoginID, 1, ref lpJpegPara, fileName);
        }

        public override void Dispose()
        {
            if (_playing)
            {
                CHCNetSDK.NET_DVR_StopRealPlay(RealPlayHandle);
                _playing = false;
            }
            if (_loggedIn)
            {
                CHCNetSDK.NET_DVR_Logout(LoginID);
                _loggedIn = false;
            }
            
        }
    }
}
