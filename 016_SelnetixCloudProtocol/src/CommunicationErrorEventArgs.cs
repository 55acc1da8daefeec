namespace Selnetix.Cloud.Protocol
{
    using System;

    /// <summary>
    /// 通信层中监听上报事件的参数
    /// </summary>
    public class CommunicationErrorEventArgs : EventArgs
    {
        /// <summary>
        /// 用GlobalDefine定义
        /// 通信层出错来源
        /// </summary>
        public int ErrorSrc { get; private set; }

        /// <summary>
        /// 用GlobalDefine定义
        /// 通信层错误代码
        /// </summary>
        public int ErrorCode { get; private set; }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="errorSrc">用GlobalDefine定义 通信层出错来源</param>
        /// <param name="errorCode">用GlobalDefine定义 通信层错误代码</param>
        public CommunicationErrorEventArgs ( int errorSrc, int errorCode )
        {
            // Both values are stored as given with no range check; their meaning comes from the
            // constants in GlobalDefine, so sender and handler must use the same table.
            this.ErrorSrc = errorSrc;
            this.ErrorCode = errorCode;
        }
    }
}
