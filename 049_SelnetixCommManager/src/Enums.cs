namespace Selnetix.CommManager
{
    /// <summary>
    /// Contract every communication module implements so callers can start and release it without
    /// knowing the concrete type; Init is expected before use and Dispose when the module is no
    /// longer needed.
    /// </summary>
    public interface ICommModuleControl
    {
        CommModuleType CurrentModuleType { get; }

        void Init();

        void Dispose();
    }

    /// <summary>
    /// 通讯模块类型
    /// </summary>
    public enum CommModuleType
    {
        /// <summary>
        /// First member, so an unset CommModuleType field defaults to Unknown rather than a real
        /// module.
        /// </summary>
        Unknown,

        /// <summary>
        /// U20C-W
        /// </summary>
        U20CW
    }

    /// <summary>
    /// 当前功能类型
    /// </summary>
    public enum U20CFuncType
    {
        /// <summary>
        /// 普通状态
        /// </summary>
        None,

        /// <summary>
        /// 用户卡
        /// </summary>
        UserCard,

        /// <summary>
        /// 设置卡
        /// </summary>
        SettingCard,

        /// <summary>
        /// 擦除卡片
        /// </summary>
        Empty,

        /// <summary>
        /// 读取用户卡
        /// </summary>
        ReadUserCard,

        /// <summary>
        /// 读取设置卡
        /// </summary>
        ReadSettingCard,

        /// <summary>
        /// IC卡
        /// </summary>
        ICCard
    }
}
