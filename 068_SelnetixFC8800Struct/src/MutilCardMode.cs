namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 首卡标志类型
    /// </summary>
    public enum MutilCardMode
    {
        /// <summary>
        /// 进门首卡标志1
        /// </summary>
        EnterDoorMutilCard = 0x01,

        /// <summary>
        /// 出门首卡
        /// </summary>
        LeaveDoorMutilCard= 0x02,
        /// <summary>
        /// 连通标志
        /// </summary>
        Comm=0x03
    }
}
