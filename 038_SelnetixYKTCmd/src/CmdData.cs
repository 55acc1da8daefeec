/*
 * Gives names to thirteen data-service message IDs, consecutive values from 0x15 to 0x21, one per
 * member, so callers can use a name instead of a raw number.
 */
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 数据服务命令的消息ID（MsgAnalyze_0x00000015 ~ MsgAnalyze_0x00000021 以 (int) 取值作 MsgID，值即各解析类名中的ID）
    /// </summary>
    public enum CmdData
    {
        LowestPromote = 0x00000015,
        ObjectNotice = 0x00000016,
        GetSwingCards = 0x00000017,
        GetAttendanceArranges = 0x00000018,
        GetYKTGradesIDs = 0x00000019,
        GetYKTClassesIDs = 0x0000001A,
        GetAskForLeaveRecords = 0x0000001B,
        GetTripRecords = 0x0000001C,
        GetSignCards = 0x0000001D,
        BaseObject = 0x0000001E,
        Identity = 0x0000001F,
        DataSync = 0x00000020,
        CloseReg = 0x00000021,
    }
}
