/*
 * Singleton manager that builds a ServerComHandlerDK401 for each TcpClientDK401 and finds or opens
 * connections by IP. Connection requests keep one pending callback per IP in CurrentConnectDic,
 * guarded by ConnectLock. A newer request for the same IP cancels the older one by calling it with
 * null. A lookup first tries to reuse an open handler whose client address matches; otherwise it
 * closes the stale client and reconnects through ConnectTo. Whichever path finishes first removes
 * the pending entry and delivers the handler, or null on failure. CloseComHandler looks a handler
 * up by IP and closes its client.
 */
using Selnetix.Communication;
using Selnetix.Mellatro.Protocol;
using System;
using System.Collections.Generic;


namespace Selnetix.Mellatro.Logic
{
    /// <summary>
    /// 扫描通道的连接管理类
    /// </summary>
    public class ServerManagerDK401 : BaseServerManager<MessageHead401, MessageBag401, TcpClientDK401>
    {
        /// <summary>
        /// Guards the lazy creation of m_Single in Single.
        /// </summary>
        private static object SingleLock = new object();

        private static ServerManagerDK401 m_Single;

        /// <summary>
        /// Maps an IP string to the one callback still waiting for a connection to it. Port is not
        /// part of the key, so two requests for the same IP on different ports replace each other.
        /// </summary>
        public Dictionary<string, Action<ServerComHandlerDK401>> CurrentConnectDic;
        /// <summary>
        /// Held around every read and write of CurrentConnectDic in this class.
        /// </summary>
        private object ConnectLock = new object();
        private object DeleteLock = new object(); 

