/*
 * Keeps the set of F396 connection handlers and hands out one per remote IP, connecting when
 * needed. For each IP, CurrentConnectDic holds the callback of the latest request still waiting,
 * and a newer request for the same IP cancels the older one by calling it with null. A request
 * first reuses a handler already open to that IP; otherwise it closes the stale handler and
 * connects anew. Whichever path finishes removes the waiting callback and then calls it. Every
 * lookup and removal in CurrentConnectDic happens under ConnectLock.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using System.Net.Sockets;

namespace Selnetix.F396.Protocol
{
    public class ServerManagerF396 : BaseServerManager<MessageHeadF396, MessageBagF396, TcpClientF396>
    {
        object ConnectLock = new object();
        object DeleteLock = new object();

        /// <summary>
        /// Keyed by the IP string, with at most one pending callback per IP; this code changes it
        /// only while holding ConnectLock.
        /// </summary>
        public Dictionary<string, Action<ServerComHandlerF396>> CurrentConnectDic;

        private static ServerManagerF396 m_Single;

        private static object SingleLock = new object();

        /// <summary>
        /// Created once under SingleLock, and the dictionary of pending callbacks is created with
        /// it.
        /// </summary>
        public static ServerManagerF396 Single
        {
            get
            {
                lock (SingleLock)
                {
                    if (m_Single == null)
                    {
                        m_Single = new ServerManagerF396();
                        m_Single.CurrentConnectDic = new Dictionary<string, Action<ServerComHandlerF396>>();
                    }
                }
                return m_Single;
            }
        }

        public List<ServerComHandlerF396> ServerComHanderList
        {
            get
            {
                // Keeps only the handlers that are ServerComHandlerF396 and returns them already
                // cast.
                List<ServerComHandlerF396> rtn = SelectTcpServerComHandler<ServerComHandlerF396>(tcpServerComhandler =>
                {
                    if (tcpServerComhandler as ServerComHandlerF396 != null)
                    {
                        return true;
                    }
                    return false;
                });
                return rtn;
            }
        }

        protected override TcpServerComHandler<MessageHeadF396, MessageBagF396> NewTcpServerComHandler(TcpClientF396 tcpClient)
        {
            return new ServerComHandlerF396(tcpClient);
        }

        /// <summary>
        /// 获取IP的handle（指定IP上若本地已经存在对应的指定IP的handle则返回；否则，就新建一个handle）
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        /// <param name="getResultAction"></param>
        public void GetServerComHandler(string ipAddress, int port, Action<ServerComHandlerF396> getResultAction)
        {
            // A null callback returns before any state changes, so no pending request is
            // cancelled.
            if (getResultAction == null)
            {
                return;
            }
            lock (ConnectLock)
            {
                Action<ServerComHandlerF396> getResultActionOld;
                // Only one request per IP waits at a time: the previous one is told null and
                // dropped before this one is stored, and its callback runs while ConnectLock is
                // held.
                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                {
                    getResultActionOld(null);
                    CurrentConnectDic.Remove(ipAddress);
                }
                CurrentConnectDic.Add(ipAddress, getResultAction);
            }

            // The two-argument overload calls this lambda synchronously while it holds
            // ConnectLock; the nested locks below re-enter that lock on the same thread, since a
            // C# lock is reentrant.
            GetServerComHandler(ipAddress, serverComHandlerFound =>
            {
                // Reuse needs the handler to be open and its client's IPAddress to equal the
                // requested IP; the handler was found by its own IP property, which can differ
                // from the socket's address.
                if (serverComHandlerFound != null && serverComHandlerFound.IsTcpOpen && serverComHandlerFound.TcpClient != null && serverComHandlerFound.TcpClient.IPAddress == ipAddress)
                {
                    lock (ConnectLock)
                    {
                        Action<ServerComHandlerF396> getResultActionOld;
                        if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                        {
                            CurrentConnectDic.Remove(ipAddress);
                            // The entry is removed before the callback runs, so any later path
                            // finds no entry and does not answer this request again.
                            getResultActionOld(serverComHandlerFound);
                        }
                    }
                }
                else
                {
                    // An existing handler that is closed or points elsewhere is closed first.
                    // Reconnecting starts only from its Closed event, so the old and new sockets
                    // never overlap. The listener detaches itself on the first close.
                    EventHandler<EventArgs> closeAction = null;
                    Action connectAction = () =>
                    {
                        // ConnectTo comes from the base class; the first lambda deals with the
                        // handler it reports, and the last one with the client whose socket
                        // closed.
                        ConnectTo(ipAddress, port, tcpServerComHandler =>
                        {
                            var serverComHandler = tcpServerComHandler as ServerComHandlerF396;
                            if (serverComHandler != null && serverComHandler.IsTcpOpen)
                            {
                                // IP and Port are set before the callback, so later lookups
                                // through the two-argument overload can find this handler by IP.
                                serverComHandler.IP = ipAddress;
                                serverComHandler.Port = port;
                                lock (ConnectLock)
                                {
                                    Action<ServerComHandlerF396> getResultActionOld;
                                    // On success the handler goes to whichever request now holds
                                    // the IP, even one newer than the request that started this
                                    // connect.
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(serverComHandler);
                                    }
                                }
                            }
                            else
                            {
                                lock (ConnectLock)
                                {
                                    Action<ServerComHandlerF396> getResultActionOld;
                                    // On failure only this request is answered with null; a newer
                                    // request that owns the IP is left to its own lookup or
                                    // connect.
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld) && getResultActionOld == getResultAction)
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(null);
                                    }
                                }
                            }
                        }, false, suTcpClient =>
                        {
                            // Runs when the new socket closes before it ever opened (the connect
                            // failed). If the request was abandoned, or a newer caller now owns
                            // this IP, the socket is closed so it does not linger; if it is still
                            // this request's, the caller is told null and the socket is closed too,
                            // so it does not reconnect on its own.
                            lock (ConnectLock)
                            {
                                Action<ServerComHandlerF396> getResultActionOld;
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))//确定没有被放弃连接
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
                        });
                    };

                    // A found handler without a client cannot be closed, so in that case the
                    // connect starts at once.
                    if (serverComHandlerFound != null && serverComHandlerFound.TcpClient != null)
                    {
                        var clientTcp = serverComHandlerFound.TcpClient;
                        closeAction = (sender, args) => { clientTcp.Closed -= closeAction; connectAction(); };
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

        /// <summary>
        /// 获取IP的handle（指定IP上若本地已经存在对应的指定IP的handle则返回；否则，返回空）
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="getResultAction"></param>
        public void GetServerComHandler(string ipAddress, Action<ServerComHandlerF396> getResultAction)
        {
            // The lookup and the callback both run under ConnectLock, so a callback must not wait
            // on another thread that needs this lock.
            lock (ConnectLock)
            {
                if(getResultAction == null)
                {
                    return;
                }
                // Matches on the handler's IP property, which this code sets only after a
                // successful outbound connect.
                List<ServerComHandlerF396> ServerComHanderListWithIP = SelectTcpServerComHandler<ServerComHandlerF396>(tcpServerComhandler =>
                {
                    ServerComHandlerF396 serverComHandler = tcpServerComhandler as ServerComHandlerF396;
                    if (serverComHandler != null && serverComHandler.IP == ipAddress)
                    {
                        return true;
                    }
                    return false;
                });

                if (ServerComHanderListWithIP != null && ServerComHanderListWithIP.Count > 0)
                {
                    // Find repeats the same test and returns the first match, so when several
                    // handlers share one IP the earliest in the list is used.
                    ServerComHandlerF396 serverComHandler = ServerComHanderListWithIP.Find(c => c.IP == ipAddress);
                    getResultAction(serverComHandler);
                }
                else
                {
                    // No match is reported as null, which the three-argument overload takes as the
                    // signal to connect.
                    getResultAction(null);
                }
            }
        }

        /// <summary>
        /// 关闭与指定IP的连接
        /// </summary>
        /// <param name="ipAddress"></param>
        public void CloseComHandler(string ipAddress)
        {
            // Closes the client of the first handler matched by IP; if there is no match, nothing
            // happens.
            GetServerComHandler(ipAddress, comHandler =>
            {
                if (comHandler != null)
                {
                    comHandler.TcpClient.Close();
                }
            });
        }
    }
}
