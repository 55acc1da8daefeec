// Stand-in for HIKNetSDKCS, the camera maker's C# wrapper class CHCNetSDK over its native network
// SDK (HCNetSDK.dll). Neither the wrapper nor the native library is served by any registry, and
// no camera is reachable here, so this holds only what the callers (002_IPCameraSDK,
// 054_SelnetixYKTDevices) use and answers as the SDK does when no device can be reached:
// init fails, login and preview give handle -1, every other call gives false.
using System;

namespace HIKNetSDKCS
{
    /// <summary>
    /// 网络 SDK（替身）：没有原生库，也没有设备，所有调用都按"连不上设备"作答。
    /// </summary>
    public class CHCNetSDK
    {
        /// <summary>
        /// 设备信息（登录时输出）
        /// </summary>
        public struct NET_DVR_DEVICEINFO_V30
        {
        }

        /// <summary>
        /// 预览参数
        /// </summary>
        public struct NET_DVR_PREVIEWINFO
        {
            public int lChannel;
            public uint dwStreamType;
            public uint dwLinkMode;
            public IntPtr hPlayWnd;
            public bool bBlocked;
            public uint dwDisplayBufNum;
        }

        /// <summary>
        /// JPEG 抓图参数
        /// </summary>
        public struct NET_DVR_JPEGPARA
        {
            public ushort wPicSize;
            public ushort wPicQuality;
        }

        /// <summary>
        /// 预览数据回调
        /// </summary>
        public delegate void REALDATACALLBACK(int lRealHandle, uint dwDataType, IntPtr pBuffer, uint dwBufSize, IntPtr pUser);

        /// <summary>
        /// 初始化 SDK；原生库不存在，返回 false
        /// </summary>
        public static bool NET_DVR_Init()
        {
            return false;
        }

        /// <summary>
        /// 登录设备；失败返回 -1
        /// </summary>
        public static int NET_DVR_Login_V30(string sDVRIP, int wDVRPort, string sUserName, string sPassword, ref NET_DVR_DEVICEINFO_V30 lpDeviceInfo)
        {
            return -1;
        }

        /// <summary>
        /// 注销登录
        /// </summary>
        public static bool NET_DVR_Logout(int iUserID)
        {
            return false;
        }

        /// <summary>
        /// 开始实时预览；失败返回 -1
        /// </summary>
        public static int NET_DVR_RealPlay_V40(int iUserID, ref NET_DVR_PREVIEWINFO lpPreviewInfo, REALDATACALLBACK fRealDataCallBack_V30, IntPtr pUser)
        {
            return -1;
        }

        /// <summary>
        /// 停止实时预览
        /// </summary>
        public static bool NET_DVR_StopRealPlay(int iRealHandle)
        {
            return false;
        }

        /// <summary>
        /// 抓 JPEG 图片到文件；没有设备，不写文件，返回 false
        /// </summary>
        public static bool NET_DVR_CaptureJPEGPicture(int lUserID, int lChannel, ref NET_DVR_JPEGPARA lpJpegPara, string sPicFileName)
        {
            return false;
        }
    }
}
