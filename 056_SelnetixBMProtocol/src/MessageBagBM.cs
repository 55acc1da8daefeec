/*
 * Builds and parses framed packets for the BM protocol: a MessageHeadBM plus a list of body
 * values. A parser, looked up by message ID from MsgParserManagerBM, turns those values into body
 * bytes and back. ToBytes serializes the body first so the head can record the body length and
 * checksum span. It then joins head, body, a one-byte additive checksum and a trailing 0x7E,
 * passes the result through BaseParseUtility.WriteObject, and escapes it with EncryptTranslate.
 * DecipheringTranslate undoes that escaping for received frames, and ToBody fills MessageData from
 * an already unescaped body.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.FC8800.Protocol;

namespace Selnetix.BM.Protocol
{
    /// <summary>
    /// 消息包
    /// </summary>
    public class MessageBagBM : MessageBag<MessageHeadBM>
    {
        /// <summary>
        /// Leaves MessageData null until it is assigned; only the head-taking constructor creates
        /// the list.
        /// </summary>
        public MessageBagBM()
        {
        }
        /// <summary>
        /// 消息数据列表
        /// </summary>
        public  List<object> MessageData { get; set; }



        /// <summary>
        /// 初始化消息包
        /// </summary>
        /// <param name="pwMessageHead">消息头</param>
        public MessageBagBM(MessageHeadBM  pwMessageHead):
            base(pwMessageHead)
        {
            MessageData = new List<object>();
        }


        /// <summary>
        /// 通过消息编号、SN、密码构建消息包的新实例
        /// </summary>
        /// <param name="messageID">消息编号</param>
        /// <param name="sn">控制器SN</param>
        /// <param name="password">控制器通讯密码</param>
        /// <returns>控制器消息包的新实例</returns>
        public MessageBagBM(int messageID, string sn = "", string password = "FFFFFFFF")
            : this(new MessageHeadBM(messageID, sn, password))          
        {
        }


        /// <summary>
        /// 消息体转化为字节数组
        /// </summary>
        /// <returns>消息体字节数组</returns>
        public override byte[] BodyToBytes()
        {
            //获得MsgParser序列化对象
            MsgParserManagerBM tmpMsgParserManagerBM = MsgParserManagerBM.SingleInstance;
            IMsgAnalyze tmpMsgAnalyze;
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            // The body stays empty when the head reports failure or no parser is registered for
            // the message ID, and ToBytes then records a body length of zero.
            if(Head.IsSucceeded && tmpMsgParserManagerBM.TryGetMsgParser(Head.MsgID, out tmpMsgAnalyze))
            {
                //对消息体字节数组赋值
                tmpMsgAnalyze.ToBytes(memoryStream, MessageData);  
            }

            return memoryStream.ToArray();
        }

        /// <summary>
        /// 消息体字节数组转化为消息体
        /// </summary>
        /// <param name="bodyByteArray">消息体字节数组</param>
        public override void ToBody(byte[] bodyByteArray)
        {
            // Nothing is parsed for a failed head or an unregistered message ID, so MessageData
            // keeps whatever it already held.
            if (Head.IsSucceeded)
            {
                //获得MsgParser序列化对象
                MsgParserManagerBM tmpMsgParserManagerBM = MsgParserManagerBM.SingleInstance;
                IMsgAnalyze tmpMsgAnalyze;
                if (tmpMsgParserManagerBM.TryGetMsgParser(Head.MsgID, out tmpMsgAnalyze))
                {
                    //从消息体字节数组中读取数据
                    int tmpCursor = 0;

                    // Each of the three listed IDs logs a message and sets a matching error result
                    // code; the switch only breaks out of itself, so the parser still reads the
                    // body afterwards.
                    switch (Head.MsgID)
                    {
                        case 4350:
                            Log.WriteLog("通讯密码错误");
                            Head.ResultCode = ResultCodeFC8800.PasswordError;
                            break;
                        case 4349:
                            Log.WriteLog("和校验错误");
                            Head.ResultCode = ResultCodeFC8800.校验码错误;
                            break;
                        case 4348:
                            Log.WriteLog("IP设置错误");
                            Head.ResultCode = ResultCodeFC8800.IPSetError;
                            break;
                    }

                    // The parser starts reading at offset zero of the body and fills MessageData.
                    tmpMsgAnalyze.ToBody(MessageData, bodyByteArray, ref tmpCursor);
                }
            }
        }

        /// <summary>
        /// 控制器消息包转化为字节数组
        /// </summary>
        /// <returns>控制器消息包字节数组</returns>
        public override byte[] ToBytes()
        {
            // The body is serialized first because the head's BodyLength and CheckLength depend on
            // its size. CheckLength is 32 plus the body length minus one, so a 10-byte body gives
            // 41, and the byte cast wraps past 255. The frame is head + body + two bytes: the
            // checksum at Length-2 and 0x7E at Length-1.
            MemoryStream memoryStream = null;
            //转化消息体为字节数组
            byte[] bodyByteArray = BodyToBytes();
            //获取消息体长度
            Head.BodyLength = bodyByteArray.Length;
            //获取和校验长度
            Head.CheckLength = (byte)(32 + (bodyByteArray.Length) - 1);

            //将消息头转化为字节数组
            byte[] messageHeadByteArray = Head.ToBytes();

            //将所有字节数组按消息头、消息体、和校验依次组装起来
            byte[] objBuffer = new byte[messageHeadByteArray.Length + bodyByteArray.Length + 1 + 1];  //待转换的明文报文

            //将byteHead复制到objbuffer中，从第 0 个元素开始复制
            Array.Copy(messageHeadByteArray, objBuffer, messageHeadByteArray.Length);
            //将byteBody复制到objbuffer中，从第 byteHead数组长度 个元素开始复制
            Array.Copy(bodyByteArray, 0, objBuffer, messageHeadByteArray.Length, bodyByteArray.Length);

            if (objBuffer.Length > 0)
            {
                //帧起止符	
                objBuffer[objBuffer.Length - 1] = (byte)(0x7E - Byte.MinValue);

                //和校验
                Int64 Vsum = 0;
                // The checksum covers every byte from index 1 up to the checksum slot, skipping
                // the first byte and the last two; a 40-byte frame sums indices 1 through 37.
                byte[] objSum = new byte[objBuffer.Length - 3];
                Array.Copy(objBuffer, 1, objSum, 0, objBuffer.Length - 3);

                for (int i = 0; i < objSum.Length; i++)
                {
                    Vsum = Vsum + objSum[i];
                }

                // Only the low byte of the sum is kept, so a sum of 0x1F3 stores 0xF3.
                objBuffer[objBuffer.Length - 2] = (byte)((Vsum % 256));

                memoryStream = new MemoryStream();

                //拆包
                BaseParseUtility.WriteObject(memoryStream, objBuffer);               

                // The bytes written by WriteObject, not objBuffer itself, are what get escaped and
                // returned.
                byte[] buffer1 = memoryStream.ToArray();

                //转译
                return EncryptTranslate(buffer1);
            }
            else
            {
                return null;
            }

        }


        /// <summary>
        /// ● 发送数据加密组帧转译规则：
		///0X7f——〉0x7f,0x02
		///0X7E——〉0x7f,0x01
		///注：帧头与帧尾 0x7e 不需要进行组帧转译。
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public static byte[] EncryptTranslate(byte[] buf)
        {
            // Null, empty and one-byte buffers come back unchanged.
            if (buf == null || buf.Length == 0 || buf.Length == 1)
            {
                return buf;
            }

            int tmpCursor = 1;
            // In the worst case every interior byte doubles, so twice the input length plus one
            // always fits; the first byte is copied raw as the frame start.
            byte[] objRet = new byte[buf.Length * 2 + 1];
            objRet[0] = buf[0];
            int endIndex = buf.Length - 2;

            int index = 1;
            // Only interior bytes are escaped: 0x7E becomes 0x7F 0x01 and 0x7F becomes 0x7F 0x02,
            // so [7E 01 7E 7F 7E] becomes [7E 01 7F 01 7F 02 7E].
            for (; index <= endIndex; index++)
            {
                switch (buf[index])
                {
                    case (byte)0x7e:
                        objRet[tmpCursor] = (byte)0x7f;
                        tmpCursor++;
                        objRet[tmpCursor] = 0x01;
                        tmpCursor++;
                        break;
                    case (byte)0x7f:
                        objRet[tmpCursor] = (byte)0x7f;
                        tmpCursor++;
                        objRet[tmpCursor] = 0x02;
                        tmpCursor++;
                        break;
                    default:
                        objRet[tmpCursor] = buf[index];
                        tmpCursor++;
                        break;
                }

            }

            // After the loop, index points at the last byte, which is copied unescaped; the result
            // is then trimmed to the bytes actually written.
            objRet[tmpCursor] = buf[index];
            byte[] tmpRet = new byte[tmpCursor + 1];
            Array.Copy(objRet, tmpRet, tmpCursor + 1);
            return tmpRet;
        }

        /// <summary>
        /// ● 接收数据解密解帧转译规则：
		///0X7f,0x02 ——〉0x7f
		///0X7f,0x01 ——〉0x7E
		///注：帧头与帧尾 0x7e 不需要进行解帧转译。
        /// </summary>
        /// <param name="buf"></param>
        /// <returns></returns>
        public static byte[] DecipheringTranslate(byte[] buf)
        {
            // Null, empty and one-byte buffers are returned as they are.
            if (buf == null || buf.Length == 0 || buf.Length == 1)
            {
                return buf;
            }

            int tmpCursor = 1;
            byte[] objRet = new byte[buf.Length * 2 + 1];
            objRet[0] = buf[0];
            int endIndex = buf.Length - 2;

            int index = 1;
            for (; index <= endIndex; index++)
            {
                byte tmpData = buf[index];

                // 0x7F counts as an escape lead only before 0x01 or 0x02, and before any other
                // byte it is kept as is. The look-ahead stays in bounds because index never
                // exceeds Length-2. For example, [7E 7F 01 7F 02 7E] becomes [7E 7E 7F 7E].
                if (tmpData == (byte)0x7f)
                {
                    if (buf[index + 1] == (byte)0x01)
                    {
                        objRet[tmpCursor] = (byte)0x7e;
                        tmpCursor++;
                        // Skips the escape's second byte so it is not copied as data.
                        index++;
                    }
                    else if (buf[index + 1] == (byte)0x02)
                    {
                        objRet[tmpCursor] = (byte)0x7f;
                        tmpCursor++;
                        index++;
                    }
                    else
                    {
                        objRet[tmpCursor] = buf[index];
                        tmpCursor++;
                    }
                }
                else
                {
                    objRet[tmpCursor] = buf[index];
                    tmpCursor++;
                }

            }

            // The trailing byte is copied as is, and the output is cut to the written length.
            objRet[tmpCursor] = buf[index];

            byte[] tmpRet = new byte[tmpCursor + 1];
            Array.Copy(objRet, tmpRet, tmpCursor + 1);
            return tmpRet;

        }

    }
}
