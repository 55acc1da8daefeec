namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// Card read mode byte: 0 wait, 1 exit.
    /// </summary>
    public enum BrushCardMode
    {
        /// <summary>
        /// 正常等待
        /// </summary>
        Wait =0x00,
        /// <summary>
        /// 正常退出
        /// </summary>
        Exit =0x01
    }
}
