namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 保存记录
    /// </summary>
    public enum SaveRecordMode
    {
        /// <summary>
        /// 允许写入记录循环保留
        /// </summary>
        Loop = 0,

        /// <summary>
        /// 不允许写入记录
        /// </summary>
        NoLoop = 1,
    }
}
