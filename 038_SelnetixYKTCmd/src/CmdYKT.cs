namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// LED（0x00003001 ~ 0x00003005）与 F395 ~ F398 应答（0x00498001 ~ 0x00498019）命令的消息ID，
    /// 值即各解析类名中的ID，与 YKTMessageID 的 YKT_0x0000300x / YKT_0x004980xx 相同
    /// </summary>
    public enum CmdYKT
    {
        UploadLED = 0x00003001,
        QueryLED = 0x00003002,
        AddLED = 0x00003003,
        UpdateLED = 0x00003004,
        SyncLED = 0x00003005,
        YKT_End = 0x00498001,
        Keepalive = 0x00498011,
        GetVisitorConfig = 0x00498012,
        PhotoCheck = 0x00498013,
        Login = 0x00498014,
        KonwOrder = 0x00498015,
        ExcutePhotoCheck = 0x00498016,
        VisitorConfig = 0x00498017,
        StopPhotoCheck = 0x00498018,
        SendMessage = 0x00498019,
    }
}
