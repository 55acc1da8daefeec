namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// Values set by the device are explicit, while unmarked members continue counting from the one
    /// before. DeviceOffline is 8, NotFoundCard is 9, and TenPwdError through
    /// EqualsSerialNumberError run from 50 to 56.
    /// </summary>
    public enum ResultCode_S7
    {
        /// <summary>
        /// OK is the only success value. Timeout is -1 so that it cannot collide with any code
        /// above 0.
        /// </summary>
        OK = 0,

        /// <summary>
        /// 等待超时
        /// </summary>
        Timeout = -1,

        /// <summary>
        /// 无权限
        /// </summary>
        NOPrivilege = 1,

        /// <summary>
        /// 没有可用连接
        /// </summary>
        NOAvailableConnection = 2,

        /// <summary>
        /// 服务报文无法识别
        /// </summary>
        MsgUnsupported = 3,

        /// <summary>
        /// 报文出错
        /// </summary>
        MsgError = 5,

        /// <summary>
        /// 连接未打开
        /// </summary>
        ConnectNotOpen = 7,

        /// <summary>
        /// 设备离线
        /// </summary>
        DeviceOffline,

        /// <summary>
        /// 未找到卡片
        /// </summary>
        NotFoundCard,
        /// <summary>
        /// S7密码错误
        /// </summary>
        S7PwdError = 49,
        /// <summary>
        /// X10密码错误
        /// </summary>
        TenPwdError,
        /// <summary>
        /// 使用人数已满
        /// </summary>
        UseNowFull,
        /// <summary>
        /// 请求报文参数错误
        /// </summary>
        ParamsError,
        /// <summary>
        /// 请求报文版本错误
        /// </summary>
        VersionError,
        /// <summary>
        /// 无效操作
        /// </summary>
        InvalidCmd,
        /// <summary>
        /// 需要系统密码
        /// </summary>
        NeetSysPwd,
        /// <summary>
        /// 配对模式输入卡匹配卡序列号错误
        /// </summary>
        EqualsSerialNumberError
    }
}
