namespace Selnetix.Cloud.Comm
{
    /// <summary>
    /// 登录类型
    /// </summary>
    public enum CloudLoginType
    {
        /// <summary>
        /// There is no member for 0. default(CloudLoginType) is therefore 0, which is neither
        /// Unknown nor a named service kind.
        /// </summary>
        Unknown = -1,
        YKTService = 1,      // 一卡通服务
        AppService = 2,      // 云App服务
        WebService = 3,      // Web云服务
        LK = 4,              // LK管理

    }
}
