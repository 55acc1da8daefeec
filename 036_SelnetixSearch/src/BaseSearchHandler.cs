/*
 * Provides the shared base for the UDP device searchers and the event arguments that carry a
 * parsed device. Constructing a subclass creates its UdpClient and then calls the subclass's
 * Received, which starts that subclass's receive loop. StartSearch can therefore broadcast a
 * request right after construction. Replies reach subscribers through OnReceivedNotify, called
 * from the receive loop's thread rather than the caller's.
 */
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.DataStructure;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace Selnetix.Search
{
    /// <summary>
    /// 设备改变事件参数
    /// </summary>
    public class DevParamEventArgs : EventArgs
    {
        public DevParamEventArgs(BaseControllerParams param)
        {
            this.ControllerParams = param;
        }

        /// <summary>
        /// 控制器设备参数
        /// </summary>
        public BaseControllerParams ControllerParams { get; set; }
    }

    public abstract class BaseSearchHandler
    {
        /// <summary>
        /// 接收参数回调
        /// </summary>
        /// <param name="e"></param>
        public void OnReceivedNotify(DevParamEventArgs e)
        {
            // With no subscribers the null check makes this a no-op. Handlers run on the
            // background receive task.
            if (ReceivedNotify != null)
            {
                ReceivedNotify(e);
            }
        }

        public void OnSearchFinishNotify()
        {
            if (SearchFinishNotify != null)
            {
                SearchFinishNotify(this, new EventArgs());
            }
        }

        /// <summary>
        /// 搜索器类型
        /// </summary>
        public abstract SearchType Type { get; }

        /// <summary>
        /// 监听端口
        /// </summary>
        public abstract int ListenPort { get; }

        /// <summary>
        /// 广播地址
        /// </summary>
        public abstract IPAddress EndIP { get; }

        /// <summary>
        /// 通讯交互者
        /// </summary>
        public UdpClient Comm { get; set; }

        /// <summary>
        /// 请求时间
        /// </summary>
        protected DateTime RequestTime { get; set; }

        /// <summary>
        /// 绑定端口
        /// </summary>
        protected virtual int Port
        {
            get { return 0; }
        }

        /// <summary>
        /// 超时时间（5秒）
        /// </summary>
        public virtual int TimeOutSec { get { return 5000; } }

        /// <summary>
        /// 开始搜索
        /// </summary>
        public virtual void StartSearch()
        {

        }

        /// <summary>
        /// The request goes to EndIP on port ListenPort. A null Comm or a socket error is only
        /// logged, so callers get no sign that nothing was sent.
        /// </summary>
        public virtual void  Send(byte[] buff)
        {
            try
            {
                if (Comm != null)
                {
                    Comm.Send(buff, buff.Length, new IPEndPoint(EndIP, ListenPort));
                }
                else
                {
                    Log.WriteLog(string.Format("搜索设备异常 原因：Udp通讯为空"), LogLevel.Error);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("发送搜索命令时异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 设备改变事件
        /// </summary>
        public event ReceivedParamHandler ReceivedNotify;

        /// <summary>
        /// 搜索完成事件
        /// </summary>
        public event EventHandler SearchFinishNotify;

        public BaseSearchHandler()
        {
            try
            {
                // Type and Port are overrides read from this constructor, before the body of any
                // subclass constructor runs, so their overrides must not depend on subclass
                // fields. Only F395 and F397 bind the socket to their own port. Every other type
                // binds port 0, lets the OS choose, and receives replies on that port.
                if (Type == SearchType.Selnetix_F395 || Type == SearchType.Selnetix_F397)
                {
                    Comm = new UdpClient(new IPEndPoint(IPAddress.Any, Port));
                }
                else
                {
                    Comm = new UdpClient(new IPEndPoint(IPAddress.Any, 0));
                }
                // The receive loop starts only if the socket was created. If UdpClient throws,
                // Comm stays null, no loop runs, and Send only logs an error.
                Received();
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("初始化搜索器异常 原因：{0}，搜索端口：{1}", ex.Message, Port), LogLevel.Error);
            }
        }

        /// <summary>
        /// 执行搜索返回值
        /// </summary>
        protected abstract void Received();
    }
}
