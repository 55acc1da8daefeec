namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 进出类型
    /// </summary>
    public enum AccessSignType
    {
        /// <summary>
        /// 无
        /// </summary>
        None,

        /// <summary>
        /// 进入
        /// </summary>
        IN,

        /// <summary>
        /// 外出
        /// </summary>
        Out,
    }
}
