namespace Selnetix.CommManager
{
    public enum CommModuleType
    {
        /// <summary>
        /// First member, so a default-initialized CommModuleType field reads as Unknown until a
        /// real module kind is assigned.
        /// </summary>
        Unknown,
        /// <summary>
        /// U20奖惩卡片机
        /// </summary>
        U20CW,
        /// <summary>
        /// 出闸机
        /// </summary>
        BrakeMachine,
        /// <summary>
        /// 校内网卡
        /// </summary>
        HCC,
    };
}
