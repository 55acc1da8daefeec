namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询模式时段 回应 (0x40213 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's mode periods, read by YKTCmdHelper.Cmd0x4020004 (Group, OpenDoorMode, StartTime, EndTime).
    /// </summary>
    public class MsgAnalyze_0x00050213 : DK402InfoListResponse
    {
        public override int MsgID { get { return 0x00050213; } }
    }
}
