/*
 * Parses response 0x65 into two values, a type byte and then a 32-bit unsigned file size, and
 * appends them to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;

namespace Selnetix.BM.Command
{
    #region 开始和发送录音数据? 0x00000065
    /// <summary>开始和发送录音数据? 0x00000065 </summary>
    class Response_0x00000065 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x1065; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // Order matters here. The byte is read first, and ReadUInt32Rev then continues from
            // the shared ref offSet, so consumers find type and then filesize as the two newest
            // items, boxed as byte and uint.
            byte type = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            uint filesize = BaseParseUtility.ReadUInt32Rev(bodyByteArray, ref offSet);

            paramDatas.Add(type);
            paramDatas.Add(filesize);
        }

        /// <summary>参数数据序列化成报文体的字节数组</summary>
        /// <param name="stream">可以写入的字节流</param>
        /// <param name="paramDatas">参数数据</param>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
    #endregion
}
