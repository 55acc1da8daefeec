using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 时间校正 回应 (0x40224 的回应): one DK402SysInfo, as 0x00050203;
    /// the speed mode and seconds the device took, read by YKTCmdHelper.Cmd0x402000E.
    /// </summary>
    public class MsgAnalyze_0x00050224 : DK402InfoResponse<DK402SysInfo>
    {
        public override int MsgID { get { return 0x00050224; } }
    }
}
