/*
 * A minimal IAsyncResult whose state and completion flags are set through internal setters by the
 * code that creates it.
 */
using System;
using System.Threading;

namespace Selnetix.Communication.Sockets.SAEA
{
    /// <summary>
    /// Socket异步调用结果实现
    /// </summary>
    internal class HPAsyncResult : IAsyncResult
    {
        /// <summary>
        /// 标识异步操作状态
        /// </summary>
        public object AsyncState { get; internal set; }

        /// <summary>
        /// Always null, so there is no handle to wait on; completion is visible only through
        /// IsCompleted.
        /// </summary>
        public WaitHandle AsyncWaitHandle
        {
            get { return null; }
        }

        /// <summary>
        /// 标识异步操作是否同步完成
        /// </summary>
        public bool CompletedSynchronously { get; internal set; }

        /// <summary>
        /// 标识异步操作是否已经完成
        /// </summary>
        public bool IsCompleted { get; internal set; }

        public HPAsyncResult()
        {
        }
    }
}
