/*
 * Extends the generic client manager for BM connections. It re-raises each connect notification as
 * BHTcpClientConnected, carrying the TcpClientBM, and each client's Closed event as
 * BHTcpClientDisConnected. The constructor subscribes to the base TcpClientConnected event; on
 * each connection the handler raises the BM event and then hooks that client's Closed. Both public
 * events keep their handlers in private delegate fields that are updated with a compare-and-swap
 * loop, so concurrent subscribe and unsubscribe calls do not overwrite each other.
 */
using System;
using Selnetix.Communication;
using Selnetix.Communication.Sockets;

namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// 基站TCP客户端管理器
    /// </summary>
    public class TcpClientManagerBM : TcpClientManager<MessageHeadBM, MessageBagBM, TcpClientBM, TcpServerBM>
    {
        public TcpClientManagerBM()
        {
            //新的任务链接成功事件
            TcpClientConnected += TcpClientManagerFC8800_TcpClientConnected;
        }

        /// <summary>
        /// Closed is hooked for every client, whether or not a connect subscriber exists at that
        /// moment, so BHTcpClientDisConnected is raised for each client that drops.
        /// </summary>
        private void TcpClientManagerFC8800_TcpClientConnected(object sender, TcpClientEventArgs e)
        {
                // Subscribers run synchronously on the thread that raised TcpClientConnected,
                // before Closed is hooked below.
                if (mTcpClientConnected != null)
                {
                    mTcpClientConnected(this, new TcpClientConnectedEventArgsBM(e.TcpClient));
                }
                e.TcpClient.Closed += TcpClient_Closed;
        }

        private void TcpClient_Closed(object sender, EventArgs e)
        {
            // Closed events from a sender that is not a TcpClientBM are ignored.
            if (sender is TcpClientBM)
            {
                if (mTcpClientDisConnected != null)
                {
                    mTcpClientDisConnected(this, new TcpClientDisConnectedEventArgsBM(sender as TcpClientBM));
                }
            }
        }

        // 新的客户端连接事件
        private EventHandler<TcpClientConnectedEventArgsBM> mTcpClientConnected;
        public event EventHandler<TcpClientConnectedEventArgsBM> BHTcpClientConnected
        {
            add
            {
                // Combines against the value just read and stores the result only if the field
                // still holds that value. CompareExchange returns what was actually there, and a
                // mismatch means another thread changed it, so the loop retries with that newer
                // delegate. Example: if thread B adds h2 after thread A read null, A's swap fails,
                // oldHandler becomes h2, and A retries by combining h2 with its own handler.
                var oldHandler = mTcpClientConnected;
                EventHandler<TcpClientConnectedEventArgsBM> assumed;
                do
                {
                    assumed = oldHandler;
                    var newHandler = (EventHandler<TcpClientConnectedEventArgsBM>) Delegate.Combine(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref mTcpClientConnected, newHandler, assumed);
                } while (oldHandler != assumed);
            }
            remove
            {
                // Uses the same retry loop as add, with Delegate.Remove; removing a handler that
                // was never added leaves the list unchanged.
                var oldHandler = mTcpClientConnected;
                EventHandler<TcpClientConnectedEventArgsBM> assumed;
                do
                {
                    assumed = oldHandler;
                    var newHandler = (EventHandler<TcpClientConnectedEventArgsBM>)Delegate.Remove(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref mTcpClientConnected, newHandler, assumed);
                } while (oldHandler != assumed);
            }
        }

        // 客户端断开事件
        private EventHandler<TcpClientDisConnectedEventArgsBM> mTcpClientDisConnected;
        public event EventHandler<TcpClientDisConnectedEventArgsBM> BHTcpClientDisConnected
        {
            add
            {
                // Uses the same compare-and-swap pattern as BHTcpClientConnected, applied to the
                // disconnect field.
                var oldHandler = mTcpClientDisConnected;
                EventHandler<TcpClientDisConnectedEventArgsBM> assumed;
                do
                {
                    assumed = oldHandler;
                    var newHandler = (EventHandler<TcpClientDisConnectedEventArgsBM>)Delegate.Combine(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref mTcpClientDisConnected, newHandler, assumed);
                } while (oldHandler != assumed);
            }
            remove
            {
                var oldHandler = mTcpClientDisConnected;
                EventHandler<TcpClientDisConnectedEventArgsBM> assumed;
                do
                {
                    assumed = oldHandler;
                    var newHandler = (EventHandler<TcpClientDisConnectedEventArgsBM>)Delegate.Remove(assumed, value);
                    oldHandler = System.Threading.Interlocked.CompareExchange(ref mTcpClientDisConnected, newHandler, assumed);
                } while (oldHandler != assumed);
            }
        }

    }

    public class TcpClientConnectedEventArgsBM : EventArgs
    {
        /// <summary>
        /// The setter is public, and one args object is passed to every subscriber of a single
        /// raise, so a subscriber can change the client that later subscribers see.
        /// </summary>
        public TcpClientConnectedEventArgsBM(TcpClientBM m_TcpClientFC8800)
        {
            TcpClientBM = m_TcpClientFC8800;
        }

        public TcpClientBM TcpClientBM { get; set; }
    }

    public class TcpClientDisConnectedEventArgsBM : EventArgs
    {
        public TcpClientDisConnectedEventArgsBM(TcpClientBM m_TcpClientFC8800)
        {
            TcpClientBM = m_TcpClientFC8800;
        }

        public TcpClientBM TcpClientBM { get; set; }
    }

}
