namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询组合时段 回应 (0x4021A 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's card groups, read by YKTCmdHelper.Cmd0x4020006 (Group, CardNo1, CardNo2).
    /// </summary>
    public class MsgAnalyze_0x0005021A : DK402InfoListResponse
    {
        public override int MsgID { get { return 0x0005021A; } }
    }
}
