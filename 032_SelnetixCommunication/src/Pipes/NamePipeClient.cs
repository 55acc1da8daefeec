/*
 * Carries Communicator traffic over a named pipe in one of two modes. The host-and-name
 * constructors make a client that Connect opens on a background task, with auto reconnect enabled;
 * the constructor taking a NamedPipeServerStream wraps an already connected server end, disables
 * auto reconnect and closes itself when the link drops. InitSocket and CloseCore own the shared
 * m_pipeStream and m_isOpen state and raise Opened and Closed. Set starts a loop of 1024-byte
 * asynchronous reads that hands each chunk to ReceiveDataFromRemote, and SendDataToRemote issues
 * one asynchronous write per message.
 */
using Selnetix.Comm;
using System;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace Selnetix.Communication.Pipes
{
  /// <summary>
  /// 基于命名管道的通讯载体
  /// </summary>
  public abstract class NamePipeClient<TMessageBagHead, TMessageBag> : Communicator<TMessageBagHead, TMessageBag>
    where TMessageBagHead : MessageBagHead
    where TMessageBag : MessageBag<TMessageBagHead>, new()
  {
    private PipeStream m_pipeStream;

    /// <summary>
    /// True between InitSocket and the next CloseCore or failed connect; sends and both callbacks
    /// check it.
    /// </summary>
    private bool m_isOpen;
    /// <summary>
    /// 管道连接是否已经打开
    /// </summary>
    public override bool IsOpen
    {
      get
      {
        return m_isOpen;
      }
    }
    /// <summary>
    /// 管道服务器所在的主机名
    /// </summary>
    public string URI
    {
      get;
      private set;
    }
    /// <summary>
    /// 命名管道通讯的管道名
    /// </summary>
    public string PipeName
    {
      get;
      private set;
    }
    /// <summary>
    /// 连接建立后是否发起数据接收,默认为：true
    /// </summary>
    public virtual bool ReceiveDataOnOpened
    {
      get { return true; }
    }

    /// <summary>
    /// 是否响应超时到主线程处理(注意: Client端建议设置为false,只有作服务器端超时处理才要配置为true)
    /// </summary>
    protected override bool FireMessageBagCallBackOnMainThreadWhenTimeout
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// 用于通讯而建立的客户端(非通用的客户端)
    /// </summary>
    public bool IsCommunictionTcpClient
    {
      get;
      private set;
    }
    #region Constructors

    /// <summary>
    /// Only in this mode is IsCommunictionTcpClient true, which Reconnect reports as unexpected.
    /// </summary>
    protected NamePipeClient(NamedPipeServerStream pipeStream)
    {
      if (pipeStream != null)
      {
        InitSocket(pipeStream);
        // This constructor does not subscribe TcpClient_Opened, so reading is started directly
        // once the stream is installed.
        Set();
      }

      IsCommunictionTcpClient = true;
      AutoReconnectEnabled = false;
      // The handler is attached after InitSocket, so it reacts only to later closes.
      Closed += new EventHandler<System.EventArgs>(CommunicationTcpClient_Closed);
    }

    /// <summary>
    /// 当管道连接关闭时，如果非用户手动关闭，则关闭客户端。
    /// </summary>
    /// <param name="sender">事件触发者</param>
    /// <param name="e">参数</param>
    private void CommunicationTcpClient_Closed(object sender, System.EventArgs e)
    {
      if (!IsManualClosed)
      {
        Close();
      }
    }

    /// <summary>
    /// 创建连接本机管道服务器的命名管道客户端(可配置自动重连)
    /// </summary>
    /// <param name="pipeName">命名管道通讯的管道名</param>
    public NamePipeClient(string pipeName)
      : this(".", pipeName)
    {
    }

    /// <summary>
    /// 创建命名管道客户端，内部创建PipeStream连接远程管道服务器用于数据交互(可配置自动重连)
    /// </summary>
    /// <param name="uri">管道服务器所在的主机名</param>
    /// <param name="pipeName">命名管道通讯的管道名</param>
    public NamePipeClient(string uri, string pipeName)
    {
      URI = uri;
      PipeName = pipeName;

      AutoReconnectEnabled = true;

      IsCommunictionTcpClient = false;

      // ReceiveDataOnOpened is virtual and read here in the constructor, so an override returning
      // false stops the automatic Set after each Opened.
      if (ReceiveDataOnOpened)
      {
        Opened += new EventHandler<EventArgs>(TcpClient_Opened);
      }
    }

    /// <summary>
    /// 当管道连接打开后开始接收数据
    /// </summary>
    /// <param name="sender">事件触发者</param>
    /// <param name="e">参数</param>
    private void TcpClient_Opened(object sender, EventArgs e)
    {
      if (IsOpen)
      {
        Set();
      }
    }
    #endregion

    /// <summary>
    /// 连接(发起创建PipeStream，连接远端的管道服务器, 如果成功触发Opened事件。 )
    /// </summary>
    public void Connect()
    {
      try
      {
        // Connect does nothing while a stream is held; Reconnect clears m_pipeStream first so this
        // guard lets a new attempt through.
        if (!string.IsNullOrEmpty(URI) &&
            !string.IsNullOrEmpty(PipeName) &&
            m_pipeStream == null)
        {
          var pipeClientStream = new NamedPipeClientStream(URI, PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);

          // The blocking connect runs on a task, so Connect returns at once and success is
          // signalled only by the Opened event raised from InitSocket.
          Task.Factory.StartNew(() =>
          {
            try
            {
              // 连接时间最多1秒钟
              pipeClientStream.Connect(1000);

              InitSocket(pipeClientStream);
            }
            catch (Exception e)
            {
              // A failed or timed-out connect resets state and raises Closed, the same signal as a
              // dropped link.
              m_pipeStream = null;
              m_isOpen = false;
              OnClosed(new System.EventArgs());
              Log.WriteLog(string.Format("连接服务器失败, 原因: {0}", e.Message));
            }
          });
        }
      }
      catch (Exception e)
      {
        Log.WriteLog(string.Format("连接Tcp服务器失败, 原因: {0}", e.Message));
      }
    }

    #region Set
    /// <summary>
    /// 开始接收数据
    /// </summary>
    public override void Set()
    {
      try
      {
        // The field is read once into a local, so a concurrent CloseCore setting it to null cannot
        // null the reference used in this call.
        var socket = m_pipeStream;

        if (socket != null)
        {
          int bufferLength = 1024;
          // Each Set starts its own read chain with a new 1024-byte state.
          var userState = new PipeStreamCommunicationState(socket, bufferLength);
          socket.BeginRead(userState.Buffer, userState.BufferOffSet, userState.BufferLength, new
           AsyncCallback(ReceiveCallback), userState);
        }
      }
      catch (Exception e)
      {
        Log.WriteLog(string.Format("开始接收Tcp客户端数据失败, 原因: {0}", e.Message));
      }
    }
    #endregion     

    #region SendDataToRemote
    /// <summary>
    /// 发送数据给远端
    /// </summary>
    /// <param name="data">要发送的数据</param>
    /// <param name="userData">自定义数据</param>
    protected override void SendDataToRemote(byte[] data, object userData = null)
    {
      try
      {
        var socket = m_pipeStream;
        if (socket != null && IsOpen && data != null)
        {
          // The write buffer is sized to the message, so each call sends the whole message in one
          // BeginWrite.
          int bufferLength = data.Length;
          var userState = new PipeStreamCommunicationState(socket, bufferLength);
          Buffer.BlockCopy(data, 0, userState.Buffer, userState.BufferOffSet, userState.Buffer.Length);
          socket.BeginWrite(userState.Buffer, userState.BufferOffSet, userState.Buffer.Length, new AsyncCallback(SendCallback), userState);
        }
        else
        {
          Log.WriteLog(
            string.Format(@"SendDataToRemote发送Tcp客户端的消息失败, 原因: (套接字为空: {0}; 连接没有打开: {1}; 没有数据: {2})", 
            socket == null, !IsOpen, data == null || data.Length == 0));
        }
      }
      catch (Exception e)
      {
        Log.WriteLog(string.Format(@"SendDataToRemote发送Tcp客户端的消息失败, 原因: {0}", e.Message));
      }
    }

    /// <summary>
    /// 异步发送数据回调函数
    /// </summary>
    /// <param name="ar"></param>
    private void SendCallback(IAsyncResult ar)
    {
      try
      {
        PipeStreamCommunicationState userState = ar.AsyncState as PipeStreamCommunicationState;
        // After a close IsOpen is false and EndWrite is skipped.
        if (userState != null && IsOpen)
        {
          var pipeStream = userState.PipeStream;
          pipeStream.EndWrite(ar);
        }
      }
      catch (Exception e)
      {
        // A failed write closes the link, which raises Closed.
        CloseCore();
        Log.WriteLog(string.Format(@"发送Tcp客户端的消息失败, 原因: {0}", e.Message));
      }
    }
    #endregion

    #region ReceiveDataFromRemote

    private void ReceiveCallback(IAsyncResult ar)
    {
      try
      {
        PipeStreamCommunicationState userState = ar.AsyncState as PipeStreamCommunicationState;
        if (userState != null && IsOpen)
        {
          var pipeStream = userState.PipeStream;
          // EndRead returns 0 when the other end has closed the pipe, which is handled below by
          // closing.
          var bytesRead = pipeStream.EndRead(ar);



          if (bytesRead > 0)
          {
            // The chunk is copied out because the state buffer is reused by the next read started
            // below.
            var responseMsgDataArray = new byte[bytesRead];
            Buffer.BlockCopy(userState.Buffer, userState.BufferOffSet, responseMsgDataArray, 0, responseMsgDataArray.Length);
            ReceiveDataFromRemote(responseMsgDataArray);

            // The next read is started only after the chunk has been handled, so chunks reach
            // ReceiveDataFromRemote one at a time and in order.
            pipeStream.BeginRead(userState.Buffer, userState.BufferOffSet, userState.BufferLength, new AsyncCallback(ReceiveCallback), userState);
          }
          else
          {
            CloseCore();
          }
        }
      }
      catch (Exception e)
      {
        CloseCore();
        Log.WriteLog(string.Format(@"接收Tcp客户端的消息失败, 原因: {0}", e.Message));
      }
    }
    #endregion

    #region Reconnect

    /// <summary>
    /// 连接断开时的客户端重新连接
    /// </summary>
    protected override void Reconnect()
    {
      // The warning does not stop the reconnect; the server-side wrapper still calls Connect,
      // which does nothing there because URI and PipeName are never set in that mode.
      if (IsCommunictionTcpClient)
      {
        Log.WriteLog("仅用于通讯的客户端进行了重连操作, 请检查代码是否正确!");
      }

      try
      {
        try
        {
          if (m_pipeStream != null)
          {
            m_pipeStream.Close();
          }
        }
        catch (Exception e)
        {
          Log.WriteLog(
            string.Format("在重连里断开与服务器的连接失败, 原因: {0}", e.Message));
        }
      }
      finally
      {
        // Clearing the fields in finally guarantees that Connect below sees no stream even when
        // Close threw.
        m_pipeStream = null;
        m_isOpen = false;
      }

      Connect();
    }

    /// <summary>
    /// 使用管道对象构建成功后发起OpenedEvent事件用于接收后备处理
    /// </summary>
    /// <param name="pipeServerStream">通讯使用的PipeStream</param>
    private void InitSocket(PipeStream pipeServerStream)
    {
      // The stream is stored before Opened is raised, so Opened handlers such as TcpClient_Opened
      // can start reading from it.
      m_pipeStream = pipeServerStream;

      if (m_pipeStream != null)
      {
        m_isOpen = true;
        try
        {
          OnOpened(new System.EventArgs());
        }
        catch (Exception e)
        {
          // Exceptions from Opened handlers are logged so they do not undo the open.
          Log.WriteLog(
            string.Format("处理连接打开事件失败, 原因: {0}", e.Message));
        }
      }
      else
      {
        m_isOpen = false;
      }
    }
    #endregion

    /// <summary>
    /// 关闭与远端的连接
    /// </summary>
    protected override void CloseCore()
    {
      try
      {
        try
        {
          if (m_pipeStream != null)
          {
            m_pipeStream.Close();
            m_pipeStream.Dispose();
          }
        }
        catch (Exception e)
        {
          Log.WriteLog(
            string.Format("断开与服务器的连接失败, 原因: {0}", e.Message));
        }
      }
      finally
      {
        // The finally block resets state and raises Closed even if closing the stream throws; in
        // the server-side mode Closed then leads to Close through CommunicationTcpClient_Closed
        // unless IsManualClosed is set.
        m_isOpen = false;
        m_pipeStream = null;
        OnClosed(new System.EventArgs());
      }
    }
  }
}
