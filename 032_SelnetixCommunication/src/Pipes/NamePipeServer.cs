/*
 * Accepts clients on a named pipe using the Begin/End asynchronous pattern. Each
 * BeginAcceptNamePipeClient call creates a new NamedPipeServerStream instance for PipeName and
 * records which stream issued the returned IAsyncResult. The caller's callback passes that result
 * to EndAcceptNamePipeClient, which completes the wait and wraps the connected stream in a
 * TNamePipeClient built through its non-public constructor. Start and Stop report a result and
 * error text, and Start sets IsOpen when the settings are usable.
 */
using Selnetix.Comm;
using Selnetix.Communication.Sockets;
using System;
using System.Collections.Generic;
using System.IO.Pipes;
using System.Net.Sockets;
using System.Reflection;

namespace Selnetix.Communication.Pipes
{
    /// <summary>
    /// TNamePipeClient must declare a non-public instance constructor taking a single
    /// NamedPipeServerStream. Without one, every accepted connection is disposed.
    /// </summary>
    public class NamePipeServer<TMessageBagHead, TMessageBag, TNamePipeClient>
        where TMessageBagHead : MessageBagHead
        where TMessageBag : MessageBag<TMessageBagHead>, new()
        where TNamePipeClient : NamePipeClient<TMessageBagHead, TMessageBag>
    {
        /// <summary>
        /// Set only by Start.
        /// </summary>
        private bool m_isOpen;
        /// <summary>
        /// 管道是否开启
        /// </summary>
        public bool IsOpen
        {
            get { return m_isOpen; }
        }
        /// <summary>
        /// 管道名
        /// </summary>
        public string PipeName { get; private set; }
        /// <summary>
        /// 最大连接数
        /// </summary>
        public int BackBlog { get; private set; }

        private ConstructorInfo m_namePipeClientConstructorInfo;
        /// <summary>
        /// 管道流集合
        /// </summary>
        private HashSet<NamedPipeServerStream> m_namedPipeServerStreamSet;

        /// <summary>
        /// Maps each pending BeginWaitForConnection result to the stream that issued it, so
        /// EndAcceptNamePipeClient can find the stream from the IAsyncResult alone. Entries are
        /// removed by EndAcceptNamePipeClient. Access is guarded by locking the dictionary.
        /// </summary>
        private Dictionary<IAsyncResult, NamedPipeServerStream> m_namedPipeServerStreamDicByIAsyncResult;
        /// <summary>
        /// 命名管道服务器端
        /// </summary>
        /// <param name="pipeName">管道名</param>
        /// <param name="backBlog">最大允许连接数</param>
        public NamePipeServer(string pipeName, int backBlog = 200)
        {
            //初始化
            this.PipeName = pipeName;
            // Passed to each NamedPipeServerStream as the maximum number of server instances for
            // this pipe name, a count that class accepts from 1 to 254, or -1 for the system
            // maximum.
            this.BackBlog = backBlog;

            m_isOpen = false;
            m_namedPipeServerStreamSet = new HashSet<NamedPipeServerStream>();
            m_namedPipeServerStreamDicByIAsyncResult = new Dictionary<IAsyncResult, NamedPipeServerStream>();

            //命名管道客户端构造函数
            this.InitNamePipeClientConstructorInfo();
        }

        private void InitNamePipeClientConstructorInfo()
        {
            try
            {
                //命名管道客户端构造函数
                var clientType = typeof(TNamePipeClient);
                // BindingFlags.NonPublic | Instance finds only private, protected or internal
                // constructors, so a public constructor with the same signature is not found. A
                // missing constructor leaves the field null rather than throwing.
                var namePipeClientConstructorInfo = clientType.GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                   new Type[] { typeof(NamedPipeServerStream) }, null);

                m_namePipeClientConstructorInfo = namePipeClientConstructorInfo;
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("初始化接受命名管道客户端连接时使用的构造函数信息失败, 原因: {0}", e.Message),LogLevel.Debug);
            }
        }

        /// <summary>
        /// 启动命名管道服务
        /// </summary>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns>执行结果</returns>
        public bool Start(out string errMsg)
        {
            errMsg = "";
            bool executeResult = false;
            try
            {
                // Start only checks that the stream set exists, that BackBlog is not negative and
                // that PipeName is non-empty. No pipe exists until BeginAcceptNamePipeClient is
                // called.
                if (this.m_namedPipeServerStreamSet != null &&
                    this.BackBlog >= 0 && !string.IsNullOrEmpty(this.PipeName))
                {
                    this.m_isOpen = true;
                    executeResult = true;
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                Log.WriteLog(string.Format("开始监听命名管道异常, 原因: {0}", e.Message), LogLevel.Debug);
            }
            return executeResult;
        }

        /// <summary>
        /// 停止命名管道服务
        /// </summary>
        /// <param name="errMsg">返回错误信息</param>
        /// <returns>执行结果</returns>
        public bool Stop(out string errMsg)
        {
            errMsg = "";
            // With this initial value and no other assignment but true, Stop returns true in every
            // case and does not change IsOpen.
            bool executeResult = true;
            try
            {
                if (this.m_namedPipeServerStreamSet != null)
                {
                    executeResult = true;
                }
            }
            catch (Exception e)
            {
                errMsg = e.Message;
                Log.WriteLog(string.Format("停止监听命名管道异常, 原因: {0}", e.Message), LogLevel.Debug);
            }
            return executeResult;
        }

        /// <summary>
        /// 异步接受命名管道客户端连接
        /// </summary>
        /// <param name="callback">回调方法</param>
        /// <param name="state">状态</param>
        /// <returns></returns>
        public IAsyncResult BeginAcceptNamePipeClient(AsyncCallback callback, object state)
        {
            IAsyncResult asyncResult = null;
            try
            {
                // With a null callback nothing is created and null is returned.
                if (callback != null)
                {
                    //构造一个命名管道
                    NamedPipeServerStream pipeStream = new NamedPipeServerStream(this.PipeName, PipeDirection.InOut,
                        this.BackBlog, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    // The Begin call and the Add happen under one lock, so a callback on another
                    // thread that calls EndAcceptNamePipeClient waits until the result has been
                    // recorded.
                    lock (m_namedPipeServerStreamDicByIAsyncResult)
                    {
                        asyncResult = pipeStream.BeginWaitForConnection(callback, state);
                        if (asyncResult != null)
                        {
                            // Dictionary is not thread-safe, so Begin and End share this lock.
                            m_namedPipeServerStreamDicByIAsyncResult.Add(asyncResult, pipeStream);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures are logged and null is returned. An example is constructing a stream
                // after the instance limit for this pipe name has been reached.
                Log.WriteLog(string.Format("接收命名管道客户端失败, 原因: {0}", e.Message), LogLevel.Debug);
            }
            return asyncResult;
        }

        /// <summary>
        /// 完成异步接受命名管道客户端连接
        /// </summary>
        /// <param name="asyncResult"></param>
        /// <returns></returns>
        public TNamePipeClient EndAcceptNamePipeClient(IAsyncResult asyncResult)
        {
            TNamePipeClient tNamePipeClient = default(TNamePipeClient);
            NamedPipeServerStream pipeStream = null;
            try
            {
                bool found;
                // The entry is taken out under the lock, so each IAsyncResult is completed at most
                // once. An unknown or already-ended result leaves found false, and null is
                // returned.
                lock (m_namedPipeServerStreamDicByIAsyncResult)
                {
                    found = m_namedPipeServerStreamDicByIAsyncResult.TryGetValue(asyncResult, out pipeStream);
                    if (found)
                    {
                        m_namedPipeServerStreamDicByIAsyncResult.Remove(asyncResult);
                    }
                }
                if (found)
                {
                    // Throws if the wait failed or was cancelled. The catch below logs it and the
                    // stream is then disposed.
                    pipeStream.EndWaitForConnection(asyncResult);

                    //同时利用反射获得一个命名管道客户端对象
                    Log.WriteLog("反射命名管道客户端开始", LogLevel.Debug);
                    var clientType = typeof(TNamePipeClient);
                    var tcpClientCtor = this.m_namePipeClientConstructorInfo;
                    if (tcpClientCtor != null)
                    {
                        // The client object takes the connected stream as its only argument.
                        tNamePipeClient = tcpClientCtor.Invoke(new object[] { pipeStream }) as TNamePipeClient;
                    }
                    Log.WriteLog("反射命名管道客户端结束", LogLevel.Debug);

                    if (tNamePipeClient == null)
                    {
                        Log.WriteLog(string.Format("类型{1}未实现保护的构造函数({0}(Socket socket))", this, clientType.Name), LogLevel.Debug);
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("反射命名管道客户端失败, 原因: {0}", e.Message), LogLevel.Debug);
            }
            // The stream is disposed whenever no client wrapped it, whether construction returned
            // null or threw. Otherwise the new client holds the stream.
            if (tNamePipeClient == null && pipeStream != null)
            {
                pipeStream.Dispose();
            }
            return tNamePipeClient;
        }
    }
}
