using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// DK402 设置系统功能选项 回应 (0x40221 的回应): one DK402SysInfo, as 0x00050203;
    /// the device's answer; YKTCmdHelper.Cmd0x4020001 reads only the result code.
    /// </summary>
    public class MsgAnalyze_0x00050221 : DK402InfoResponse<DK402SysInfo>
    {
        public override int MsgID { get { return 0x00050221; } }
    }
}
