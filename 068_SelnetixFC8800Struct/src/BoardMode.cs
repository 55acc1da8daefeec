namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// Board mode byte: 0 lift, 1 cupboard.
    /// </summary>
    public enum BoardMode
    {
        /// <summary>
        /// 梯控
        /// </summary>
        Lift=0x00,
        /// <summary>
        /// 柜控
        /// </summary>
        Cupboard=0x01
    }
}
