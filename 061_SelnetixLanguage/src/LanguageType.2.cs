namespace Selnetix.Language
{
    /// <summary>
    /// 多语言国际化语言类型,扩展时往枚举后面再增加项，值必须依次+1 
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// 简体中文
        /// </summary>
        ZH_CN = 1,
        /// <summary>
        /// 美国语言
        /// </summary>
        EN_US = 2,
    }
}
