namespace Selnetix.FC8800.Struct
{
    /// <summary>
    /// 音量设置
    /// </summary>
    public enum SoundMsgType
    {
        /// <summary>
        /// 租客音乐音量大
        /// </summary>
        Rent=0X01,

        /// <summary>
        /// 管理员音量数
        /// </summary>
        Manager=0X02
    }
}
