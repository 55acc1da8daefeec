/*
 * Hands out one S7 connection handler per device IP, reusing an open one or connecting a new one,
 * and reports the result through a callback. Each request for an IP is parked in
 * CurrentConnectDic. A newer request for the same IP takes the slot, and the older caller is
 * called with null. A parked callback is removed when it is called, so it runs at most once: with
 * the handler on success or null on failure. Every access to that dictionary happens under
 * ConnectLock. The same-IP lookup also runs under that lock. The instance and its dictionary are
 * created together through Single.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;

namespace Selnetix.S7.Protocol
{
    /// <summary>
    /// s7请求管理类
    /// </summary>
    public class ServerManagerS7 : BaseServerManager<MessageHead_S7, MessageBag_S7, TcpClient_S7>
    {
        /// <summary>
        /// 当前客户端链接字典
        /// </summary>
        public Dictionary<string, Action<ServerComHandlerS7>> CurrentConnectDic;

        /// <summary>
        /// 获取当前的工作套件
        /// </summary>
        public List<ServerComHandlerS7> ServerComHanderList
        {
            get
            {
                // Keeps every handler that is a ServerComHandlerS7, open or closed.
                return SelectTcpServerComHandler<ServerComHandlerS7>((TcpServerComHandler<MessageHead_S7, MessageBag_S7> tcpServerComhandler) =>
                {
                    var handler = tcpServerComhandler as ServerComHandlerS7;
                    if (handler != null)
                        return true;
                    else
                        return false;
                });
            }
        }
 
        /// <summary>
        /// 链接锁
        /// </summary>
        private object ConnectLock = new object();
        /// <summary>
        /// 删除锁
        /// </summary>
        private object DeleteLock = new object();

        #region 实例化

        /// <summary>
        /// Guards creation so that concurrent first reads of Single build only one instance.
        /// </summary>
        private static object SingleLock = new object();
        private static ServerManagerS7 m_Single;
        /// <summary>
        /// 实例化
        /// </summary>
        public static ServerManagerS7 Single
        {
            get
            {
                lock (SingleLock)
                {
                    if (m_Single == null)
                    {
                        m_Single = new ServerManagerS7();
                        // The dictionary exists only on the instance built here, and the
                        // connection methods use it without a null check.
                        m_Single.CurrentConnectDic = new Dictionary<string, Action<ServerComHandlerS7>>();

                    }
                    return m_Single;
                }
            }
        }
        #endregion


        /// <summary>
        ///  新建工作套件
        /// </summary>
        protected override TcpServerComHandler<MessageHead_S7, MessageBag_S7> NewTcpServerComHandler(TcpClient_S7 tcpClient)
        {
            // Factory the base manager calls to wrap a client in an S7 handler.
            return new ServerComHandlerS7(tcpClient);
        }
        

        /// <summary>
        /// 获取套间
        /// </summary>
        /// <param name="ipAddress">ip</param>
        /// <param name="port">端口</param>
        /// <param name="getResultAction">获取的回调</param>
        public void GetServerComHandler(string ipAddress, int port, Action<ServerComHandlerS7> getResultAction)
        {
            // A null callback requests nothing and leaves any parked request in place.
            if (getResultAction == null)
                return;
            lock (ConnectLock) //关闭链接
            {
                Action<ServerComHandlerS7> getResultActionOld;
                // Example: caller A is still waiting on an IP when caller B asks for the same IP.
                // A is called with null here and B takes the slot. The old callback runs while
                // ConnectLock is held.
                if(CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                {   
                    getResultActionOld.Invoke(null);
                    CurrentConnectDic.Remove(ipAddress);
                }
                CurrentConnectDic.Add(ipAddress, getResultAction);
            }
           
            // 获取套件，尝试连接
            GetServerComHandler(ipAddress, (ServerComHandlerS7 serverComHandlerFound) =>
            {
                // This delegate runs inside the ConnectLock taken by the two-argument overload;
                // the nested lock statements still succeed because C# locks are re-entrant on the
                // same thread. An existing handler is reused only when it is open and its client's
                // IPAddress equals the requested IP.
                if (serverComHandlerFound != null && serverComHandlerFound.IsTcpOpen && serverComHandlerFound.TcpClient != null && serverComHandlerFound.TcpClient.IPAddress == ipAddress)
                {
                    lock (ConnectLock) //关闭链接
                    {
                        Action<ServerComHandlerS7> getResultActionOld;
                        if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                        {
                            CurrentConnectDic.Remove(ipAddress);
                            // Whatever callback is parked at this moment gets the handler, which
                            // may belong to a newer caller than this one.
                            getResultActionOld.Invoke(serverComHandlerFound);
                        }
                    }
                    return;
                }     

                // Declared before its lambda is assigned, so the lambda can refer to itself to
                // unsubscribe.
                EventHandler<EventArgs> closedMethod = null;
                // Wrapped in a delegate so it can run either at once or later from the old
                // client's Closed event.
                Action connectAction = () =>
                {
                    // 尝试链接
                    ConnectTo(ipAddress, port, (TcpServerComHandler<MessageHead_S7, MessageBag_S7> tcpServerComHandler) =>
                    {
                        var handler = tcpServerComHandler as ServerComHandlerS7;
                        if (handler != null && handler.IsTcpOpen)
                        {
                            // Setting IP is what lets later lookups by IP find this handler.
                            handler.IP = ipAddress;
                            handler.Port = port;
                            lock (ConnectLock) //关闭链接
                            {
                                Action<ServerComHandlerS7> getResultActionOld;
                                // Delivers to whatever request is parked for the IP, so a success
                                // from an older attempt also satisfies a newer caller.
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                {
                                    CurrentConnectDic.Remove(ipAddress);
                                    getResultActionOld.Invoke(handler);
                                }
                            }
                        }
                        else
                        {
                            lock (ConnectLock) //关闭链接
                            {
                                Action<ServerComHandlerS7> getResultActionOld;
                                // A failure reports null only to this call's own request; a newer
                                // caller that took the slot keeps waiting for its own attempt.
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld) && getResultActionOld == getResultAction)
                                {
                                    CurrentConnectDic.Remove(ipAddress);
                                    getResultActionOld.Invoke(null);
                                }
                            }
                        }
                    }, false, (TcpClient_S7 suTcpClient) =>
                    {
                        // Runs when the socket closes before it ever opened (the connect failed);
                        // the socket is closed when no request is pending or the pending one is
                        // not this call's, so a stale connect does not linger; if it is this
                        // call's, the caller is told null and the socket is closed too, so it does
                        // not reconnect on its own.
                        lock (ConnectLock) //关闭链接
                        {
                            Action<ServerComHandlerS7> getResultActionOld;
                            if(CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                            {
                                if (getResultActionOld != getResultAction)
                                {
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
                                suTcpClient.Close();
                            }                         
                        }
                    });
                };

                // A found but closed handler is closed first and reconnection waits for its Closed
                // event, so the old socket is down before the new one opens. The handler detaches
                // itself on the first close, so later closes start no further connect.
                if (serverComHandlerFound != null && serverComHandlerFound.TcpClient != null)
                {
                    var clientTcp = serverComHandlerFound.TcpClient;
                    closedMethod = (object o, EventArgs e) => { clientTcp.Closed -= closedMethod; connectAction(); };
                    clientTcp.Closed += closedMethod;
                    serverComHandlerFound.TcpClient.Close();
                }
                else
                {                    
                    // With no handler, or a handler without a client, the connection is attempted
                    // straight away.
                    connectAction();
                }


            });
        }

        /// <summary>
        /// 获取套间
        /// </summary>
        /// <param name="ipAddress">ip</param>
        /// <param name="getResultAction">获取的回调</param>
        public void GetServerComHandler(string ipAddress, Action<ServerComHandlerS7> getResultAction)
        {
            List<ServerComHandlerS7> currentTcpServerComHandlerEnum;
            ServerComHandlerS7 mtCurrentTcpServerComHandlerFound;

            lock (ConnectLock) //关闭链接
            {
                // Checked inside the lock, so a null callback returns before any search.
                if (getResultAction == null)
                    return;

                // Matches on handler.IP, which this manager sets only after a connection it opened
                // succeeds, so other handlers are not found by IP.
                currentTcpServerComHandlerEnum = SelectTcpServerComHandler<ServerComHandlerS7>((TcpServerComHandler<MessageHead_S7, MessageBag_S7> tcpServerComhandler) =>
                {
                    var handler = tcpServerComhandler as ServerComHandlerS7;
                    if (handler != null && handler.IP == ipAddress)
                        return true;
                    else
                        return false;

                });

                if (currentTcpServerComHandlerEnum != null && currentTcpServerComHandlerEnum.Count > 0)
                {
                    // Several handlers can share an IP; the first one in the list is passed on.
                    mtCurrentTcpServerComHandlerFound = currentTcpServerComHandlerEnum.Find((ServerComHandlerS7 c) => { return c.IP == ipAddress; });
                    // The callback runs with ConnectLock held, as does the null case below.
                    getResultAction(mtCurrentTcpServerComHandlerFound);
                }
                else
                {
                    getResultAction(null);
                }
            }

        }

        /// <summary>
        /// 关闭套接字
        /// </summary>
        /// <param name="ipAddress"></param>
        public void CloseComHandler(string ipAddress)
        {
            // When no handler has this IP, nothing is closed.
            GetServerComHandler(ipAddress, (ServerComHandlerS7 comHandler) =>
            {
                if (comHandler != null)
                {
                    comHandler.TcpClient.Close();
                }
            });
        }
    }
}
