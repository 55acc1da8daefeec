using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置禁行时段 回应 (0x4020E 的回应): one DK402CommInfo, as 0x00050203;
    /// the period the device took back; YKTCmdHelper.Cmd0x4020003 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x0005020E : DK402InfoResponse<DK402CommInfo>
    {
        public override int MsgID { get { return 0x0005020E; } }
    }
}
