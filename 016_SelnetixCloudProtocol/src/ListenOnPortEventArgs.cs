namespace Selnetix.Cloud.Protocol
{
    using System;

    /// <summary>
    /// CommMgr监听端口成功时触发的事件
    /// </summary>
    public class ListenOnPortEventArgs : EventArgs
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="port">监听端口</param>
        /// <param name="isSucceed">是否监听端口成功</param>
        public ListenOnPortEventArgs ( int port, bool isSucceed )
        {
            // IsSucceed can be false, so a handler must check it rather than treat the event
            // itself as success.
            this.Port = port;
            // The port is reported as passed in, whether or not listening succeeded.
            this.IsSucceed = isSucceed;
        }

        /// <summary>
        /// 监听端口
        /// </summary>
        public int Port { get; private set; }

        /// <summary>
        /// 是否监听端口成功
        /// </summary>
        public bool IsSucceed { get; private set; }
    }
}
