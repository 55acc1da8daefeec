/*
 * Holds a message as a typed head plus a body that subclasses serialize, and writes it out as
 * head, body and a trailing check code. OrderID, HasFollowMsg, BodyLength and IsSucceeded read
 * through to Head and fall back to 0 or false when it is null, while their setters then do
 * nothing. Head can be assigned only by the protected constructor, so a bag made with the public
 * constructor keeps a null Head and serializes to an empty array. MessageBagEventArgs carries one
 * bag to event handlers.
 */
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication.CheckCodeAlgorithm;

namespace Selnetix.Communication
{
  /// <summary>
  /// 消息包数据(包括应答及有后续消息的请求)
  /// </summary>
  /// <typeparam name="TMessageBagHead">消息包头的类型</typeparam>
  public class MessageBag<TMessageBagHead> where TMessageBagHead : MessageBagHead
  {
    #region Fields

    public const string EncryptKey = @"<ENCRYPT_KEY>";

    #endregion

    #region Constructor

    /// <summary>
    /// MessageBag构建
    /// </summary>
    public MessageBag() { }

    /// <summary>
    /// Only this constructor assigns Head and sets IsRemoveCallback to true; the public
    /// parameterless one leaves Head null and IsRemoveCallback false.
    /// </summary>
    protected MessageBag(TMessageBagHead messageBagHead)
    {
      this.Head = messageBagHead;
      this.IsCallbackMsg = false;
      this.IsRemoveCallback = true;
    }

    #endregion

    #region Properties

    /// <summary>
    /// 消息包加密方式，用于内部的加密算法（父类定义，子类实现）。
    /// </summary>
    public virtual EncryptionMode EncryptType { get; set; }
    /// <summary>
    /// 是否是响应包，用于内部的包头构建（父类定义，子类实现）。
    /// </summary>
    public virtual bool IsResponseMsg { get; set; }
    /// <summary>
    /// 是否是请求完结的包，用于与后续包的回调统计（父类定义，子类实现）。
    /// </summary>
    public virtual bool IsForwardMsg { get; set; }
    /// <summary>
    /// 是否是通知包，用于无回执消息包回调订阅（父类定义，子类实现）。
    /// </summary>
    public virtual bool IsNotifyMsg { get; set; }
    /// <summary>
    /// 包尝试次数，用于断路重连回调（父类定义，子类实现）。
    /// </summary>
    public virtual int ReTryTime { get; set; }
    /// <summary>
    /// MessageBag的头结构.
    /// </summary>
    public TMessageBagHead Head { get; private set; }
    /// <summary>
    /// 消息包的自定义状态信息,用于重发的时候可不重新创建MessageBag。
    /// </summary>
    public object MessageBagState { get; set; }
    /// <summary>
    /// 消息包体的原始数据(未去除加密后的消息).
    /// </summary>
    public byte[] Data { get; set; }
    /// <summary>
    /// 消息的真实逻辑处理ID, 用于跨进程消息的唯一处理(支持有限多进程并发).
    /// </summary>
    public virtual int OrderID
    {
      get
      {
        var orderID = 0;
        if (Head != null)
        {
          var head = Head;
          orderID = head.OrderID;
        }
        return orderID;
      }
      set
      {
        // Without a head the assigned value is dropped, so the getter keeps returning 0.
        if (Head != null)
        {
          var head = Head;
          head.OrderID = value;
        }
      }
    }
    /// <summary>
    /// 消息是否存在后续消息，还有后续消息则当前消息和后续消息们的回调函数都不会被发起
    /// </summary>
    public virtual bool HasFollowMsg
    {
      get
      {
        bool hasFollowMsg = false;
        if (Head != null)
        {
          var head = Head;
          hasFollowMsg = head.HasFollowMsg;
        }
        return hasFollowMsg;
      }
      set
      {
        if (Head != null)
        {
          var head = Head;
          head.HasFollowMsg = value;
        }
      }
    }
    /// <summary>
    /// 是否回调消息包，不能设置为true
    /// </summary>
    public bool IsCallbackMsg { get; internal set; }
    /// <summary>
    /// 消息是否已经解码成功
    /// </summary>
    public virtual bool IsSucceeded
    {
      get
      {
        var succeeded = false;
        if (Head != null)
        {
          var head = Head;
          succeeded = head.IsSucceeded;
        }
        return succeeded;
      }
    }
    /// <summary>
    /// 是否需要在消息处理线程执行回调函数
    /// </summary>
    public bool ShouldInvokeCallbackAtWorkThread
    {
      get;
      set;
    }
    /// <summary>
    /// BODY即包体的长度，不包含包头长度
    /// </summary>
    public virtual int BodyLength
    {
      get
      {
        var bodyLength = 0;
        if (Head != null)
        {
          var head = Head;
          bodyLength = head.BodyLength;
        }
        return bodyLength;
      }
      set
      {
        if (Head != null)
        {
          var head = Head;
          head.BodyLength = value;
        }
      }
    }
    /// <summary>
    /// 元数据是否有效, 消息构建是否成功
    /// </summary>
    public bool IsFailed
    {
      // A bag with no head counts as failed, because IsSucceeded falls back to false.
      get { return !IsSucceeded; }
    }
    /// <summary>
    /// 设置会回调消息属性时需使用此属性
    /// </summary>
    public bool IsRemoveCallback { get; set; }
    #endregion //Properties

