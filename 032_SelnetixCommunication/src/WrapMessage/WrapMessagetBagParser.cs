/*
 * Converts the bodies of the wrap request and response IDs (0x00000001 and 0x00010001) between a
 * data list and bytes. WrapMessageBag's parser map sends those IDs here. ToBytes writes each list
 * item through BaseParseUtility.WriteByteArray. ToBody reads exactly one byte array from the
 * offset and adds it to the list. That single array holds the inner message bag:
 * WrapMessageHandler.TryWrapTMessageBag adds it as the only item, and TryUnwrapTMessageBag reads
 * it back as item 0.
 */
using System.Collections.Generic;
using Selnetix.Communication.WrapMessage;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.Communication.WrapMessage
{
    /// <summary>
    /// 通用包装消息请求和返回的请求解析器, 限于: 包装消息体请求
    /// </summary>
    internal class WrapMessagetBagParser : IWrapMessageBagParser
    {
        /// <summary>
        /// 本类能解析的消息ID范围
        /// </summary>
        public int[] ParsingMsgIDs
        {
            // A new array is built on every read, so a caller that changes the result does not
            // change what this parser reports.
            get
            {
                return new int[]
                {
                    WrapMessageID.WM_0x00000001 , WrapMessageID.WM_0x00010001
                };
            }
        }

        /// <summary>
        /// 将消息体对象分析成字节流
        /// </summary>
        /// <param name="stream">字节流对象</param>
        /// <param name="pwMessageBagData">传送的消息体数据</param>
        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
           if (stream != null && pwMessageBagData != null)
           {
               foreach (var item in pwMessageBagData)
               {
                   BaseParseUtility.WriteByteArray(stream, item as byte[]);
               }
           } 
        }

        /// <summary>
        /// 将消息体字节流分析成消息体对象
        /// </summary>
        /// <param name="pwMessageBagData">解析出的消息体数据</param>
        /// <param name="bodyByteArray">承载数据的字节流, 已经包括校验码</param>
        /// <param name="offSet">指示当前校验的偏移地址, 返回时的偏移量</param>
        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            // Only one array is read, unlike NormalWrapMessageBagParser, which reads until the
            // end. offSet is moved past that array, and any bytes after it are left unread.
            byte[] TMessageBagData = BaseParseUtility.ReadByteArray(bodyByteArray, ref offSet);
            pwMessageBagData.Add(TMessageBagData);
        }
    }
}
