namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 开门门头接口校验模式
    /// </summary>
    public enum OpenDoorValidMode
    {
        /// <summary>
        /// 关闭开值验校
        /// </summary>
        Enabled = 0x00,
        /// <summary>
        /// 伴随模式AB校验
        /// </summary>
        AAndBValid = 0x01,
        /// <summary>
        /// 定时校验
        /// </summary>
        FixedValid = 0x02,
        /// <summary>
        /// 次数校验
        /// </summary>
        CountValid=0x03
    }
}
