namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 定义U20C加密枪数据操作类型
    /// </summary>
    public enum U20CFuncType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,

        /// <summary>
        /// 做用户卡
        /// </summary>
        UserCard,

        /// <summary>
        /// 做设置卡
        /// </summary>
        SettingCard,

        /// <summary>
        /// 消除卡数据
        /// </summary>
        Empty,
              
        /// <summary>
        /// 读用户卡
        /// </summary>
        ReadUserCard,

        /// <summary>
        /// 读设置卡
        /// </summary>
        ReadSettingCard,

        /// <summary>
        /// IC卡加密
        /// </summary>
        ICCard
    }
}
