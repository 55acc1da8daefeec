/*
 * Keeps the process-wide set of U20C TCP connections and hands out a connected
 * ServerComHandlerU20C for an IP address through a callback. At most one request per IP is pending
 * at a time, held in CurrentConnectDic under ConnectLock. A newer request for the same IP sends
 * null to the older caller and takes its place. A request first looks for a handler already tagged
 * with that IP and hands over an open one; otherwise it closes any existing client and connects
 * anew once that client has closed. Whichever path finishes removes the pending entry and then
 * invokes it.
 */
using System.Collections.Generic;
using System.Net.Sockets;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Communication;

namespace Selnetix.U20C.Protocol
{
    public class ServerManagerU20C : BaseServerManager<MessageHeadU20C, MessageBagU20C, TcpClient_U20C>
    {
        public List<ServerComHandlerU20C> ServerComHanderList
        {
            get
            {
                // Narrows the base handler list to ServerComHandlerU20C instances.
                var item = SelectTcpServerComHandler<ServerComHandlerU20C>((tcpServerComhandler) =>
                {
                    var res = tcpServerComhandler as ServerComHandlerU20C;

                    if (res != null) return true;

                    return false;
                });
                return item;
            }

        }
        /// <summary>
        /// 正在连接服务端的Ip地址
        ///  /// Key:Ip Value 函数是否获取连接结果连接，如果用户锁进行链接的同时，更新了密码圈，会触发第2次连接，此时判断第1次连接返回取消，
        ///  第2次连接如果获得连接，需要进行openLock操作
        /// </summary>
        public Dictionary<string, System.Action<ServerComHandlerU20C>> CurrentConnectDic;

        /// <summary>
        /// 服务管理器类的单例对象
        /// </summary>
        private static ServerManagerU20C m_Single;
        /// <summary>
        /// Created under SingleLock on first access, together with the empty pending-request table.
        /// The public constructor does not create that table, so only this instance can serve
        /// GetServerComHandler.
        /// </summary>
        public static ServerManagerU20C Single
        {
            get
            {
                lock (SingleLock)
                {
                    if (m_Single == null)
                    {
                        m_Single = new ServerManagerU20C();
                        m_Single.CurrentConnectDic = new Dictionary<string, System.Action<ServerComHandlerU20C>>();
                    }
                }
                return m_Single;
            }
        }

        /// <summary>
        /// Factory override that wraps each TcpClient_U20C connection in a ServerComHandlerU20C,
        /// which the lookups here cast back to.
        /// </summary>
        protected override TcpServerComHandler<MessageHeadU20C, MessageBagU20C> NewTcpServerComHandler(TcpClient_U20C tcpClient)
        {
            return new ServerComHandlerU20C(tcpClient);
        }

