using System;

namespace Selnetix.Communication
{
  /// <summary>
  /// MessageBag的交互数据
  /// </summary>
  /// <typeparam name="TMessageBagHead">消息头的类型</typeparam>
  /// <typeparam name="TMessageBag">消息包类型</typeparam>
  internal class MessageBagInteractiveData<TMessageBagHead, TMessageBag>
    where TMessageBagHead : MessageBagHead
    where TMessageBag : MessageBag<TMessageBagHead>, new()
  {
    /// <summary>
    /// 发送请求消息包的通讯对象.
    /// </summary>
    public Communicator<TMessageBagHead, TMessageBag> MessageBagRequester
    {
      // Holds the state of one pending request: who sent it, its callback, timing and the response
      // once it arrives.
      get;
      set;
    }
    /// <summary>
    /// 响应消息包.
    /// </summary>
    public TMessageBag ResponseMessageBag
    {
      get;
      set;
    }
    /// <summary>
    /// 请求的消息包.
    /// </summary>
    public TMessageBag RequestMessageBag
    {
      get;
      set;
    }
    /// <summary>
    /// 消息包响应回调外部方法.
    /// </summary>
    public MessageBagResponseCallback<TMessageBagHead, TMessageBag> ResponseCallback
    {
      get;
      set;
    }
    /// <summary>
    /// 请求时间.
    /// </summary>
    public DateTime RequestTime
    {
      // Together with TimeOutInterval in milliseconds this gives the deadline, which applies only
      // when ApplyTimeOut is true.
      get;
      set;
    }
    /// <summary>
    /// 超时时长(ms).
    /// </summary>
    public int TimeOutInterval
    {
      get;
      set;
    }
    /// <summary>
    /// 是否求超时
    /// </summary>
    public bool ApplyTimeOut
    {
      get;
      set;
    }
    /// <summary>
    /// 提供的自定义数据
    /// </summary>
    public object UserData
    {
      get;
      set;
    }
    /// <summary>
    /// 是否是主动释放请求
    /// </summary>
    public bool IsRemoveCallback
    {
      get;
      set;
    }
  }
}
