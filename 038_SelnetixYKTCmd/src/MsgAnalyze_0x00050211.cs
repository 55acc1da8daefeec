using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置模式时段 回应 (0x40211 的回应): one DK402CommInfo, as 0x00050203;
    /// the period the device took back; YKTCmdHelper.Cmd0x4020005 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x00050211 : DK402InfoResponse<DK402CommInfo>
    {
        public override int MsgID { get { return 0x00050211; } }
    }
}
