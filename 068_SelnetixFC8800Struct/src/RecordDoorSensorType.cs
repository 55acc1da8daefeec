namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 门磁类型记录
    /// </summary>
    public enum RecordDoorSensorType
    {
        /// <summary>
        /// 开门
        /// </summary>
        OpenDoor = 0x01,
        /// <summary>
        /// 关门
        /// </summary>
        CloseDoor = 0x02,

        /// <summary>
        /// 进入报警状态
        /// </summary>
        EnterAlarmState = 0x03,

        /// <summary>
        /// 退出报警状态
        /// </summary>
        ExitAlarmState = 0x04,
        /// <summary>
        /// 门未正确关闭
        /// </summary>
        DoorIsNotProperlyClosed=0x05
    }
}
