/*
 * Serializes and parses one message frame: the text header from DHMessageHead followed by a GB2312
 * text body. On send, ToBytes calls BodyToBytes first, which asks the parser registered under the
 * head's MsgID to turn OrderID and MessageData into body bytes; it then writes the header with the
 * resulting length. On receive, ParseMessageBag cuts off the header, takes BodyLength bytes as the
 * body, compares sums and calls ToBody. ToBody finds the command name in the text, builds the
 * matching config, derives MsgID and OrderID from it, and lets the parser fill MessageData. The
 * head's ResultCode is shared state: a non-OK value skips body work in both directions, and a
 * missing parser or a failed body parse sets it to Unkown.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.CheckCodeAlgorithm;
using Selnetix.Comm.Helper;
using Selnetix.MelnoNex.Cmd;
using System;

namespace Selnetix.MelnoNex.Protocol
{
    /// <summary>
    /// 消息包
    /// </summary>
    public class DHMessageBag : MessageBag<DHMessageHead>
    {
        #region 构造函数
        /// <summary>
        /// Unlike the head constructor, this one does not create MessageData, so the list stays
        /// null until it is assigned.
        /// </summary>
        public DHMessageBag()
            : base()
        {
        }
        /// <summary>
        /// 构造新的消息包
        /// </summary>
        /// <param name="pwMessageHead">消息包头</param>
        public DHMessageBag(DHMessageHead pwMessageHead)
            : base(pwMessageHead)
        {

            // Parsers fill this list in ToBody and read it in BodyToBytes, so a bag built from a
            // head starts with an empty, non-null list.
            MessageData = new List<object>();
        }
        /// <summary>
        /// 构造新的消息包
        /// </summary>
        /// <param name="messageID">消息ID</param>
        public DHMessageBag(int messageID)
            : this(new DHMessageHead(messageID))
        {
        }
        #endregion 构造函数

        #region 消息数据
        /// <summary>
        /// 消息数据
        /// </summary>
        public List<object> MessageData { get; set; }
        #endregion 消息数据

        /// <summary>
        /// 消息包字符串编码方法 
        /// </summary>
        public Encoding XmlEncoding
        {
            // A new Encoding lookup runs on every access; the outgoing and incoming body text both
            // use GB2312, the same encoding DHMessageHead uses for the header.
            get { return System.Text.Encoding.GetEncoding("GB2312"); }
        }

        #region 将消息包转成字节数据
        /// <summary>
        /// 将消息包转成字节数据
        /// </summary>
        /// <returns></returns>
        public override byte[] BodyToBytes()
        {
            DHMsgAnalyzeManager _manager = DHMsgAnalyzeManager.SingleInstance;
            IMelnoNexMsgAnalyze _parser = null;

            MemoryStream _memoryStream = new MemoryStream();

            // A bag whose ResultCode is not OK gets an empty body, and ToBytes then writes a
            // header whose length field is 0.
            if (DHResultCodeHelper.IsOK(this.Head.ResultCode))
            {
                // The parser is chosen by the head's MsgID and receives OrderID plus MessageData;
                // a null result from it also leaves the body empty.
                if (_manager.TryGetMsgParser(this.Head.MsgID, out _parser))
                {
                    byte[] _bodyByteArray = _parser.ToBytes(this.OrderID, this.MessageData);

                    if (_bodyByteArray != null)
                    {
                        BaseParseUtility.WriteObject(_memoryStream, _bodyByteArray);
                    }
                }
                else
                {
                    Log.WriteLog(string.Format("没找到指定的消息解析器(0x{0:X})", Head.MsgID), LogLevel.Info);

                    // Marking the head Unkown lets callers see that nothing was serialized for
                    // this MsgID; the returned body is empty.
                    this.Head.ResultCode = DHResultCode.Unkown;
                }
            }

            // The body bytes are decoded here only for the log; the method returns the raw stream
            // content.
            System.String xmlString = this.XmlEncoding.GetString(_memoryStream.ToArray(), 0,
                                                 (System.Int32)(_memoryStream.Length));
            Log.WriteLog("-------------------发包--------------------", LogLevel.Info);

            Log.WriteLog(xmlString, LogLevel.Info);
            return _memoryStream.ToArray();
        }
        #endregion 将消息包转成字节数据

        #region 将字节数据解析成消息包
        /// <summary>
        /// 将字节数组转成消息包
        /// </summary>
        /// <param name="bodyByteArray"></param>
        public override void ToBody(byte[] bodyByteArray)
        {
            if (DHResultCodeHelper.IsOK(this.Head.ResultCode))
            {
                string xmlString = this.XmlEncoding.GetString(bodyByteArray);
                BaseDHCmdConfig chdCommandConfig = null;
                // The first CmdType name, in the enum's declaration order, that occurs anywhere in
                // the text decides the command; this is a substring test, so a name that appears
                // inside another element or value also matches.
                foreach (CmdType commandType in Enum.GetValues(typeof(CmdType)))
                {
                    if (xmlString.Contains(commandType.ToString()))
                    {
                        switch (commandType)
                        {
                            case CmdType.AUTH:
                                chdCommandConfig = new AuthConfig(bodyByteArray, XmlEncoding, "MESSAGE");
                                break;
                            case CmdType.ACTIVE:
                                chdCommandConfig = new KeepAliveConfig(bodyByteArray, XmlEncoding, "MESSAGE");
                                break;
                            case CmdType.DOORLIST:
                                chdCommandConfig = new DoorListConfig(bodyByteArray, XmlEncoding, "MESSAGE");
                                break;
                            case CmdType.OPENDOOR:
                                chdCommandConfig = new RemoteAffirmOpenDoorConfig(bodyByteArray, XmlEncoding, "MESSAGE");
                                break;
                            case CmdType.DOORCMD:
                                chdCommandConfig = new RemoteOpenDoorCmdConfig(bodyByteArray, XmlEncoding, "MESSAGE");
                                break;
                            case CmdType.DOOREVENT:
                                chdCommandConfig = new DoorEventConfig(bodyByteArray, XmlEncoding, "MESSAGE");
                                break;
                            default:
                                break;
                        }

                        // The loop stops at the first matching name even when the switch has no
                        // case for it, and the config then stays null.
                        break;
                    }
                }

                Log.WriteLog("-------------------收包--------------------", LogLevel.Info);

                Log.WriteLog(xmlString, LogLevel.Info);

                // Unrecognized text leaves MsgID, OrderID and MessageData untouched and does not
                // change the ResultCode.
                if (chdCommandConfig == null)
                {
                    return;
                }

                // The body text carries no numeric ID, so the MsgID is derived here: a request
                // takes the config's ReqMsgID and anything else takes its RspMsgID. That ID then
                // selects the parser below.
                this.Head.SetMsgID(chdCommandConfig.MsgType == Comm.MsgType.Request
                                                        ? chdCommandConfig.ReqMsgID : chdCommandConfig.RspMsgID);

                DHMsgAnalyzeManager _manager = DHMsgAnalyzeManager.SingleInstance;

                this.OrderID = chdCommandConfig.OrderNo;

                IMelnoNexMsgAnalyze _parser = null;

                if (_manager.TryGetMsgParser(this.Head.MsgID, out _parser))
                {
                    // The parser adds its decoded values to MessageData, which must already exist;
                    // the head constructor used by ParseMessageBag creates it.
                    _parser.ToBody(chdCommandConfig, this.MessageData);
                }
                else
                {
                    Log.WriteLog(string.Format("没找到指定的消息解析器(0x{0:X})", Head.MsgID), LogLevel.Info);

                    this.Head.ResultCode = DHResultCode.Unkown;
                }
            }
        }
        #endregion 将字节数据解析成消息包

        #region ToBytes
        /// <summary>
        /// The body is built before the header because the header text embeds the body length.
        /// BodyToBytes may also change ResultCode to Unkown.
        /// </summary>
        public override byte[] ToBytes()
        {
            MemoryStream _memoryStream = new MemoryStream();

            byte[] _bodyBytes = this.BodyToBytes();
            this.Head.BodyLength = _bodyBytes.Length;

            BaseParseUtility.WriteObject(_memoryStream, this.Head.ToBytes());
            BaseParseUtility.WriteObject(_memoryStream, _bodyBytes);

            return _memoryStream.ToArray();
        }
        #endregion

        #region ParseMessageBag
        /// <summary>
        /// 从完整的消息数据中解析消息包
        /// </summary>
        /// <param name="messageFullBytes"></param>
        /// <returns></returns>
        public new static DHMessageBag ParseMessageBag(byte[] messageFullBytes)
        {
            DHMessageBag _messageBag = null;


            // Input shorter than the 12-byte header returns null without logging.
            if (messageFullBytes != null && messageFullBytes.Length >= 12)
            {
                int _currentIndex = 0;

                byte[] _messageHeadBytes = new byte[12];
                System.Buffer.BlockCopy(messageFullBytes, _currentIndex, _messageHeadBytes, 0, _messageHeadBytes.Length);

                _currentIndex += _messageHeadBytes.Length;

                DHMessageHead _messageHead = DHMessageHead.ParseHead(_messageHeadBytes);
                if (_messageHead != null)
                {
                    byte[] _messageBodyBytes = new byte[0];

                    // Only a body longer than the remaining data is rejected, and bytes past
                    // BodyLength are ignored. Example: 100 bytes in total with a header length of
                    // 00000080 leaves 88 bytes available, so the 80-byte body is taken and 8 bytes
                    // remain unread.
                    if (_messageHead.BodyLength > messageFullBytes.Length - _currentIndex)
                    {
                        Log.WriteLog(string.Format("消息体长度超出收到的数据长度, 消息体长度: {0}; 剩余数据长度: {1}",
                                                   _messageHead.BodyLength, messageFullBytes.Length - _currentIndex), LogLevel.Info);

                        return null;
                    }

                    if (_messageHead.BodyLength > 0)
                    {
                        _messageBodyBytes = new byte[_messageHead.BodyLength];

                        System.Buffer.BlockCopy(messageFullBytes, _currentIndex, _messageBodyBytes, 0,
                                                _messageBodyBytes.Length);

                        _currentIndex += _messageBodyBytes.Length;
                    }

                    // This array is zero-length, matching CHECK_CODE_LENGTH of 0, so the copy and
                    // the index advance below move nothing.
                    byte[] _checkCodeBytes = new byte[0];

                    System.Buffer.BlockCopy(messageFullBytes, _currentIndex, _checkCodeBytes, 0,
                                            _checkCodeBytes.Length);

                    _currentIndex += _checkCodeBytes.Length;


                    #region 进行Check Code校验

                    int _tempCurrentIndex = 0;
                    uint headBodySum = CheckCodeAlgorithmHelper.Sum(_messageHeadBytes, _messageBodyBytes);
                    // With no check-code bytes, the sum of header and body becomes its own
                    // expected value; a four-byte code would instead be read as a UInt32.
                    uint checkCodeSum = _checkCodeBytes.Length == 0
                                            ? headBodySum
                                            : BaseParseUtility.ReadUInt32(_checkCodeBytes, ref _tempCurrentIndex);

                    // A mismatch returns null, the same result as a bad header or a short frame.
                    if (headBodySum == checkCodeSum)
                    {
                        DHMessageBag _parsedBag = new DHMessageBag(_messageHead);

                        // A body that fails to parse still returns a bag, with ResultCode set to
                        // Unkown, so the caller can tell a bad body from a bad frame.
                        try
                        {
                            _parsedBag.ToBody(_messageBodyBytes);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog(string.Format("从完整的消息数据中解析消息包出错, 原因: {0}", ex.Message), LogLevel.Info);

                            _messageHead.ResultCode = DHResultCode.Unkown;
                        }

                        _messageBag = _parsedBag;
                    }
                    #endregion 进行Check Code校验
                }
            }

            return _messageBag;
        }
        #endregion ParseMessageBag
    }
}
