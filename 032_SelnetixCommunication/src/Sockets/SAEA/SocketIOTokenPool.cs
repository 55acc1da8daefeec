/*
 * Keeps ready-made SocketIOToken objects on a stack and tracks how many have been created against
 * a ceiling. InitPool builds the first batch, and ExpandPool adds batches while the created total
 * stays within MaxTokenCount. Pop hands a token out; Push resets one and stacks it again.
 * ExistingTokenCount counts the tokens created, whereas TokenCount gives those currently on the
 * stack.
 */
using System.Collections.Generic;

namespace Selnetix.Communication.Sockets.SAEA
{
    public class SocketIOTokenPool
    {
        /// <summary>
        /// SocketIOToken对象池
        /// </summary>
        private Stack<SocketIOToken> m_ioTokenPool;

        //SocketIOToken数量的属性(可用的和最大)
        public int MaxTokenCount { get; private set; }
        public int ExistingTokenCount { get; private set; }

        public SocketIOTokenPool()
        {
            m_ioTokenPool = new Stack<SocketIOToken>();
        }

        public void InitPool(int tokenCount, int maxTokenCount)
        {
            m_ioTokenPool.Clear();
            ExistingTokenCount = 0;
            this.MaxTokenCount = maxTokenCount;
            // A count of zero or less, or one above the maximum, builds nothing and leaves
            // ExistingTokenCount at 0.
            if (tokenCount > 0 && this.MaxTokenCount >= tokenCount)
            {
                SocketIOToken ioToken;
                for (int i = 0; i < tokenCount; i++)
                {
                    ioToken = new SocketIOToken();
                    m_ioTokenPool.Push(ioToken);
                }
                this.ExistingTokenCount = tokenCount;
            }
        }

        public void ExpandPool(int tokenCount)
        {
            // The batch is all or nothing: with 19500 created, a ceiling of 20000 and a request
            // for 1000, 20500 exceeds the ceiling, so nothing is added.
            if (tokenCount > 0 && this.ExistingTokenCount + tokenCount <= this.MaxTokenCount)
            {
                SocketIOToken ioToken;
                for (int i = 0; i < tokenCount; i++)
                {
                    ioToken = new SocketIOToken();
                    m_ioTokenPool.Push(ioToken);
                }
                this.ExistingTokenCount += tokenCount;
            }
        }

        public bool IsFullCapacity
        {
            get { return this.ExistingTokenCount >= this.MaxTokenCount; }
        }

        /// <summary>
        /// 清理
        /// </summary>
        public void ClearPool()
        {
            // Only the stack is emptied; ExistingTokenCount and MaxTokenCount keep their values.
            m_ioTokenPool.Clear();
        }

        /// <summary>
        /// 入池(真正只是入栈出栈!)
        /// </summary>
        /// <param name="socketIOToken"></param>
        public void Push(SocketIOToken socketIOToken)
        {
            if (socketIOToken != null)
            {
                socketIOToken.Reset();
                m_ioTokenPool.Push(socketIOToken);
            }
        }

        /// <summary>
        /// 从池中获取一个SocketIOToken对象
        /// </summary>
        public SocketIOToken Pop()
        {
            // Stack.Pop throws InvalidOperationException on an empty stack, so callers check
            // TokenCount first.
            var socketIOToken = m_ioTokenPool.Pop();

            return socketIOToken;
        }

        public int TokenCount
        {
            get { return m_ioTokenPool.Count; }
        }
    }
}
