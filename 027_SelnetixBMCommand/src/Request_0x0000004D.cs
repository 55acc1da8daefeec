/*
 * Builds a three-byte body for request 0x4D: the door number, an enabled flag and a CheckMode
 * value, in that fixed order from parameters 0, 1 and 2.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x0000004D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x4D; }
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
            bool Door_NOenabled = (bool)paramDatas[1];
            CheckMode Door_NOmode = (CheckMode)paramDatas[2];

            stream.WriteByte(Door_NO);

            // The flag goes out as 1 for true and 0 for false.
            stream.WriteByte((byte)(Door_NOenabled ? 1 : 0));
            // Casting the enum to byte keeps only its low eight bits in the default unchecked
            // context, so an underlying value of 258 would be sent as 2.
            stream.WriteByte((byte)Door_NOmode);
        }

        #endregion
    }
}
