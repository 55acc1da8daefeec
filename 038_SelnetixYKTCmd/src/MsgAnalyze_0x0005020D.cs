namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询常开时段 回应 (0x4020D 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's normally-open periods, read by YKTCmdHelper.Cmd0x4020002 (Group, StartTime, EndTime).
    /// </summary>
    public class MsgAnalyze_0x0005020D : DK402InfoListResponse
    {
        public override int MsgID { get { return 0x0005020D; } }
    }
}
