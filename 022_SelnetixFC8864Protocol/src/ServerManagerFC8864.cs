/*
 * Finds or opens the connection handle for a device IP, on top of the connection list kept by
 * BaseServerManager. The four-argument GetServerComHandler records the caller's callback per IP in
 * CurrentConnectDic under ConnectLock, then looks for a handle with that IP. It either hands over
 * an open handle, or closes a stale one and connects anew. Every path removes the entry for the IP
 * under the lock before or right as it calls the callback, so each registered callback is called
 * at most once.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;

namespace Selnetix.FC8864.Protocol
{
    /// <summary>
    /// FC8864服务器管理类: 按设备IP取得或建立通讯助手
    /// </summary>
    public class ServerManagerFC8864 : BaseServerManager<MessageHeadFC8864, MessageBagFC8864, TcpClientFC8864>
    {
        /// <summary>
        /// 管理对象的锁对象
        /// </summary>
        static object SingleLock = new object();

        /// <summary>
        /// 管理连接的锁对象
        /// </summary>
        object ConnectLock = new object();

        /// <summary>
        /// 每个IP当前等待结果的取助手函数; 新的请求顶替旧的
        /// </summary>
        Dictionary<string, Action<ServerComHandlerFC8864>> CurrentConnectDic = new Dictionary<string, Action<ServerComHandlerFC8864>>();

        private static ServerManagerFC8864 m_Single;
        /// <summary>
        /// 单例
        /// </summary>
        public static ServerManagerFC8864 Single
        {
            get
            {
                // Every access takes SingleLock, so only one instance is ever created.
                lock (SingleLock)
                {
                    if (m_Single == null)
                    {
                        m_Single = new ServerManagerFC8864();
                    }
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 新建通讯助手
        /// </summary>
        protected override TcpServerComHandler<MessageHeadFC8864, MessageBagFC8864> NewTcpServerComHandler(TcpClientFC8864 tcpClient)
        {
            // Makes BaseServerManager create FC8864 handles, which the lookups below cast back
            // from the base type.
            return new ServerComHandlerFC8864(tcpClient);
        }

        /// <summary>
        /// 取得到IP的已打开通讯助手, 没有时连接到ipAddress:port. 同一IP只保留最新的请求,
        /// 被顶替的旧请求和连接失败的请求收到null.
        /// </summary>
        public void GetServerComHandler(string ipAddress, int port, Action<ServerComHandlerFC8864> getResultAction)
        {
            // A null callback returns before any state changes, so it never takes the slot for the
            // IP.
            if (getResultAction == null)
                return;
            lock (ConnectLock)
            {
                Action<ServerComHandlerFC8864> getResultActionOld;
                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                {
                    // The earlier request for this IP gets null at once and is replaced; its
                    // connection attempt, if any, keeps running, and a success goes to whichever
                    // callback is registered when it finishes.
                    getResultActionOld(null);
                    CurrentConnectDic.Remove(ipAddress);
                }
                CurrentConnectDic.Add(ipAddress, getResultAction);
            }
            // The lookup calls this lambda while holding ConnectLock, so the nested locks below
            // re-enter the same monitor on this thread.
            GetServerComHandler(ipAddress, (serverComHandlerFound) =>
            {
                Action<ServerComHandlerFC8864> getResultActionOld;
                // An existing handle is reused only when it is open and its client still reports
                // the requested IP; any other case goes to the connect branch.
                if (serverComHandlerFound != null && serverComHandlerFound.IsTcpOpen
                        && serverComHandlerFound.TcpClient != null && serverComHandlerFound.TcpClient.IPAddress == ipAddress)
                {
                    lock (ConnectLock)
                    {
                        // If a newer request has replaced this one meanwhile, that newer callback
                        // receives the handle.
                        if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                        {
                            CurrentConnectDic.Remove(ipAddress);
                            getResultActionOld(serverComHandlerFound);
                        }
                    }
                }
                else
                {
                    // The connect step is wrapped so that it can run at once or after the stale
                    // connection has closed.
                    Action connectAction = () =>
                    {
                        ConnectTo(ipAddress, port, tcpServerComHandler =>
                        {
                            // The first ConnectTo callback receives the new handle; only an open
                            // FC8864 handle is passed on.
                            ServerComHandlerFC8864 serverComHandler = tcpServerComHandler as ServerComHandlerFC8864;
                            if (serverComHandler != null && serverComHandler.IsTcpOpen)
                            {
                                //保存IP地址, 按IP查找助手时使用
                                serverComHandler.IP = ipAddress;
                                // The handle goes to whichever callback is current for the IP,
                                // possibly a newer request; if none is registered, the connection
                                // stays open and a later lookup finds it by IP.
                                lock (ConnectLock)
                                {
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(serverComHandler);
                                    }
                                }
                            }
                        }, false, tcpClient =>
                        {
                            // 连接未打开就关闭(连接失败)时执行. 此IP的请求已被顶替或已取消时关闭这条连接,
                            // 不留下孤立连接; 仍是本次请求时回调null, 并关闭这条连接以免它自行重连
                            lock (ConnectLock)
                            {
                                // The comparison uses the callback captured by this request, so a
                                // failed attempt never reports null to a newer request that
                                // replaced it.
                                if (!CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld)
                                    || getResultActionOld != getResultAction)
                                {
                                    tcpClient.Close();
                                }
                                else
                                {
                                    // The entry is removed and the client closed before the
                                    // callback runs, so a retry made inside the callback registers
                                    // a fresh request.
                                    CurrentConnectDic.Remove(ipAddress);
                                    tcpClient.Close();
                                    getResultActionOld(null);
                                }
                            }
                        });
                    };
                    // 此IP有不可用的旧连接时, 等它关闭后再连接, 避免同一地址两条连接
                    if (serverComHandlerFound != null && serverComHandlerFound.TcpClient != null)
                    {
                        // The handler is attached before Close so that a Closed event raised
                        // during Close still starts the new connection.
                        serverComHandlerFound.TcpClient.Closed += (o, e) =>
                        {
                            connectAction();
                        };
                        serverComHandlerFound.TcpClient.Close();
                    }
                    else
                    {
                        // No earlier handle exists for this IP, so the connection starts straight
                        // away.
                        connectAction();
                    }
                }
            });
        }

        /// <summary>
        /// 通过IP地址获取通讯助手
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        /// <param name="getResultAction">获取结果的函数，参数为null表示没有找到</param>
        public void GetServerComHandler(string ipAddress, Action<ServerComHandlerFC8864> getResultAction)
        {
            // The callback is invoked while ConnectLock is held.
            lock (ConnectLock)
            {
                if (getResultAction == null)
                    return;

                // The match uses the IP property, which the connect path above sets only for an
                // opened handle; that handle may have closed since, which callers check.
                List<ServerComHandlerFC8864> serverComHandlerList = SelectTcpServerComHandler<ServerComHandlerFC8864>(tcpServerComHandler =>
                    {
                        ServerComHandlerFC8864 serverComHandler = tcpServerComHandler as ServerComHandlerFC8864;
                        return serverComHandler != null && serverComHandler.IP == ipAddress;
                    });
                if (serverComHandlerList != null && serverComHandlerList.Count > 0)
                {
                    // When several handles share one IP, the first in the list is used.
                    getResultAction(serverComHandlerList[0]);
                }
                else
                {
                    getResultAction(null);
                }
            }
        }

        /// <summary>
        /// 关闭到IP的已打开连接; 没有时不做任何事
        /// </summary>
        public void CloseComHandler(string ipAddress)
        {
            // Only the lookup by IP is used, so this never connects, and a handle that is found
            // but already closed is left alone.
            GetServerComHandler(ipAddress, comHandler =>
                {
                    if (comHandler != null && comHandler.IsTcpOpen)
                    {
                        comHandler.TcpClient.Close();
                    }
                });
        }
    }
}
