namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 状态记录模块类型
    /// </summary>
    public enum RecordModuleType
    {
        /// <summary>
        /// 刷卡
        /// </summary>
        ReadCard=0x01,
        /// <summary>
        /// 出门开关
        /// </summary>
        GoOutSwitch=0x02,

        /// <summary>
        /// 门磁
        /// </summary>
        DoorSensor=0x03,
        /// <summary>
        /// 人为操作
        /// </summary>
        SoftwareOperator=0x04,
        /// <summary>
        /// 报警
        /// </summary>
        Alarm=0x05,
        /// <summary>
        /// 区域联锁
        /// </summary>
        System=0x06
    }
}
