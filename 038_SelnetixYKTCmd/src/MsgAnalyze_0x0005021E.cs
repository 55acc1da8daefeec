namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 查询节假日 回应 (0x4021E 的回应): a list of DK402CommInfo, as 0x00050206;
    /// the door's holidays, read by YKTCmdHelper.Cmd0x4020008 (StartTime).
    /// </summary>
    public class MsgAnalyze_0x0005021E : DK402InfoListResponse
    {
        public override int MsgID { get { return 0x0005021E; } }
    }
}
