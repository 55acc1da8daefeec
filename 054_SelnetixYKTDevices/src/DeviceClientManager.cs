using Selnetix.FC8800.Protocol;
using Selnetix.FC8864.Protocol;
using Selnetix.Mellatro.Protocol;
using Selnetix.S7.Protocol;
using Selnetix.U20C.Protocol;

using Selnetix.Search;
using Selnetix.Comm;

using System.Windows;
using System.Windows.Controls;
using Selnetix.CustomControl;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// Contract for a device service that accepts device connections on a network port. ClientType
    /// tells callers which device family the implementation serves.
    /// </summary>
    public interface IDeviceClientManager
    {
        /// <summary>
        /// 监听端口
        /// </summary>
        int ListenPort { get; }

        /// <summary>
        /// 设备类型
        /// </summary>
        DeviceClientType ClientType { get; }


        /// <summary>
        /// 启动设备网络监听
        /// </summary>
        void StartListen();

        /// <summary>
        /// 停止设备网络监听
        /// </summary>
        void StopListen();
 
    }

    /// <summary>
    /// 解密字符类型
    /// </summary>
    public enum MaskType
    {
        /// <summary>
        /// 持卡人姓名
        /// </summary>
        Name=0,
        /// <summary>
        /// 身份证号
        /// </summary>
        CredentialsNum=1,
        /// <summary>
        /// 性别
        /// </summary>
        Sex=2,

        /// <summary>
        /// 卡号
        /// </summary>
        CardNo = 3,

         /// <summary>
        /// 部门
        /// </summary>
        Department = 4,
        /// <summary>
        /// 设备位置
        /// </summary>
        DevLocation = 5,
        /// <summary>
        /// 刷卡事件类型
        /// </summary>
        CardEvent = 6
    }

    /// <summary>
    /// 设备客户端类型
    /// </summary>
    public enum DeviceClientType
    {
        /// <summary>
        /// BH设备客户端
        /// </summary>
        BH=1,

        /// <summary>
        /// S7设备客户端
        /// </summary>
        S7=2,
    }

    /// <summary>
    ///   视频服务器发送内容事件回调
    /// </summary>
    /// <param name="e"></param>
    public delegate void VideoStatetHandler(VideoEventArgs e);
    /// <summary>
    ///  LED显示屏状态事件回调
    /// </summary>
    /// <param name="e"></param>
    public delegate void LEDStatetHandler(LEDEventArgs e);
    /// <summary>
    ///      拍照服务器拍照内容事件回调
    /// </summary>
    /// <param name="e"></param>
    public delegate void CaptureHandler(CaptureEventArgs e);

    /// <summary>
    ///   刷卡时触发的事件
    /// </summary>
    /// <param name="e"></param>
    public delegate void ReadCardHandler(ReadCardEventArgs e);
    /// <summary>
    /// 设备状态事件
    /// </summary>
    /// <param name="e"></param>
    public delegate void DeviceStatetHandler(DeviceEventArgs e);
    /// <summary>
    /// 设备对时请求
    /// </summary>
    /// <param name="e"></param>
    public delegate void DeviceActualTimeHandler(SwingCardEventArgs e);
}
