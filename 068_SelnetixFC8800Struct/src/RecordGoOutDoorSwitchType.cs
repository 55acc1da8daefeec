namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 出门开关记录
    /// </summary>
    public enum RecordGoOutDoorSwitchType
    {
        /// <summary>
        /// 合法开门
        /// </summary>
        LegalDoor=0x01,

        /// <summary>
        /// 当前时段无效
        /// </summary>
        TimeIntervalInvalid=0x02,

        /// <summary>
        /// 按钮锁定
        /// </summary>
        LockedButton=0x03,

        /// <summary>
        /// 控制器之内已过期
        /// </summary>
        ControllerAlreadExpire=0x04,

        /// <summary>
        /// 锁定按钮,不开门
        /// </summary>
        LockedButtonNoOpenDoor=0x05
    }
}
