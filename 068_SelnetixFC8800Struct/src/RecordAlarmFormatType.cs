namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 报警记录格式类型
    /// </summary>
    public enum RecordAlarmFormatType
    {
        /// <summary>
        /// 门磁报警
        /// </summary>
        DoorSensorAlarm = 1,
        /// <summary>
        /// 匪警报警(控制器专用报警输入信号)
        /// (From 17529 ～17789的24小时制匪警定时报警开关)
        /// </summary>
        GangsterAlarm = 2,
        /// <summary>
        /// 消防报警专用报警输入
        /// </summary>
        FireFightingAlarm = 3,
        /// <summary>
        /// 无效卡报警
        /// </summary>
        InvalidCardAlarm = 4,
        /// <summary>
        /// 劫持报警
        /// </summary>
        CoerceAlarm = 5,
        /// <summary>
        /// 消防报警通（消防联动）
        /// </summary>
        FireFightingNotify = 6,
        /// <summary>
        /// 烟雾报警
        /// </summary>
        SmogAlarm = 7,
        /// <summary>
        /// 防盗报警
        /// </summary>
        GuardAgainstTheftAlarm = 8,
        /// <summary>
        /// 黑名单报警
        /// </summary>
        BlackListAlarm = 9,
        /// <summary>
        /// 开门超时报警
        /// </summary>
        OpenDoorTimeoutAlarm = 10,

        /// <summary>
        /// 门磁报警取消
        /// </summary>
        DoorSensorAlarmCancel = 0x11,
        /// <summary>
        /// 匪警报警取消(控制器专用报警输入信号)
        /// (From 17529 ～17789的24小时制匪警定时报警开关)
        /// </summary>
        BanditAlarmCancel = 0x12,
        /// <summary>
        /// 消防报警取消专用报警输入
        /// </summary>
        FireFightingCancel = 0x13,
        /// <summary>
        /// 无效卡报警取消
        /// </summary>
        InvalidCardAlarmCancel = 0x14,
        /// <summary>
        /// 劫持报警取消
        /// </summary>
        CoerceCancel = 0x15,

        /// <summary>
        /// 烟雾报警取消
        /// </summary>
        SmogAlarmCancel = 0x17,
        /// <summary>
        /// 防盗取消报警
        /// </summary>
        GuardAgainstTheftAlarmCancel = 0x18,
        /// <summary>
        /// 黑名单报警取消
        /// </summary>
        BlackListAlarmCancel = 0x19,
        /// <summary>
        /// 开门超时报警取消
        /// </summary>
        OpenDoorTimeoutAlarmCancel = 0x1a,

        /// <summary>
        /// 门磁报警(通讯复位)
        /// </summary>
        DoorSensorAlarmCancelNotify = 0x21,

        /// <summary>
        /// 匪警报警(控制器专用报警输入信号)
        /// (From 17529 ～17789的24小时制匪警定时报警开关
        /// </summary>
        BanditAlarmCancelNotify = 0x22,

        /// <summary>
        /// 消防报警(专用报警输入信号)
        /// </summary>
        FireFightingCancelNotify = 0x23,

        /// <summary>
        /// 无效卡报警(通讯复位)
        /// </summary>
        InvalidCardAlarmCancelNotify = 0x24,
        /// <summary>
        /// 劫持报警(通讯复位)
        /// </summary>
        CoerceCancelNotify = 0x25,

        /// <summary>
        /// 烟雾报警(通讯复位)
        /// </summary>
        SmogAlarmCancelNotify = 0x27,
        /// <summary>
        /// 防盗报警(通讯复位)
        /// </summary>
        GuardAgainstTheftAlarmCancelNotify = 0x28,
        /// <summary>
        /// 黑名单报警(通讯复位)
        /// </summary>
        BlackListAlarmCancelNotify = 0x29,
        /// <summary>
        /// 开门超时报警(通讯复位)
        /// </summary>
        OpenDoorTimeoutAlarmCancelNotify = 0x2a,
        /// <summary>
        /// 撬机报警
        /// </summary>
        TamperAlarm = 0xFc,
        /// <summary>
        /// 解除撬机报警
        /// </summary>
        RelieveTamperAlarm = 0xFD,
    }
}
