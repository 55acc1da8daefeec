using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 删除节假日 回应 (0x4021D 的回应): one DK402CommInfo, as 0x00050203;
    /// the device's answer; YKTCmdHelper.Cmd0x4020011 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x0005021D : DK402InfoResponse<DK402CommInfo>
    {
        public override int MsgID { get { return 0x0005021D; } }
    }
}
