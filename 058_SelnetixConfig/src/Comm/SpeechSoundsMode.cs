namespace Selnetix.Config.Comm
{
    /// <summary>
    /// 语音播报模式（SpeechSoundsConfig 中 Item 的 Mode 值，按数值读入）
    /// </summary>
    public enum SpeechSoundsMode
    {
    }
}
