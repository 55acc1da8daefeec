namespace Selnetix.Search
{
    /// <summary>
    /// 闸机工作模式
    /// </summary>
    public enum TcpWorkMode
    {
        /// <summary>
        /// Numbering starts at 1, so TcpServer is 2 and Mix is 3, matching the byte read from the
        /// device.
        /// </summary>
        TcpClient = 1,//客户端
        TcpServer,//服务端
        Mix//混合模式
    }

}