        #region 获得连接ServerComHandlerU20C对象分支
        /// <summary>
        /// 获得对象，现在没有去重复监听。
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="getResultAction"></param>
        public void GetServerComHandler(string ipAddress, int port, System.Action<ServerComHandlerU20C> getResultAction)
        {
            // A null callback is ignored before any state changes.
            if (getResultAction == null) return;
            lock (ConnectLock)
            {
                // Example: a request for address A is pending and a second request for A arrives.
                // The first callback receives null here, and the second callback is stored in its
                // place.
                if (CurrentConnectDic.ContainsKey(ipAddress))
                {
                    System.Action<ServerComHandlerU20C> getResultActionOld = null;
                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                    {
                        getResultActionOld.Invoke(null);
                        CurrentConnectDic.Remove(ipAddress);
                    }
                }
                CurrentConnectDic.Add(ipAddress, getResultAction);
            }
            // This callback runs while the overload holds ConnectLock. The nested locks below
            // re-enter that lock on the same thread.
            GetServerComHandler(ipAddress, (serverComHandlerFound) =>
            {
                // A handler is reused only when it is open and its client's own address equals the
                // requested one. A closed or mismatched handler falls through to the reconnect
                // branch.
                if ((serverComHandlerFound != null) &&
                    (serverComHandlerFound.IsTcpOpen) &&
                    (serverComHandlerFound.TcpClient != null) && (serverComHandlerFound.TcpClient.IPAddress == ipAddress))
                {
                    // The entry may already be gone or replaced by a newer request, so only the
                    // callback stored now is invoked.
                    lock (ConnectLock)
                    {
                        System.Action<ServerComHandlerU20C> getResultActionOld = null;
                        if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                        {
                            CurrentConnectDic.Remove(ipAddress);
                            getResultActionOld.Invoke(serverComHandlerFound);
                        }

                    }
                    return;
                }
                else
                {
                    System.EventHandler<System.EventArgs> closeAction = null;
                    System.Action connectAction = delegate
                    {
                        ConnectTo(ipAddress, port, (tcpServerComHandler) =>
                        {
                            var item = tcpServerComHandler as ServerComHandlerU20C;
                            // A failed connect never reaches this path; the low-level action
                            // below tells the pending caller null.
                            if (item != null && item.IsTcpOpen)
                            {
                                // Tagging IP and Port here is what lets later lookups by address
                                // find this handler.
                                item.IP = ipAddress;
                                item.Port = port;
                                lock (ConnectLock)
                                {
                                    System.Action<ServerComHandlerU20C> getResultActionOld = null;
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld.Invoke(item);
                                    }
                                }
                                return;
                            }
                        }, false, (suTcpClient) =>
                        {
                            // Example: request A's connection fails after request B has replaced
                            // it. The stored callback is B's, not A's, so the client is only
                            // closed and B stays pending.
                            lock (ConnectLock)
                            {
                                System.Action<ServerComHandlerU20C> getResultActionOld = null;
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                {
                                    // This runs when the client closes before it ever opened (the
                                    // connect failed). A client whose request was superseded, or
                                    // whose entry was removed, is closed so it does not linger
                                    // unused; if the entry is still this request's, the caller is
                                    // told null and the client is closed too, so it does not
                                    // reconnect on its own.
                                    if (getResultActionOld != getResultAction)
                                    {
                                        //重新链接导致是手动关闭的
                                        suTcpClient.Close();
                                    }
                                    else
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        suTcpClient.Close();
                                        getResultActionOld.Invoke(null);
                                    }
                                }
                                else
                                {
                                    //手动关闭
                                    suTcpClient.Close();
                                }
                            }
                            return;

                        });

                    };
                    // An existing client is closed first, and the new connection starts from its
                    // Closed event, so the old and new connections for one address do not overlap.
                    // When there is no client, the connection starts at once.
                    if (serverComHandlerFound != null && serverComHandlerFound.TcpClient != null)
                    {
                        closeAction = delegate { connectAction(); };
                        serverComHandlerFound.TcpClient.Closed += closeAction;
                        serverComHandlerFound.TcpClient.Close();
                    }
                    else
                    {
                        connectAction();
                    }
                }
            });
        }

        #endregion

        #region 设置连接ServerComHandlerU20C对象分支
        /// <summary>
        /// 通过IP地址获取服务器通讯处理对象
        /// </summary>
        /// <param name="ipAddress">IP地址的字符串</param>
        public void GetServerComHandler(string ipAddress, System.Action<ServerComHandlerU20C> getResultAction)
        {
            // The callback runs while ConnectLock is held, so it must not wait on another thread
            // that needs this lock.
            lock (ConnectLock)
            {
                if (getResultAction == null) return;

                var serverComHandlerList = SelectTcpServerComHandler<ServerComHandlerU20C>((tcpServerComhandler) =>
                {
                    var item = tcpServerComhandler as ServerComHandlerU20C;
                    if (item != null && item.IP == ipAddress) return true;
                    return false;
                });

                // The first handler whose IP matches is passed on; when none matches, the callback
                // gets null.
                if (serverComHandlerList != null && serverComHandlerList.Count > 0)
                {
                    var serverComHandlerFoundList = serverComHandlerList.FindAll(c => c.IP == ipAddress);
                    var serverComHandlerFound = serverComHandlerFoundList[0];
                    getResultAction(serverComHandlerFound);
                }
                else
                {
                    getResultAction(null);
                }
            }


        }


        #endregion

        #region 关闭连接对象分支
        /// <summary>
        /// 根据IP进行断开连接
        /// </summary>
        /// <param name="ipAddress">IP地址的字符串</param>
        public void CloseComHandler(string ipAddress)
        {
            // Closing goes through the lookup by tag, so it finds only handlers connected through
            // GetServerComHandler with a port. An unknown address does nothing.
            GetServerComHandler(ipAddress, (comHandler) =>
            {
                if (comHandler != null)
                {
                    comHandler.TcpClient.Close();
                }
            });
        }
        #endregion


        public ServerManagerU20C()
            : base()
        {

        }

        /// <summary>
        /// Guards CurrentConnectDic and the hand-off of each pending callback.
        /// </summary>
        private object ConnectLock = new object();

        private object DeleteLock = new object();

        private static object SingleLock = new object();
    }

}
