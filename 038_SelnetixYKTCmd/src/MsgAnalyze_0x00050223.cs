using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置输出信号 回应 (0x40223 的回应): one DK402SysInfo, as 0x00050203;
    /// the output signal the device took, read by YKTCmdHelper.Cmd0x402000D.
    /// </summary>
    public class MsgAnalyze_0x00050223 : DK402InfoResponse<DK402SysInfo>
    {
        public override int MsgID { get { return 0x00050223; } }
    }
}