        /// <summary>
        /// 获取扫描通道连接管理类的实例
        /// </summary>
        public static ServerManagerDK401 Single
        {
            get
            {
                lock (SingleLock)
                {
                    // The dictionary is created inside the same lock as the instance, so no caller
                    // of Single ever sees the instance with a null CurrentConnectDic.
                    if (m_Single == null)
                    {
                        m_Single = new ServerManagerDK401();
                        m_Single.CurrentConnectDic = new Dictionary<string, Action<ServerComHandlerDK401>>();
                    }
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 创建一个新的扫描通道的连接对象（Client发起的重写）
        /// </summary>
        /// <param name="tcpClient"></param>
        /// <returns></returns>
        protected override TcpServerComHandler<MessageHead401, MessageBag401> NewTcpServerComHandler(TcpClientDK401 tcpClient)
        {
            // Factory hook the base manager uses to wrap each client in the DK401 handler type.
            return new ServerComHandlerDK401(tcpClient);
        }

        /// <summary>
        /// 目前存在的协议通信接口
        /// </summary>
        public List<ServerComHandlerDK401> ServerComHanderList
        {
            get
            {
                // The predicate keeps only handlers that are ServerComHandlerDK401, so the result
                // holds only that type.
                List<ServerComHandlerDK401> comHandlerList = SelectTcpServerComHandler<ServerComHandlerDK401>(
                        (Predicate<TcpServerComHandler<MessageHead401, MessageBag401>>)delegate(TcpServerComHandler<MessageHead401, MessageBag401> tcpServerComhandler)
                        {
                            ServerComHandlerDK401 serverComHandlerFound = (tcpServerComhandler as ServerComHandlerDK401);
                            if (serverComHandlerFound != null)
                            {
                                return true;
                            }
                            return false;
                        });
                return comHandlerList;
            }
        }

        /// <summary>
        /// 获取指定IP的对象（线程安全）
        /// </summary>
        /// <param name="ipAddress"></param>
        public void GetServerComHandler(string ipAddress, int port, Action<ServerComHandlerDK401> getResultAction)
        {
            // A null callback returns before anything is registered or connected.
            if (getResultAction == null) return;
            lock (ConnectLock)
            {
                Action<ServerComHandlerDK401> getResultActionOld;
                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                {
                    getResultActionOld(null);
                    CurrentConnectDic.Remove(ipAddress);
                }
                CurrentConnectDic.Add(ipAddress, getResultAction);
            }
            // The lookup matches on the handler's IP property, which this method sets only after a
            // successful connect.
            GetServerComHandler(ipAddress, (serverComHandlerFound) =>
            {
                // Reuse requires an open client whose IPAddress equals the requested address;
                // anything else falls through to reconnecting.
                if ((serverComHandlerFound != null) && serverComHandlerFound.IsTcpOpen
                    && (serverComHandlerFound.TcpClient != null)
                    && (serverComHandlerFound.TcpClient.IPAddress == ipAddress))
                {
                    lock (ConnectLock)
                    {
                        Action<ServerComHandlerDK401> getResultActionOld;
                        // Delivers only if an entry is still pending. That entry may belong to a
                        // newer request for the same IP, which then receives this handler.
                        if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                        {
                            CurrentConnectDic.Remove(ipAddress);
                            getResultActionOld(serverComHandlerFound);
                        }
                    }

                }
                else
                {
                    // Wraps the connect so it can run either at once or after the stale client has
                    // fired Closed.
                    Action connectAction = new Action(() =>
                    {
                        this.ConnectTo(ipAddress, port, (tcpServerComHandler) =>
                        {
                            ServerComHandlerDK401 tempServerComHandlerFound = (tcpServerComHandler as ServerComHandlerDK401);
                            // A handler counts as success only when it exists and its TCP is open.
                            if ((tempServerComHandlerFound != null) && tempServerComHandlerFound.IsTcpOpen)
                            {
                                // Recording IP and Port lets later lookups by IP find this
                                // handler.
                                tempServerComHandlerFound.IP = ipAddress;
                                tempServerComHandlerFound.Port = port;
                                lock (ConnectLock)
                                {
                                    Action<ServerComHandlerDK401> getResultActionOld;
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(tempServerComHandlerFound);
                                    }
                                }
                            }
                            else
                            {
                                lock (ConnectLock)
                                {
                                    Action<ServerComHandlerDK401> getResultActionOld;
                                    // On failure, the entry is cleared and given null only if it
                                    // is still this call's callback. This keeps an older attempt
                                    // from cancelling a newer request.
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld) && (getResultActionOld == getResultAction))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(null);
                                    }
                                }
                            }
                        }, false, (suTcpClient =>
                        {
                            // This runs when the client closes before it ever opened (the connect
                            // failed). If this call's callback is no longer the pending one, the
                            // fresh client belongs to nobody and is closed; if it still is, the
                            // caller is told null and the client is closed too, so it does not
                            // reconnect on its own. This runs under ConnectLock, so a newer request
                            // cannot slip in between the check and the close.
                            lock (ConnectLock)
                            {
                                Action<ServerComHandlerDK401> getResultActionOld;
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                {
                                    if (getResultActionOld != getResultAction)
                                    {
                                        suTcpClient.Close();
                                    }
                                    else
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        suTcpClient.Close();
                                        getResultActionOld(null);
                                    }
                                }
                                else
                                {
                                    suTcpClient.Close();
                                }
                            }
                        }));
                    });
                    // Reaching here with a handler means it was closed or its client address
                    // differed.
                    if (serverComHandlerFound != null)
                    {
                        if (serverComHandlerFound.TcpClient != null)
                        {
                            // Subscribes to Closed before calling Close, so the reconnect starts
                            // after the old client has shut down and the event cannot be missed.
                            serverComHandlerFound.TcpClient.Closed += new EventHandler<EventArgs>(delegate
                            {
                                connectAction();
                            });
                            serverComHandlerFound.TcpClient.Close();
                        }
                        else
                        {
                            // There is no client to wait on, so the connect runs immediately.
                            connectAction();
                        }
                    }
                    else
                    {
                        // Same connect and callbacks as connectAction, run directly because there
                        // is no existing handler to close first.
                        ConnectTo(ipAddress, port, (tcpServerComHandler) =>
                        {
                            ServerComHandlerDK401 tempServerComHandlerFound = (tcpServerComHandler as ServerComHandlerDK401);
                            if ((tempServerComHandlerFound != null) && tempServerComHandlerFound.IsTcpOpen)
                            {
                                tempServerComHandlerFound.IP = ipAddress;
                                tempServerComHandlerFound.Port = port;
                                lock (ConnectLock)
                                {
                                    Action<ServerComHandlerDK401> getResultActionOld;
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(tempServerComHandlerFound);
                                    }
                                }
                            }
                            else
                            {
                                lock (ConnectLock)
                                {
                                    Action<ServerComHandlerDK401> getResultActionOld;
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld) && (getResultActionOld == getResultAction))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(null);
                                    }
                                }
                            }
                        }, false, (suTcpClient =>
                        {
                            // Same closed-before-open handling as in connectAction: the fresh
                            // client is always closed, and the caller gets null only if its
                            // callback is still pending.
                            lock (ConnectLock)
                            {
                                Action<ServerComHandlerDK401> getResultActionOld;
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                {
                                    if (getResultActionOld != getResultAction)
                                    {
                                        suTcpClient.Close();
                                    }
                                    else
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        suTcpClient.Close();
                                        getResultActionOld(null);
                                    }
                                }
                                else
                                {
                                    suTcpClient.Close();
                                }
                            }
                        }));
                    }
                }
            });

        }

        /// <summary>
        /// 获取指定IP的对象（线程安全）
        /// </summary>
        /// <param name="ipAddress"></param>
        public void GetServerComHandler(string ipAddress, Action<ServerComHandlerDK401> getResultAction)
        {
            // The whole search and the callback run synchronously under ConnectLock. C# locks are
            // re-entrant, so callbacks that lock ConnectLock again on the same thread do not
            // deadlock.
            lock (ConnectLock)
            {
                // A null callback returns without calling anything.
                if (getResultAction == null) return;
                List<ServerComHandlerDK401> comHandlerList = SelectTcpServerComHandler<ServerComHandlerDK401>
                    (
                        (Predicate<TcpServerComHandler<MessageHead401, MessageBag401>>)delegate(TcpServerComHandler<MessageHead401, MessageBag401> tcpServerComhandler) 
                        {
                            ServerComHandlerDK401 serverComHandlerFound = (tcpServerComhandler as ServerComHandlerDK401);
                            // Handlers whose IP was never set do not match any address passed in.
                            return (serverComHandlerFound != null) && (serverComHandlerFound.IP == ipAddress);
                        });
                if ((comHandlerList != null) && (comHandlerList.Count > 0))
                {
                    // Find repeats the same IP test, so it returns the first matching handler and
                    // is never null here.
                    ServerComHandlerDK401 serverComHandlerFound = comHandlerList.Find((ServerComHandlerDK401 c) => { return (c.IP == ipAddress);});
                    getResultAction(serverComHandlerFound);
                }
                else
                {
                    // The callback always runs once, with null when no handler has this IP.
                    getResultAction(null);
                }
            }

        }

        /// <summary>
        /// 关闭指定对象
        /// </summary>
        /// <param name="ipAddress"></param>
        public void CloseComHandler(string ipAddress)
        {
            // When nothing is found, the callback does nothing.
            GetServerComHandler(ipAddress, (comHandler) =>
            {
                if (comHandler != null)
                {
                    // Only the client is closed here; the handler object itself is left as is.
                    comHandler.TcpClient.Close();
                }
            });
        }

    }
}
