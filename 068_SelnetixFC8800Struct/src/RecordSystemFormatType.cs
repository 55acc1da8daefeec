namespace Selnetix.FC8800.Struct
{
    /// <summary>
    ///系统记录格式类型
    /// </summary>
    public enum RecordSystemFormatType
    {
        /// <summary>
        /// 门常开开启(门常开 无需刷管理卡【卡 67- 0x01】)
        /// </summary>
        Mode1 = 0x01,

        /// <summary>
        /// 门常开关闭(门常开 门常开关闭 无需刷卡【卡 67- 0x02】)
        /// </summary>
        Mode2 = 0x02,
        /// <summary>
        /// 门常开(门常开 系统管理员卡开门【卡 67- 0x03】)
        /// </summary>
        Mode3 = 0x03,

        /// <summary>
        /// 系统挂锁(系统挂锁【卡 67- 0x04】)
        /// </summary>
        Mode4 = 0x04,

        /// <summary>
        /// 系统挂锁解锁(系统挂锁解锁【卡 67- 0x05】)
        /// </summary>
        Mode5 = 0x05,
        /// <summary>
        /// 掉电启动(掉电启动PowerUP【卡 67- 0x06】)
        /// </summary>
        Mode6 = 0x06,
        /// <summary>
        /// 掉电/重启(掉电/重启PowerOFF【卡 67- 0x07】)
        /// </summary>
        Mode7 = 0x07,
        /// <summary>
        /// 清空所有首卡权限(管理卡清空所有首卡权限【卡 67- 0x08】)
        /// </summary>
        Mode8 = 0x08,

        /// <summary>
        /// 布防(布防【卡 67- 0x09】)
        /// </summary>
        Mode9 = 0x09,
        /// <summary>
        /// 撤防(撤防【卡 67- 0x0A】)
        /// </summary>
        Mode10 = 0x0A,

        /// <summary>
        /// 写入权限(写入权限【卡 67- 0x0B】)
        /// </summary>
        Mode11 = 0x0B,

        /// <summary>
        /// 撬机报警(撬机报警【0x0C】)
        /// </summary>
        Mode12 = 0x0C,
    }
}
