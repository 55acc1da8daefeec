using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置设备时间 回应 (0x4022C 的回应): one DK402CommInfo, as 0x00050203;
    /// the device clock after the set, read by YKTCmdHelper.Cmd0x402000C (StartTime).
    /// </summary>
    public class MsgAnalyze_0x0005022C : DK402InfoResponse<DK402CommInfo>
    {
        public override int MsgID { get { return 0x0005022C; } }
    }
}
