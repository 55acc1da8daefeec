namespace F395Tool
{
    /// <summary>
    /// 语言
    /// </summary>
    public enum LanguageType
    {
        English,    //英文
        Chinese,    //中文
    }

    /// <summary>
    /// 协议类型
    /// </summary>
    public enum ProtocolType
    {
        /// <summary>
        /// Protocol the simulated data is sent with.
        /// </summary>
        Green,  //绿色健康协议
        Http,   //http协议
    }

    /// <summary>
    /// Kinds of log entry.
    /// </summary>
    public enum LogDefine
    {
        Normal,     //普通
        Send,       //发送数据
        Received,   //接收数据
        Success,    //成功
        Error,      //错误
        Notify,     //通知
    }
}
