/*
 * Builds and parses whole YKT messages made of a 28-byte head, a variable body and a 4-byte
 * checksum. For output, ToBytes gets the body from BodyToBytes, which finds a parser in the
 * YKTMsgAnalyzeManager singleton by the head's MsgID and writes MessageData through it. ToBytes
 * then writes head and body, patches the body length and appends a sum. For input, ParseMessageBag
 * splits the raw bytes, checks the sum, builds a bag on the parsed head and fills MessageData
 * through ToBody using the same parser lookup. A missing parser or a failed body parse is recorded
 * as YKTResultCode.MsgError on the head instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Communication.CheckCodeAlgorithm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Protocol
{
    public class YKTMessageBag : MessageBag<YKTMessageHead>
    {
        /// <summary>
        /// Leaves MessageData unset; only the constructors that take a head or an ID create the
        /// list.
        /// </summary>
        public YKTMessageBag() { }
        public YKTMessageBag(YKTMessageHead pwMessageHead)
            : base(pwMessageHead)
        {
            MessageData = new List<object>();
        }
        /// <summary>
        /// Builds a new head for the given message ID, whose constructor starts ResultCode at OK.
        /// </summary>
        public YKTMessageBag(int messageID)
            : this(new YKTMessageHead(messageID))
        { }


        #region Parse

        public List<object> MessageData { get; set; }

        #region MsgBody Parse

        public override byte[] BodyToBytes()
        {
            YKTMsgAnalyzeManager analyze = YKTMsgAnalyzeManager.SingleInstance;
            IMsgAnalyze msgAnalyze;
            // A body is written only when the result code is OK or there is data to send, so an
            // error reply with no data yields an empty array.
            MemoryStream ms = new MemoryStream();
            //从命令集中找出指定的对象
            if (YKTResultCodeHelper.IsOK(this.Head.ResultCode) || (this.MessageData != null && this.MessageData.Count > 0))
            {
                // Without a parser for this MsgID nothing is written and the head is marked
                // MsgError; ToBytes writes the head after this call, so the error reaches the
                // output.
                if (analyze.TryGetMsgParser(this.Head.MsgID, out msgAnalyze))
                {
                    msgAnalyze.ToBytes(ms, this.MessageData);
                }
                else
                {
                    Log.WriteLog(string.Format("没找到指定的消息解析器(0x{0:X})", this.Head.MsgID), LogLevel.Error);
                    this.Head.ResultCode = YKTResultCode.MsgError;
                }
            }
            return ms.ToArray();
        }

        public override void ToBody(byte[] bodyByteArray)
        {
            // Parser lookup works as in BodyToBytes; an unknown MsgID is logged and marks the head
            // MsgError without throwing.
            YKTMsgAnalyzeManager analyze = YKTMsgAnalyzeManager.SingleInstance;
            IMsgAnalyze msgAnalyze;
            //从命令集中找出指定的对象
            if (analyze.TryGetMsgParser(this.Head.MsgID, out msgAnalyze))
            {
                // The parser only runs on a non-empty body, and reading starts at offset 0 of the
                // body bytes.
                int nOffset = 0;
                if (bodyByteArray != null && bodyByteArray.Length > 0)
                {
                    msgAnalyze.ToBody(this.MessageData, bodyByteArray, ref nOffset);
                }
            }
            else
            {
                Log.WriteLog(string.Format("没找到指定的消息解析器(0x{0:X})", this.Head.MsgID), LogLevel.Error);
                this.Head.ResultCode = YKTResultCode.MsgError;
            }        
        }
        #endregion
        public override byte[] ToBytes()
        {
            // The body is built before the head is written because BodyToBytes may change
            // Head.ResultCode, which the head bytes must carry.
            byte[] bbodyBuff = this.BodyToBytes();
            MemoryStream ms = new MemoryStream();
            // MsgHead
            BaseParseUtility.WriteObject(ms, this.Head.ToBytes());
            // Body
            BaseParseUtility.WriteObject(ms, bbodyBuff);

            // The head's length field at BodyLengthOffSet (24) is overwritten with the real body
            // size, so a 12-byte body writes 12 there; with an empty body the field keeps the
            // Head.BodyLength the head wrote.
            if (bbodyBuff.Length > 0)
            {
                // BodyLength
                ms.Seek(Head.BodyLengthOffSet, SeekOrigin.Begin);
                BaseParseUtility.WriteObject(ms, bbodyBuff.Length);
                ms.Seek(0, SeekOrigin.End);
            }
           
            //CheckSum
            uint checkCode = CheckCodeAlgorithmHelper.Sum(ms.ToArray());
            // The sum is taken after the length patch, so it covers the final head and body bytes,
            // and it is appended as the last 4 bytes.
            BaseParseUtility.WriteObject(ms, checkCode);

            return ms.ToArray();
        }

       

        #endregion

        public static YKTMessageBag ParseMessageBag(byte[] messageFullBytes)
        {
            YKTMessageBag rMessageBag = null;
            // 32 is the smallest frame, 28 head bytes plus 4 checksum bytes; null or shorter input
            // returns null.
            if (messageFullBytes != null && messageFullBytes.Length >= 32)
            {
                YKTMessageBag messageBag;
                int offSet = 0;
                // Head
                byte[] headByteArray = new byte[YKTMessageHead.MSG_HEAD_LENGTH];
                Buffer.BlockCopy(messageFullBytes, offSet, headByteArray, 0, headByteArray.Length);
                offSet += headByteArray.Length;
                YKTMessageHead msgHead = YKTMessageHead.ParseHead(headByteArray);
                // The declared body must fit between the head and the trailing checksum: with 40
                // bytes in total, 40 - 28 - 4 = 8, so a BodyLength up to 8 is accepted, and any
                // bytes after the checksum are ignored.
                if (msgHead != null && msgHead.BodyLength <= messageFullBytes.Length - offSet - YKTMessageHead.CHECK_CODE_LENGTH)
                {
                    // MessageBag
                    byte[] bodyByteArray = new byte[0];
                    if (msgHead.BodyLength > 0)
                    {
                        bodyByteArray = new byte[msgHead.BodyLength];
                        Buffer.BlockCopy(messageFullBytes, offSet, bodyByteArray, 0, bodyByteArray.Length);
                        offSet += bodyByteArray.Length;
                    }
                    //CheckSum
                    byte[] checkCodeByteArray = new byte[YKTMessageHead.CHECK_CODE_LENGTH];
                    Buffer.BlockCopy(messageFullBytes, offSet, checkCodeByteArray, 0, checkCodeByteArray.Length);
                    offSet += checkCodeByteArray.Length;

                    int pos = 0;
                    // The sum is recomputed over head and body and compared with the stored one;
                    // on a mismatch the method returns null.
                    uint checkCode = CheckCodeAlgorithmHelper.Sum(headByteArray, bodyByteArray);
                    uint parseCheckCode = BaseParseUtility.ReadUInt32(checkCodeByteArray, ref pos);
                    if (checkCode == parseCheckCode)
                    {
                        messageBag = new YKTMessageBag(msgHead);
                        // A body that fails to parse still yields a bag, with ResultCode set to
                        // MsgError on the parsed head so callers can tell.
                        try
                        {
                            messageBag.ToBody(bodyByteArray);
                        }
                        catch (Exception ex)
                        {
                            Log.WriteLog(string.Format("从完整的消息数据中解析消息包出错, 原因: {0}", ex.Message), LogLevel.Error);
                            msgHead.ResultCode = YKTResultCode.MsgError;
                        }
                        rMessageBag = messageBag;
                    }
                }
            }
            return rMessageBag;
        }

    }
}
