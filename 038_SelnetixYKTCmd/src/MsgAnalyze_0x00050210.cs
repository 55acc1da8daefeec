namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询禁行时段 回应 (0x40210 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's normally-closed periods, read by YKTCmdHelper.Cmd0x4020002 (Group, StartTime, EndTime).
    /// </summary>
    public class MsgAnalyze_0x00050210 : DK402InfoListResponse
    {
        public override int MsgID { get { return 0x00050210; } }
    }
}