    #region Methods
    /// <summary>
    /// 序列化MessageBag到二进制数组。
    /// </summary>
    /// <returns></returns>
    public virtual byte[] ToBytes()
    {
      var stream = new MemoryStream();

      if (Head != null)
      {
        var msgHeadArray = Head.ToBytes();
        var msgBodyArray = BodyToBytes();
        var msgBodyLength = 0;
        if (msgBodyArray != null)
        {
          msgBodyLength = msgBodyArray.Length;
        }

        // Head bytes go first and the body follows only when BodyToBytes returned a non-empty
        // array; the base BodyToBytes returns null, so a base bag writes the head alone.
        BaseParseUtility.WriteObject(stream, msgHeadArray);
        if (msgBodyLength > 0)
        {
          BaseParseUtility.WriteObject(stream, msgBodyArray);
        }
        // Rewinds to the head's body-length field and overwrites it with the length actually
        // serialized, so the value in Head.BodyLength does not have to match the body bytes; for
        // an 8-byte body, 8 is written at BodyLengthOffSet.
        stream.Seek(Head.BodyLengthOffSet, SeekOrigin.Begin);
        BaseParseUtility.WriteObject(stream, msgBodyLength);
        // The check code is computed over head and body after the length patch, so the patched
        // length field is covered by it.
        byte[] messageDataArray = stream.ToArray();
        var checkCode = CheckCodeAlgorithmHelper.Sum(messageDataArray);
        // Seeking back to the end makes the check code append after the body instead of
        // overwriting bytes following the length field.
        stream.Seek(0, SeekOrigin.End);
        BaseParseUtility.WriteObject(stream, checkCode);
      }

      return stream.ToArray();
    }
    /// <summary>
    /// 根据二进制数组序列化为MessageBag。
    /// </summary>
    /// <param name="bodyByteArray">二进制数据</param>
    public virtual void ToBody(byte[] bodyByteArray)
    {
    }
    /// <summary>
    /// 序列化MessageBag的Body部分到二进制数组。
    /// </summary>
    /// <returns></returns>
    public virtual byte[] BodyToBytes()
    {
      // Returning null makes ToBytes write no body and a body length of 0.
      return null;
    }
    #endregion //Methods
  }

  /// <summary>
  /// 消息包事件属性
  /// </summary>
  /// <typeparam name="TMessageBagHead">消息包头的类型</typeparam>
  /// <typeparam name="TMessageBag">消息包类型</typeparam>
  public class MessageBagEventArgs<TMessageBagHead, TMessageBag> : System.EventArgs
    where TMessageBagHead : MessageBagHead
    where TMessageBag : MessageBag<TMessageBagHead>
  {
    /// <summary>
    /// 消息包数据(包括应答及有后续消息的请求)
    /// </summary>
    public TMessageBag MessageBag { get; private set; }

    /// <summary>
    /// MessageBagEventArgs构建
    /// </summary>
    public MessageBagEventArgs(TMessageBag messageBag)
    {
      // The bag is stored exactly as given; a null bag is accepted.
      this.MessageBag = messageBag;
    }
  }
}
