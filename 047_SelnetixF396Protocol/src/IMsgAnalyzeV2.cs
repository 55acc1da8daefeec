using Selnetix.Comm;

namespace Selnetix.F396.Protocol
{
    /// <summary>
    /// 按命令字查找的消息解析器: 报文体与结构之间的映射, 由消息类型和命令字(Cmd)查找
    /// </summary>
    public interface IMsgAnalyzeV2 : IMsgAnalyze
    {
        /// <summary>
        /// 命令字, 与报文体中的cmd一致
        /// </summary>
        string Cmd { get; }
    }
}
