using Selnetix.Comm;

namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门状态信息
    /// </summary>
    public class DoorStatusInfo
    {
        /// <summary>
        /// 门运动状态
        /// </summary>
        public bool RunStatus { get; set; }

        /// <summary>
        /// 门传感器检测状态
        /// </summary>
        public bool DoorSensorStatus { get; set; }

        /// <summary>
        /// 门报警状态
        /// </summary>
        public AlarmType DoorAlarm { get; set; }

        /// <summary>
        /// 门锁定状态
        /// </summary>
        public bool IsLocked { get; set; }

        /// <summary>
        /// 门继电器状态
        /// </summary>
        public bool DoorRelayStatus { get; set; }
    }
}
