using System;
using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 request whose body is one value sent as its byte (a tag, an enum or a small int, as
    /// the replies of the same data read it with ReadByte); the requests of this layout differ
    /// only in MsgID. The constructor is protected, so MsgParserManagerS7, which takes public
    /// constructors only, registers only the requests.
    /// </summary>
    abstract class ByteRequest : IMsgAnalyze
    {
        protected ByteRequest() { }

        public abstract int MsgID { get; }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        /// <summary>
        /// paramDatas[0] may be a boxed byte, int or enum; Convert.ToByte takes each as its value.
        /// </summary>
        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            BaseParseUtility.WriteObject(stream, Convert.ToByte(paramDatas[0]));
        }
    }

    /// <summary>
    /// OS-S7 request whose body is one string written as its ASCII bytes (WriteObjectASCII, the
    /// writer of the ReadASCII fields the replies read); the requests of this layout differ only
    /// in MsgID (protected constructor, as ByteRequest).
    /// </summary>
    abstract class ASCIIRequest : IMsgAnalyze
    {
        protected ASCIIRequest() { }

        public abstract int MsgID { get; }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            BaseParseUtility.WriteObjectASCII(stream, (string)paramDatas[0]);
        }
    }
}
