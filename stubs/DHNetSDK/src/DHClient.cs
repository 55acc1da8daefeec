// Stand-in for DHNetSDK, the camera maker's C# wrapper over its native network SDK
// (dhnetsdk.dll). Neither the wrapper nor the native library is served by any registry, and no
// camera is reachable here, so this holds only what the callers (002_IPCameraSDK,
// 054_SelnetixYKTDevices) use and answers as the SDK does when no device can be reached:
// init fails, login gives handle 0, every other call gives 0 / false.
using System;
using System.Text;

namespace DHNetSDK
{
    /// <summary>
    /// 断线回调（设备断开时由 SDK 调用）
    /// </summary>
    public delegate void fDisConnect(int lLoginID, StringBuilder pchDVRIP, int nDVRPort, IntPtr dwUser);

    /// <summary>
    /// 抓图数据回调
    /// </summary>
    public delegate void fSnapRev(int lLoginID, IntPtr pBuf, uint RevLen, uint EncodeType, uint CmdSerial, int dwUser);

    /// <summary>
    /// 设备信息（登录时输出）
    /// </summary>
    public struct NET_DEVICEINFO
    {
    }

    /// <summary>
    /// 设备时间
    /// </summary>
    public struct NET_TIME
    {
    }

    /// <summary>
    /// 抓图参数
    /// </summary>
    public struct SNAP_PARAMS
    {
        /// <summary>通道号</summary>
        public uint Channel;
        /// <summary>画质</summary>
        public uint Quality;
        /// <summary>图片大小</summary>
        public uint ImageSize;
        /// <summary>抓图模式</summary>
        public uint mode;
        /// <summary>流水号</summary>
        public uint CmdSerial;
    }

    /// <summary>
    /// 网络 SDK 客户端（替身）：没有原生库，也没有设备，所有调用都按"连不上设备"作答。
    /// </summary>
    public static class DHClient
    {
        /// <summary>
        /// 初始化 SDK；原生库不存在，返回 false
        /// </summary>
        public static bool DHInit(fDisConnect cbDisConnect, IntPtr dwUser)
        {
            return false;
        }

        /// <summary>
        /// 登录设备；失败返回 0，error 为 9（主连接失败）
        /// </summary>
        public static int DHLogin(string pchDVRIP, ushort wDVRPort, string pchUserName, string pchPassword, out NET_DEVICEINFO lpDeviceInfo, out int error)
        {
            lpDeviceInfo = new NET_DEVICEINFO();
            error = 9;
            return 0;
        }

        /// <summary>
        /// 注销登录
        /// </summary>
        public static bool DHLogout(int lLoginID)
        {
            return false;
        }

        /// <summary>
        /// 开始实时预览；失败返回 0
        /// </summary>
        public static int DHRealPlay(int lLoginID, int nChannelID, IntPtr hWnd)
        {
            return 0;
        }

        /// <summary>
        /// 停止实时预览
        /// </summary>
        public static bool DHStopRealPlay(int lRealHandle)
        {
            return false;
        }

        /// <summary>
        /// 设置抓图回调；没有设备，回调永远不会被调用
        /// </summary>
        public static void DHSetSnapRevCallBack(fSnapRev OnSnapRevMessage, int dwUser)
        {
        }

        /// <summary>
        /// 请求抓图
        /// </summary>
        public static bool DHSnapPicture(int lLoginID, SNAP_PARAMS par)
        {
            return false;
        }

        /// <summary>
        /// 读取设备时间配置
        /// </summary>
        public static bool DHGetDevConfig(int lLoginID, ref NET_TIME timeInfo)
        {
            return false;
        }
    }
}
