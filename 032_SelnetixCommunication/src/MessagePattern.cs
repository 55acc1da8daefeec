/*
 * Reassembles framed messages from a byte stream that may arrive split or concatenated, by running
 * a two-phase state machine across calls to PackageMessage. The head phase fills the fixed-size
 * HeadArray, validates it through HeadChecker and gets the body length from BodyLengthParser or
 * BodyLengthParserV2; the body phase grows BodyArray up to that length, which counts any check
 * code. A complete frame is verified by MessageChecker or the built-in 4-byte sum, raised through
 * PackageSucceeded, and any leftover bytes are fed back in recursively. Every failure resets to
 * the head phase and raises PackageFailed. Because m_bytesCountRead and the phase flag persist
 * between calls, chunks must be passed in stream order.
 */
using System;
using System.Linq;
using Selnetix.Comm;
using Selnetix.Communication.CheckCodeAlgorithm;

namespace Selnetix.Communication
{
  /// <summary>
  /// 协议读取包装
  /// </summary>
  /// <typeparam name="TMessageHead">消息头类型(消息头的基类必须是引用类型)</typeparam>
  public class MessagePackager<TMessageHead>
    where TMessageHead : class
  {
    #region Fields

    /// <summary>
    /// 协议包装失败事件
    /// </summary>
    public event EventHandler<MessagePackageEventArgs> PackageFailed;

    /// <summary>
    /// Bytes read so far in the current phase; it counts head bytes while IsHeadReading is true, is
    /// reset to 0 when the head completes, then counts body bytes.
    /// </summary>
    private int m_bytesCountRead;

    /// <summary>
    /// Head object from the last HeadChecker call, passed to BodyLengthParser and to the success
    /// event.
    /// </summary>
    private TMessageHead m_messageHead;

    #endregion

    #region Properties

    /// <summary>
    /// 协议包头数据
    /// </summary>
    public byte[] HeadArray
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议包体数据
    /// </summary>
    public byte[] BodyArray
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议包头长度
    /// </summary>
    public int HeadLength
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议包体长度
    /// </summary>
    public int BodyLength
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议校验码长度
    /// </summary>
    public int CheckCodeLength
    {
      get;
      private set;
    }
    /// <summary>
    /// 正在读取协议包头
    /// </summary>
    public bool IsHeadReading
    {
      get;
      private set;
    }
    /// <summary>
    /// 正在读取协议包体
    /// </summary>
    public bool IsBodyReading
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议校验码位置
    /// </summary>
    public CheckCodePosition CheckCodeOrigin
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议包格式名称(用于打包失败日志查看)
    /// </summary>
    public string ProtocolPackaging
    {
      get;
      set;
    }
    /// <summary>
    /// 协议头校验器
    /// </summary>
    public Func<byte[], TMessageHead> HeadChecker
    {
      get;
      set;
    }
    /// <summary>
    /// 协议包体长度解析器
    /// </summary>
    public Func<TMessageHead, int> BodyLengthParser
    {
      get;
      set;
    }
    /// <summary>
    /// 借用协议头包体长度解析器(包的长度不一定在协议头里面)
    /// </summary>
    public Func<byte[], byte[], int> BodyLengthParserV2
    {
      get;
      set;
    }
    /// <summary>
    /// 协议包的校验器(参数为不含校验码的协议包及校验码)
    /// </summary>
    public Func<byte[], byte[], bool> MessageChecker
    {
      get;
      set;
    }
    /// <summary>
    /// 协议包的转换器(使用MessageChecker通常不需要使用此属性)
    /// </summary>
    public Func<byte[], byte[]> MessageTranslate
    {
      get;
      set;
    }
    /// <summary>
    /// 消息固定头
    /// </summary>
    public byte[] FixedHead
    {
      get;
      set;
    }
    #endregion

    #region Constructors

    /// <summary>
    /// 构建协议读取包装
    /// </summary>
    /// <param name="headLength">协议总包头长度(请注意长度于CheckCodeLength的关系对包头的影响)</param>
    /// <param name="checkCodeLength">校验码长度</param>
    /// <param name="checkCodePosition">校验码位置</param>
    public MessagePackager(int headLength, int checkCodeLength = 0, CheckCodePosition checkCodePosition = CheckCodePosition.End)
    {
      // HeadArray is allocated once and reused for every frame; later frames overwrite it byte by
      // byte rather than clearing it.
      this.HeadLength = headLength;
      this.HeadArray = new byte[HeadLength];
      this.CheckCodeLength = checkCodeLength;
      this.CheckCodeOrigin = checkCodePosition;
      this.IsHeadReading = true;
      this.IsBodyReading = false;
    }

    #endregion

    #region Methods

    /// <summary>
    /// 协议触发(抛出协议读取失败事件)
    /// </summary>
    /// <param name="e">事件参数</param>
    private void OnPackageFailed(MessagePackageEventArgs e)
    {
      if (PackageFailed != null)
        PackageFailed(this, e);
    }

    /// <summary>
    /// 协议校验成功事件
    /// </summary>
    public event EventHandler<MessagePackagSuceededEventArgs<TMessageHead>> PackageSucceeded;

    /// <summary>
    /// 协议触发(抛出协议读取成功事件)
    /// </summary>
    /// <param name="e">事件参数</param>
    private void OnPackageSucceeded(MessagePackagSuceededEventArgs<TMessageHead> e)
    {
      if (PackageSucceeded != null)
        PackageSucceeded(this, e);
    }

    /// <summary>
    /// 协议包读取
    /// </summary>
    /// <param name="messageByteArray">协议包原始数据</param>
    /// <param name="isFull">messageByteArray是否是一个完整消息,如果是则进行协议翻译, 不是则不进行协议翻译,只有为一个完整消息读取是不完整的</param>
    public void PackageMessage(byte[] messageByteArray, bool isFull = true)
    {
      try
      {
        // Null or empty input does nothing and raises no event.
        if (messageByteArray != null && messageByteArray.Length > 0)
        {
          // 是否开启互斥消息
          if (FixedHead != null && FixedHead.Length > 0 && FixedHead.Length <= messageByteArray.Length)
          {
            // 是否新开始一包
            var index = HeadArray.ToList().FindIndex(new Predicate<byte>(c => c != 0x00));
            // The fixed head is checked only when a new frame starts: either HeadArray has never
            // held a non-zero byte or the head phase has read nothing yet. A frame continuing
            // across chunks is not checked again.
            if (index == -1 || (IsHeadReading && m_bytesCountRead == 0))
            {
              for (int i = 0; i < FixedHead.Length; i++)
              {
                if (FixedHead[i] != messageByteArray[i])
                {
                  // A mismatching chunk is dropped without raising PackageFailed and without
                  // touching the read state.
                  return;
                }
              }
            }
          }

          // Translation applies only to input marked as full; the recursive call for leftover
          // bytes passes false so those bytes are not translated twice.
          if (isFull && MessageTranslate != null)
          {
            byte[] convertTranslate = MessageTranslate(messageByteArray);
            messageByteArray = convertTranslate;
          }

          int messageArrayLength = messageByteArray.Length;
          // Offset of the first unconsumed byte in messageByteArray; the head phase advances it so
          // the body phase continues in the same chunk.
          int recurseOffset = 0;

          if (IsHeadReading)
          {
            // Copies no more than the head still lacks; for HeadLength 12 with 5 bytes held and a
            // 20-byte chunk, 7 bytes are copied and 13 are left for the body.
            var countToReadHead = Math.Min(HeadLength - m_bytesCountRead, messageArrayLength - recurseOffset);

            if (countToReadHead > 0)
            {
              Buffer.BlockCopy(messageByteArray, recurseOffset, HeadArray, m_bytesCountRead, countToReadHead);

              recurseOffset += countToReadHead;
              m_bytesCountRead += countToReadHead;
            }
            else if (countToReadHead < 0)
            {
              // A negative count means more than HeadLength bytes were counted, so the state is
              // reset.
              RaisePackageFailed(
                string.Format("读取字节数为负(发生在打包消息头时), 协议{0}", ProtocolPackaging));
              return;
            }

            if (m_bytesCountRead == HeadLength)
            {
              // The counter is reused for the body, so it restarts at 0 here.
              m_bytesCountRead = 0;
              // Cleared first so that a missing HeadChecker leaves it null and fails the frame
              // below.
              m_messageHead = default(TMessageHead);
              if (HeadChecker != null)
              {
                m_messageHead = HeadChecker(HeadArray);
              }
              if (m_messageHead == null)
              {
                RaisePackageFailed(
                  string.Format("校验消息头失败, 协议{0}", ProtocolPackaging));
                return;
              }
              if (BodyLengthParser != null)
              {
                // BodyLengthParser takes precedence over BodyLengthParserV2 when both are set.
                BodyLength = BodyLengthParser(m_messageHead);
                // A fresh empty body buffer for each frame; EnsureBodyCapacity grows it as data
                // arrives.
                BodyArray = new byte[0];
                IsHeadReading = false;
              }
              else if (BodyLengthParserV2 != null)
              {
                // BodyLengthParserV2 receives the whole current chunk, not just its body part,
                // together with the completed head.
                BodyLength = BodyLengthParserV2(messageByteArray, HeadArray);
                BodyArray = new byte[0];
                IsHeadReading = false;
              }
              else
              {
                RaisePackageFailed(
          string.Format("未设置消息体长度解析器, 协议{0}", ProtocolPackaging));
                return;
              }
            }
            else if (m_bytesCountRead > HeadLength)
            {
              RaisePackageFailed(
          string.Format("消息头读取了太多数据, 协议{0}", ProtocolPackaging));
              return;
            }
          }

          if (!IsHeadReading)//头已读完,读取BODY
          {
            // Body bytes are taken only when this chunk still has unconsumed bytes; a chunk that
            // ends exactly at the head leaves the body for the next call.
            if (BodyLength > 0 &&
                messageArrayLength > recurseOffset)
            {
              // As with the head, the copy is limited to what the body still needs, so bytes of a
              // following frame stay unconsumed.
              var countToReadBody = Math.Min(BodyLength - m_bytesCountRead,
                messageArrayLength - recurseOffset);


              if (countToReadBody > 0)
              {
                EnsureBodyCapacity(m_bytesCountRead + countToReadBody);
                Buffer.BlockCopy(messageByteArray, recurseOffset, BodyArray, m_bytesCountRead, countToReadBody);

                recurseOffset += countToReadBody;
                m_bytesCountRead += countToReadBody;
              }
              else if (countToReadBody < 0)
              {
                RaisePackageFailed(
          string.Format("读取字节数为负(发生在打包消息体时), 协议{0}", ProtocolPackaging));
                return;
              }
            }

            // A body length of 0 completes the frame right after the head, even with no bytes left
            // in the chunk.
            if (BodyLength >= 0 &&
                BodyLength == m_bytesCountRead)
            {
              bool checkResult = true;
              byte[] messageArrayWithoutChkCode;
              byte[] checkCodeArray = new byte[0];

              byte[] bodyArrayWithoutCheckCode;
              if (CheckCodeLength > 0)
              {
                // The body length includes the check code; with BodyLength 10 and CheckCodeLength
                // 4 the payload is 6 bytes, taken after the code for Begin and before it for End.
                // A body shorter than the check code gives a negative size, which throws and ends
                // in the catch below as a failure.
                var bodyCheckCodeLength = BodyLength - CheckCodeLength;
                bodyArrayWithoutCheckCode = new byte[bodyCheckCodeLength];
                if (CheckCodeOrigin == CheckCodePosition.Begin)
                {
                  Buffer.BlockCopy(BodyArray, CheckCodeLength, bodyArrayWithoutCheckCode, 0, bodyCheckCodeLength);
                }
                else
                {
                  Buffer.BlockCopy(BodyArray, 0, bodyArrayWithoutCheckCode, 0, bodyCheckCodeLength);
                }
              }
              else
              {
                // Without a check code the payload is the whole body buffer and no verification
                // runs, so checkResult stays true.
                bodyArrayWithoutCheckCode = BodyArray;
              }

              if (CheckCodeLength > 0 &&
                  BodyLength >= CheckCodeLength)
              {
                var messageBagWithoutChkCodeLength = BodyLength - CheckCodeLength;
                checkCodeArray = new byte[CheckCodeLength];
                // The checked data is head plus payload; with a 12-byte head and the 10/4 split
                // above, 18 bytes are passed along with the 4 code bytes.
                messageArrayWithoutChkCode = new byte[HeadLength + messageBagWithoutChkCodeLength];

                if (CheckCodeOrigin == CheckCodePosition.Begin)
                {
                  Buffer.BlockCopy(BodyArray, 0, checkCodeArray, 0, CheckCodeLength);
                }
                else
                {
                  Buffer.BlockCopy(BodyArray, messageBagWithoutChkCodeLength, checkCodeArray, 0, CheckCodeLength);
                }

                Buffer.BlockCopy(HeadArray, 0, messageArrayWithoutChkCode, 0, HeadArray.Length);
                // An empty payload is skipped because there is nothing to copy after the head.
                if (bodyArrayWithoutCheckCode.Length > 0)
                {
                  Buffer.BlockCopy(bodyArrayWithoutCheckCode, 0, messageArrayWithoutChkCode, HeadArray.Length, messageBagWithoutChkCodeLength);
                }

                if (MessageChecker != null)
                {
                  checkResult = MessageChecker(messageArrayWithoutChkCode, checkCodeArray);
                }
                else
                {
                  checkResult = SumCheck(messageArrayWithoutChkCode, checkCodeArray);

                }
              }

              if (checkResult)
              {
                // The full frame given to handlers keeps the check code, while the body argument
                // excludes it.
                byte[] messageDataArray = new byte[HeadArray.Length + BodyArray.Length];
                int offSet = 0;
                Buffer.BlockCopy(HeadArray, 0, messageDataArray, offSet, HeadArray.Length);
                offSet += HeadArray.Length;
                Buffer.BlockCopy(BodyArray, 0, messageDataArray, offSet, BodyArray.Length);
                offSet += BodyArray.Length;

                MessagePackagSuceededEventArgs<TMessageHead> args = new MessagePackagSuceededEventArgs<TMessageHead>(
                  m_messageHead, bodyArrayWithoutCheckCode, checkCodeArray, messageDataArray);

                OnPackageSucceeded(args);
                // Reset for the next frame only after a successful check; failures are reset in
                // RaisePackageFailed.
                IsHeadReading = true;
                m_bytesCountRead = 0;

                // Bytes past this frame belong to the next one and are processed recursively, so
                // one chunk carrying two and a half frames raises two successes and leaves half a
                // frame buffered.
                if (messageArrayLength > recurseOffset)
                {
                  var countToValidate = messageArrayLength - recurseOffset;
                  byte[] validateByteArray = new byte[countToValidate];
                  Buffer.BlockCopy(messageByteArray, recurseOffset, validateByteArray, 0, countToValidate);

                  PackageMessage(validateByteArray, false);
                }
              }
              else
              {
                RaisePackageFailed(
          string.Format("消息校验失败, 协议{0}", ProtocolPackaging));
                return;
              }
            }
            else
            {
              // Reaching here with a valid length just means more body bytes are awaited; only a
              // negative length or an overrun is a failure.
              if (BodyLength < 0)
              {
                RaisePackageFailed(
          string.Format("指示的消息体数据长度小于0, 协议{0}", ProtocolPackaging));
                return;
              }
              else if (m_bytesCountRead > BodyLength)
              {
                RaisePackageFailed(
          string.Format("消息体读取了太多数据, 协议{0}", ProtocolPackaging));
                return;
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        // Any exception, including one thrown by a parser delegate or a PackageSucceeded handler,
        // is logged with the current phase and turned into a PackageFailed event with a state
        // reset.
        Log.WriteLog(
        string.Format("打包失败, 正在打包头({0}), 正在打包体({1}), 协议({2})",
        IsHeadReading, IsBodyReading, ProtocolPackaging));

        if (!IsHeadReading && m_messageHead != null)
        {
          Log.WriteLog(
        string.Format("打消息包({0})失败, 协议({1})", m_messageHead, ProtocolPackaging));
        }

        RaisePackageFailed(
          string.Format("打包发生了未预料异常:{0}, 协议{1}", e.Message, ProtocolPackaging));
      }
    }

    /// <summary>
    /// 抛出协议包错误(打包失败情形)
    /// </summary>
    /// <param name="packageLog">日志信息</param>
    private void RaisePackageFailed(string packageLog)
    {
      // Resetting the counter and phase makes the next chunk read as the start of a new head;
      // bytes already in the buffers are simply overwritten.
      m_bytesCountRead = 0;
      IsHeadReading = true;
      OnPackageFailed(new MessagePackageEventArgs(packageLog));
    }

    /// <summary>
    /// 按实际收到的数据扩充协议包体缓冲区(不超过协议包体长度)
    /// </summary>
    /// <param name="required">需要的缓冲区长度</param>
    private void EnsureBodyCapacity(int required)
    {
      var body = BodyArray ?? new byte[0];
      if (body.Length < required)
      {
        // Growth doubles the buffer but never exceeds BodyLength; with BodyLength 5000 and
        // 1024-byte chunks the size goes 1024, 2048, 4096, then 5000.
        var newLength = Math.Min(BodyLength, Math.Max(required, body.Length * 2));
        Array.Resize(ref body, newLength);
      }
      BodyArray = body;
    }

    /// <summary>
    /// 检验码长度为4的和校验
    /// </summary>
    /// <param name="messageArrayWithoutCheckCode">消息头加消息体</param>
    /// <param name="checkCodeArray">校验码</param>
    /// <returns>true:和校验成功 false:和校验失败</returns>
    private bool SumCheck(byte[] messageArrayWithoutCheckCode, byte[] checkCodeArray)
    {
      bool result = false;
      if (messageArrayWithoutCheckCode != null && checkCodeArray != null)
      {
        // Bytes are added as unsigned values into an int, so the sum of n bytes lies between 0 and
        // 255 times n.
        int sum = 0;
        foreach (var messageByte in messageArrayWithoutCheckCode)
        {
          sum += messageByte;
        }

        byte[] checkCodeArrayV4s;

        // A code shorter than 4 bytes is zero-padded at its end; a longer one has only its first 4
        // bytes read.
        if (checkCodeArray.Length < 4)
        {
          checkCodeArrayV4s = new byte[4];
          Buffer.BlockCopy(checkCodeArray, 0, checkCodeArrayV4s, 0, checkCodeArray.Length);
        }
        else
        {
          checkCodeArrayV4s = checkCodeArray;
        }

        // The code is read by BitConverter in the machine's byte order; on a little-endian machine
        // the 2-byte code 0x10 0x01 becomes 0x0110, matching a byte sum of 272.
        result = sum == BitConverter.ToInt32(checkCodeArrayV4s, 0);
      }
      return result;
    }

    #endregion
  }

  /// <summary>
  /// 消息打包错误事件参数
  /// </summary>
  public class MessagePackageEventArgs : EventArgs
  {
    #region Properties

    /// <summary>
    /// 协议包装失败编码
    /// </summary>
    public int PackageCode
    {
      get;
      private set;
    }
    /// <summary>
    /// 协议包装失败的原因，供写日志用。
    /// </summary>
    public string PackageLog { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// 构建消息打包错误事件参数
    /// </summary>
    /// <param name="packageCode">协议包装失败编码(防止日志系统被不同地方的编码方式不一致不容易调试)</param>
    /// <param name="packageLog">协议包装失败的原因，用于写本地日志(防止内存读取消息的不一致的日志容易被覆盖)</param>
    public MessagePackageEventArgs(string packageLog, int packageCode = 0)
    {
      // PackageCode defaults to 0, and MessagePackager raises every failure with that default.
      this.PackageLog = packageLog;
      this.PackageCode = packageCode;
    }

    #endregion
  }

  /// <summary>
  /// 协议读取成功事件
  /// </summary>
  /// <typeparam name="TMessageHead">消息头类型(消息头的基类必须是引用类型)</typeparam>
  public class MessagePackagSuceededEventArgs<TMessageHead> : EventArgs
  {
    #region Properties

    /// <summary>
    /// 消息头数据
    /// </summary>
    public TMessageHead MessageHead
    {
      get;
      private set;
    }
    /// <summary>
    /// 消息体数据
    /// </summary>
    public byte[] BodyByteArray
    {
      get;
      private set;
    }
    /// <summary>
    /// 检验码数据
    /// </summary>
    public byte[] CheckCodeArray
    {
      get;
      private set;
    }
    /// <summary>
    /// 整包消息的数据
    /// </summary>
    public byte[] MessageDataArray
    {
      get;
      private set;
    }
    #endregion

    #region Constructors

    /// <summary>
    /// 构建协议打包成功参数
    /// </summary>
    /// <param name="messageHead">消息头数据</param>
    /// <param name="bodyByteArray">消息体数据</param>
    /// <param name="checkCodeArray">校验码数据</param>
    /// <param name="messageDataArray">整包消息的数据</param>
    public MessagePackagSuceededEventArgs(TMessageHead messageHead, byte[] bodyByteArray, byte[] checkCodeArray, byte[] messageDataArray)
    {
      // The arrays are stored as given; when there is no check code, BodyByteArray is the
      // packager's own body buffer, which is replaced for the next frame.
      this.MessageHead = messageHead;
      this.BodyByteArray = bodyByteArray;
      this.CheckCodeArray = checkCodeArray;
      this.MessageDataArray = messageDataArray;
    }

    #endregion
  }
}
