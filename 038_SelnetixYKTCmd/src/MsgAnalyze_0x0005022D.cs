using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 获取设备时间 回应 (0x4022D 的回应): one DK402CommInfo, as 0x00050203;
    /// the device clock, read by YKTCmdHelper.Cmd0x402000B (StartTime).
    /// </summary>
    public class MsgAnalyze_0x0005022D : DK402InfoResponse<DK402CommInfo>
    {
        public override int MsgID { get { return 0x0005022D; } }
    }
}
