namespace Selnetix.Mellatro.Protocol
{
    /// <summary>
    /// Timeout is the only negative code and is used when the link does not answer; the positive
    /// codes are device-side results. The value 4 is not used.
    /// </summary>
    public enum ResultCodeDK401:int
    {
        OK = 0,          //正确
        Timeout = -1,    //超时，针对通讯不通的情况
        NOPrivilege = 1, //407没有权限
        NOAvailableConnection = 2,  //407没有可用连接
        MsgUnsupported = 3,         //407消息不支持
        MsgError = 5,               //407消息错误
        ParamsError = 6,            //407参数错误
        ConnectNotOpen = 7,         //407连接没打开
        DeviceOffline = 8,          //407设备脱机

        
    }
}
