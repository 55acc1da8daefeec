namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// DK402 命令的报文类型ID（与 DK402SPMenuHandle 中直接写出的ID相同）
    /// </summary>
    public enum TXCode
    {
        /// <summary>
        /// 远程开门（按 DevBaseInfo.SDID 指定的门）
        /// </summary>
        TX1003_InitiativeOpenDoor = 0x00040226,
        /// <summary>
        /// 紧急开门
        /// </summary>
        TX1610_MJUrgentOpenDoor = 0x00040227,
        /// <summary>
        /// 紧急关门
        /// </summary>
        TX1613_MJUrgentCloseDoor = 0x00040228,
        /// <summary>
        /// 结束紧急状态
        /// </summary>
        TX1616_MJFinishSatus = 0x00040229
    }
}
