using Selnetix.Comm;
using System.Collections.Generic;

namespace Selnetix.Communication
{
  /// <summary>
  /// MessageBagHead是只读属性
  /// </summary>
  public abstract class MessageBagHead
  {
    #region Constructor

    /// <summary>
    /// New heads start with OrderID 0 and no follow-up message; MsgID can be changed afterwards
    /// only by subclasses.
    /// </summary>
    public MessageBagHead(int msgID)
    {
      this.MsgID = msgID;
      this.OrderID = 0;
      this.HasFollowMsg = false;
    }

    public MessageBagHead() { }

    #endregion //Constructor

    #region Properties

    /// <summary>
    /// 消息的ID
    /// </summary>
    public int MsgID { get; protected set; }
    /// <summary>
    /// 消息的版本
    /// </summary>
    public float Version { get; set; }
    /// <summary>
    /// 消息的服务器逻辑处理ID, 用于跨进程下消息的逻辑顺序(支持有限多进程并发)
    /// </summary>
    public int OrderID { get; set; }
    /// <summary>
    /// 消息流水ID
    /// 一次完整的消息交互可以包含多个消息,
    /// 通过此流水ID来实现各个消息的归属
    /// 一次消息交互的多个消息应有同一个流水ID
    /// </summary>
    public int MsgOrder { get; set; }
    /// <summary>
    /// 消息是否存在后续消息，还有后续消息则当前消息和后续消息们的回调函数都不会被发起。
    /// </summary>
    public virtual bool HasFollowMsg { get; set; }
    /// <summary>
    /// 指定消息体(不包括消息头)的长度
    /// </summary>
    public int BodyLength { get; set; }
    /// <summary>
    /// 是否是消息应答包，仅内部参与判断回调调度
    /// </summary>
    public bool IsResponseMsg { get; set; }
    /// <summary>
    /// 判断是否是无效的消息头(构建消息头是否成功)，与IsSucceeded属性相反
    /// </summary>
    public bool IsFailed
    {
      get { return !IsSucceeded; }
    }
    /// <summary>
    /// 存放后续消息,(Key:当前消息 value(Key:后续消息ID Value:后续消息是否已经收到，true:已经收到 false:未收到))
    /// </summary>
    public virtual Dictionary<int, Dictionary<int, bool>> FollowMsgID
    {
      // The base head keeps no follow-up tracking and returns null; callers must handle null
      // unless a subclass overrides this.
      get
      {
        return null;
      }
    }
    /// <summary>
    /// 存放后续消息,(Key:前置消息 List:后续消息)
    /// </summary>
    public virtual Dictionary<int, List<int>> FollowMsgRelation
    {
      get
      {
        return null;
      }
    }


    #endregion //Properties

    #region Methods

    /// <summary>
    /// 序列化为二进制数组
    /// </summary>
    public abstract byte[] ToBytes();

    #endregion

    /// <summary>
    /// Byte position inside the serialized head where MessageBag.ToBytes writes the body length; it
    /// must match the layout produced by ToBytes.
    /// </summary>
    public abstract int BodyLengthOffSet { get; }

    /// <summary>
    /// 消息头是否成功解析
    /// </summary>
    public abstract bool IsSucceeded { get; }
  }
}
