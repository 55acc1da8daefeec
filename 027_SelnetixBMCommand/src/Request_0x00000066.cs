/*
 * Builds a three-byte body for request 0x66: the door number, then a FirstCardMode1 value and a
 * FirstCardMode2 value, in parameter order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000066 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x66; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            byte Door_NO = (byte)paramDatas[0];
            // Each enum parameter must be boxed as its own enum type or its underlying type for
            // the unboxing cast to succeed.
            FirstCardMode1 Mode1 = (FirstCardMode1)paramDatas[1];
            FirstCardMode2 Mode2 = (FirstCardMode2)paramDatas[2];

            stream.WriteByte(Door_NO);
            // The enum-to-byte casts keep only the low eight bits of each value in the default
            // unchecked context.
            stream.WriteByte((byte)Mode1);
            stream.WriteByte((byte)Mode2);

        }

        #endregion
    }
}
