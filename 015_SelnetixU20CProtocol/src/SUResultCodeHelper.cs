/*
 * Defines the result codes for U20C operations and two extension methods that classify them. Only
 * OK counts as success. Every other value counts as an error, including any integer cast to the
 * enum that no member names.
 */
namespace Selnetix.U20C.Protocol
{
    /// <summary>
    /// Values are not contiguous: 0x04, 0x06 and 0x0A through 0x30 have no member.
    /// </summary>
    public enum ResultCode_U20C
    {
        OK = 0x00000000,//执行成功
        NOPrivilege = 0x00000001,//没有权限
        NOAvailableConnection = 0x00000002,//有效连接缺失，如服务重启
        MsgUnsupported = 0x00000003,//消息不支持
        MsgError = 0x00000005,//消息语义错误

        //交易服务推过来的：
        ConnectNotOpen = 0x00000007,//U2C0Z连接器打开失败
        DeviceOffline = 0x00000008,//设备离线
        NotFoundCard = 0x00000009,//未找到卡
        PleasePutInACard = 0x00000031,//请放入卡片
        NullCardReset = 0x00000032,//卡片上电失败
        NullCard = 0x00000033,//卡为测试卡
        CheckPwdError = 0x00000034,//密码校验错误

        InitAginReadWrite = 0x00000035,//初始化再读写

        PwdErrorOrSysCard = 0x00000036,//密码错误或系统卡

        Timeout = 0x00000037,//操作超时

        OperatorFaild = 0x00000038,//写卡操作指令失败
        
        SpaceFull = 0x00000039,//卡空间已满
        
        NoFindCard = 0x0000003A,//未找到卡
        
        CmdInvalid = 0x0000003B,//命令无效
        
        CmdEParamsrror = 0x0000003C,//命令参数错误
    }

    public static class SUResultCodeHelper
    {
        public const int OK_FIX = 0;
        public const int ERROR_FIX = 0;

        public static bool IsOK(this ResultCode_U20C pwResultCode)
        {
            return pwResultCode == ResultCode_U20C.OK;
        }

        public static bool IsError(this ResultCode_U20C pwResultCode)
        {
            // Exact negation of IsOK, so the two never agree for one code.
            return !IsOK(pwResultCode);
        }
    }
}
