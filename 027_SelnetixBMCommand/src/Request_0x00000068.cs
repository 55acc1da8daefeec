/*
 * Builds a three-byte body for request 0x68: the door number, a BrushCardMode value and an
 * FQHCheck value, read from parameters 0, 1 and 2.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000068 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x68; }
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
            // Each enum must arrive boxed as its own enum type or underlying type, or the cast
            // throws.
            BrushCardMode Mode = (BrushCardMode)paramDatas[1];
            FQHCheck FQH = (FQHCheck)paramDatas[2];
            stream.WriteByte(Door_NO);
            // The casts to byte keep only the low eight bits of each enum value.
            stream.WriteByte((byte)Mode);
            stream.WriteByte((byte)FQH);
        }

        #endregion
    }
}
