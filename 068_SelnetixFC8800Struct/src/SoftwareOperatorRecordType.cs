namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 人为操作报警类型
    /// </summary>
    public enum SoftwareOperatorRecordType
    {
        /// <summary>
        /// 开门
        /// </summary>
        RemoteOpenDoor = 0x01,
        /// <summary>
        /// 关门
        /// </summary>
        RemoteCloseDoor = 0x02,

        /// <summary>
        /// 操作员远程常开
        /// </summary>
        RemoteNormallyOpen = 0x03,
        /// <summary>
        /// 自动实现常开
        /// </summary>
        AutoNormallyOpen =0x04,
        /// <summary>
        /// 结束自动常开
        /// </summary>
        AutoCloseDoor = 0x05,
        /// <summary>
        /// 室外按钮触发常开
        /// </summary>
        OutDoorBtnNormallyOpen = 0x06,
        /// <summary>
        /// 室外按钮关闭常开
        /// </summary>
        OutDoorBtnNormallyClose = 0x07,
        /// <summary>
        /// 挂锁
        /// </summary>
        Lock = 0x08,
        /// <summary>
        /// 解锁
        /// </summary>
        UnLock = 0x09,

        /// <summary>
        /// 控制器锁定
        /// </summary>
        DeviceLock=0x0A,
        /// <summary>
        /// 控制器解锁
        /// </summary>
        DeviceUnLock=0x0B,
        /// <summary>
        /// 门内超时延长
        /// </summary>
        AlarmLock =0x0C,
        /// <summary>
        /// 门内超时延长
        /// </summary>
        AlarmUnLock =0x0D,

    }

}
