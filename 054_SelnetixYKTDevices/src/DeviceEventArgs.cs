/*
 * Event argument types for device events. The base type carries the server-side device handler
 * that raised the event, and SwingCardEventArgs adds the door identity and the card-swipe details.
 */
using System;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Devices
{
    /// <summary>
    /// 设备相关事件
    /// </summary>
    public class DeviceEventArgs:EventArgs
    {
        public DeviceEventArgs(BaseDeviceServerHandler handler)
        {
            this.ServerHandler = handler;
        }
        /// <summary>
        /// 设备处理对象
        /// </summary>
        public BaseDeviceServerHandler ServerHandler { get; set; }
    }


    /// <summary>
    /// The swipe details are exposed as ActualTimeState. The handler, door and swipe info are all
    /// set from constructor arguments.
    /// </summary>
    public class SwingCardEventArgs:DeviceEventArgs
    {
        public SwingCardEventArgs(BaseDeviceServerHandler handler, IdentityGUID doorGuid, SwingCardInfo info)
            : base(handler)
        {
            this.DoorGuid = doorGuid;
            this.ActualTimeState = info;
        }
        /// <summary>
        /// 设备门GUID
        /// </summary>
        public IdentityGUID DoorGuid { get; set; }
        /// <summary>
        /// 刷卡信息
        /// </summary>
        public SwingCardInfo ActualTimeState { get; set; }
    }
}
