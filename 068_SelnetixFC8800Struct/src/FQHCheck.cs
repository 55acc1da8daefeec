namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 看守模式楼层
    /// </summary>
    public enum FQHCheck
    {
        /// <summary>
        /// 有防潜校验码
        /// </summary>
        Yes,
        /// <summary>
        /// 没有返潜校验码
        /// </summary>
        No
    }
}
