namespace Selnetix.Language
{
    /// <summary>
    /// 语言类型
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 简体中文
        /// </summary>
        ZH_CN,

        /// <summary>
        /// 美国英文
        /// </summary>
        EN_US
    }
}
