/*
 * Keeps one process-wide manager that hands out BM server communication handlers by IP address,
 * either reusing an open handler or opening a new connection. Each request registers its callback
 * in CurrentConnectDic under the IP. A newer request for the same IP first calls the older
 * callback with null and replaces it. Every path removes the entry under ConnectLock before or
 * while invoking it, so a registered callback is called at most once. Callbacks run with
 * ConnectLock held, and because that lock is re-entrant, the nested locks taken inside the lookup
 * overload's callback do not block the same thread.
 */
using System;
using System.Collections.Generic;
using Selnetix.Communication;
using System.Net.Sockets;
using Selnetix.FC8800.Protocol;

namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// 服务器管理类
    /// </summary>
    public class ServerManagerBM:BaseServerManager<MessageHeadBM,MessageBagBM,TcpClientBM>
    {
        /// <summary>
        /// 服务器管理助手对象列表
        /// </summary>
        public List<ServerComHandlerBM> ServerComHanderList
        {
            // Returns every tracked handler that is a ServerComHandlerBM, regardless of its IP or
            // connection state.
            get
            {
                //根据通讯助手创建逻辑筛选出服务器通讯助手
                List<ServerComHandlerBM> tmpServerComHanderList = SelectTcpServerComHandler<ServerComHandlerBM>(tcpServerComhandler =>
                    {
                        ServerComHandlerBM tmpScrwjServerComHandler = tcpServerComhandler as ServerComHandlerBM;
                        if (tmpScrwjServerComHandler != null)
                        {
                            return true;
                        }
                        return false;
                    });
                return tmpServerComHanderList;
            }
        }

                /// <summary>
        /// 管理连接的锁对象

        /// </summary>
        object ConnectLock = new object();
        object DeleteLock = new object();

        /// <summary>
        /// 通讯助手当前连接字典
        /// </summary>
        public Dictionary<string, Action<ServerComHandlerBM>> CurrentConnectDic;

        private static ServerManagerBM m_Single;
        /// <summary>
        /// 单例
        /// </summary>
        public static ServerManagerBM Single
        {
            get
            {
                // Building the instance and its dictionary inside SingleLock keeps two threads
                // from each creating a manager.
                lock (SingleLock)
                {
                    if (m_Single == null)
                    {
                        m_Single = new ServerManagerBM();
                        m_Single.CurrentConnectDic = new Dictionary<string, Action<ServerComHandlerBM>>();

                    }
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 新建通讯助手
        /// </summary>
        /// <param name="tcpClient">tcp连接对象</param>
        /// <returns>新建的通讯助手对象</returns>
        protected override TcpServerComHandler<MessageHeadBM, MessageBagBM> NewTcpServerComHandler(TcpClientBM tcpClient)
        {
            // Returning ServerComHandlerBM here is what lets the as-casts in this class treat the
            // base's handlers as BM handlers.
            return new ServerComHandlerBM(tcpClient);
        }
        /// <summary>
        /// Gives the callback either a handler for the IP or null, where null also means a newer
        /// request for the same IP took over; a null callback is ignored.
        /// </summary>
        public  void GetServerComHandler(string ipAddress, int port, Action<ServerComHandlerBM> getResultAction )
        {
            if (getResultAction == null)
                return;
            // Add only succeeds because any older entry was removed first, since Dictionary.Add
            // throws on a duplicate key. The replaced caller is told null so it is not left
            // waiting.
            lock (ConnectLock)
            {
                Action<ServerComHandlerBM> getResultActionOld;
                //尝试通过IP地址获取连接函数
                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                {
                    //有连接的情况，则执行连接函数
                    getResultActionOld(null);
                    //移除当前连接的函数
                    CurrentConnectDic.Remove(ipAddress);
                }
                //加入新的当前连接函数
                CurrentConnectDic.Add(ipAddress, getResultAction);
            }
            //通过ip地址获取通讯助手
            GetServerComHandler(ipAddress, (tmpServerComHandlerFound) =>
            {
                // This lookup runs while the other overload still holds ConnectLock. A found
                // handler is reused only when its TCP link is open and its client's IPAddress
                // equals the requested one, and only if this IP's callback is still pending.
                Action<ServerComHandlerBM> getResultActionOld;
                //找到的通讯助手存在并且已经连接，并且IP地址相同
                if (tmpServerComHandlerFound != null && tmpServerComHandlerFound.IsTcpOpen
                        && tmpServerComHandlerFound.TcpClient != null && tmpServerComHandlerFound.TcpClient.IPAddress== ipAddress)
                {
                    //获得锁
                    lock (ConnectLock)
                    {
                        //尝试通过IP地址获取连接函数
                        if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                        {
                            //当前连接字典移除移除IP地址
                            CurrentConnectDic.Remove(ipAddress);
                            //执行获取通讯助手函数
                            getResultActionOld(tmpServerComHandlerFound);
                        }
                    }
                }
                else
                {
                    // Anything else, including a found handler that is closed or whose client
                    // reports another address, leads to a fresh connection.
                    EventHandler<EventArgs> tmpCloseHandler = null;
                    //连接动作函数
                    Action connectAction = () =>
                    {
                        //连接到指定IP地址和端口
                        ConnectTo(ipAddress, port, tmpServerCommunityHandler =>
                        {
                            // On success the handler is given the requested IP and port, so later
                            // lookups that compare handler.IP against the address can find it.
                            ServerComHandlerBM tmpHvacmControlServerComHandler=tmpServerCommunityHandler as ServerComHandlerBM;
                            if (tmpHvacmControlServerComHandler != null && tmpHvacmControlServerComHandler.IsTcpOpen)
                            {
                                //保存IP地址避免无法获取到IP地址
                                tmpHvacmControlServerComHandler.IP = ipAddress;
                                //保存端口避免无法获取到端口
                                tmpHvacmControlServerComHandler.Port = port;
                                // Success goes to whatever callback is pending for the IP at that
                                // moment, which may belong to a newer request for the same
                                // address.
                                lock (ConnectLock)
                                {
                                    //尝试通过IP地址获取连接函数
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                    {
                                        //当前连接字典移除移除IP地址
                                        CurrentConnectDic.Remove(ipAddress);
                                        //执行连接函数
                                        getResultActionOld(tmpHvacmControlServerComHandler);

                                    }
                                }
                            }
                            else
                            {
                                // On failure, only this request's own callback is removed and told
                                // null; a newer request's entry is left for its own connection
                                // attempt.
                                lock (ConnectLock)
                                {
                                    //连接失败时通知仍在等待的本次连接函数
                                    if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld) && getResultActionOld == getResultAction)
                                    {
                                        CurrentConnectDic.Remove(ipAddress);
                                        getResultActionOld(null);
                                    }
                                }
                            }

                        }, false, tmpSuTcpClient =>
                        {
                            // This runs for the raw client when it closes before it ever opened,
                            // i.e. the connect failed. If the pending entry is gone or now belongs
                            // to a newer request, this connection is closed so it does not linger
                            // as an orphan for the IP; if it is still this request's, the caller
                            // is told null and the connection is closed too, so it does not
                            // reconnect on its own.
                            lock (ConnectLock)
                            {
                                //尝试通过IP地址获取连接函数
                                if (CurrentConnectDic.TryGetValue(ipAddress, out getResultActionOld))
                                {
                                    //如果获取的函数不是此次执行的函数则关闭当前客户端
                                    if (getResultActionOld != getResultAction)
                                    {
                                        tmpSuTcpClient.Close();
                                    }
                                    else
                                    {
                                        //连接失败时通知仍在等待的本次连接函数
                                        CurrentConnectDic.Remove(ipAddress);
                                        tmpSuTcpClient.Close();
                                        getResultActionOld(null);
                                    }
                                }
                                else
                                {
                                    tmpSuTcpClient.Close();
                                }
                            }

                        });
                    };
                    // An existing but unusable client is closed first, and the reconnect waits on
                    // its Closed event. The handler is attached before Close so the event cannot
                    // be missed.
                    if (tmpServerComHandlerFound != null && tmpServerComHandlerFound.TcpClient != null)
                    {
                        tmpServerComHandlerFound.TcpClient.Closed += tmpCloseHandler=(o, e) =>
                        {
                            connectAction();
                        };
                        tmpServerComHandlerFound.TcpClient.Close();
                    }
                    else
                    {
                        //执行连接动作函数
                        connectAction();
                    }

              
                }
            });
        }

        /// <summary>
        /// 通过IP地址获取服务器管理助手对象
        /// </summary>
        /// <param name="ipAddress">IP地址</param>
        /// <param name="getResultAction">获取结果的函数，参数为null表示没有找到</param>
        public  void GetServerComHandler(string ipAddress, Action<ServerComHandlerBM> getResultAction)
        {
            // The lock also covers the callback, so getResultAction runs with ConnectLock held; a
            // null callback returns without searching.
            lock (ConnectLock)
            {

                if (getResultAction == null)
                    return;

                //根据IP地址筛选出服务器通讯助手
                List<ServerComHandlerBM> tmpServerComHanderList = SelectTcpServerComHandler<ServerComHandlerBM>(tcpServerComhandler =>
                    {
                        ServerComHandlerBM tmpServerComHandler = tcpServerComhandler as ServerComHandlerBM;
                        if (tmpServerComHandler != null && tmpServerComHandler.IP == ipAddress)
                        {
                            return true;
                        }
                        return false;
                    });
                if (tmpServerComHanderList != null && tmpServerComHanderList.Count>0)
                {
                    // The list is already filtered by IP, so Find yields its first element.
                    ServerComHandlerBM  comHandlerFound = tmpServerComHanderList.Find(c => c.IP == ipAddress);
                    getResultAction(comHandlerFound);
                }
                else
                {
                    // Null tells the caller that no handler is registered for this IP.
                    getResultAction(null);
                }
            }
        }


        /// <summary>
        /// Closes the TCP client of the handler found for the IP, but only if its link is open; an
        /// unknown IP or a closed link does nothing.
        /// </summary>
        public  void CloseComHandler(string ipAddress)
        {
            GetServerComHandler(ipAddress, comHandler =>
                {
                    if (comHandler!=null && comHandler.IsTcpOpen)
                    {
                        comHandler.TcpClient.Close();
                    }
                });
        }

        /// <summary>
        /// 管理对象的锁对象
        /// </summary>
        static object SingleLock = new object();

    }
}
