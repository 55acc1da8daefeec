namespace Selnetix.Cloud.Handler
{
    /// <summary>
    /// 附加信息字典类型
    /// </summary>
    public enum ExtraInfoKey : int
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 地址
        /// </summary>
        Address = 1
    }
}
