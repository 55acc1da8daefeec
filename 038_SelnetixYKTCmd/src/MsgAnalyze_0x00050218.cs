using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置组合时段 回应 (0x40218 的回应): one DK402CommInfo, as 0x00050203;
    /// the group the device took back; YKTCmdHelper.Cmd0x4020007 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x00050218 : DK402InfoResponse<DK402CommInfo>
    {
        public override int MsgID { get { return 0x00050218; } }
    }
}
