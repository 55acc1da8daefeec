namespace Selnetix.Cloud.Protocol
{
    using System;

    /// <summary>
    /// 新通信连接到达时触发的事件参数
    /// </summary>
    public class CommConnectedEventArgs : EventArgs
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="clientCommunicator">新通信连接</param>
        public CommConnectedEventArgs ( CloudCommunication clientCommunicator )
        {
            // The connection is stored as given; a null argument is not rejected here.
            this.ClientCommunicator = clientCommunicator;
        }

        /// <summary>
        /// 新通信连接
        /// </summary>
        public CloudCommunication ClientCommunicator { get; private set; }
    }
}
