namespace Selnetix.Config.Comm
{
    /// <summary>
    /// 语音播报信息
    /// </summary>
    public class SpeechSoundsInfo 
    {
        /// <summary>
        /// 播放内容
        /// </summary>
        public string Content { get; set; }
        /// <summary>
        /// 说明
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// 是否启用
        /// </summary>
        public bool IsOpen { get; set; }
        /// <summary>
        /// 播报模式
        /// </summary>
        public SpeechSoundsMode Mode { get; set; }
    }
}
