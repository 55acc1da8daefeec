/*
 * Serialises request 0x45 as a door-number byte followed by the fields of a ReadCardValidataInfo,
 * both read by position from the parameter list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Request_0x00000045 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x45; }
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
            // The as cast gives null rather than throwing when the second parameter has another
            // type, and that null is passed on to WriteClassV2.
            ReadCardValidataInfo info = paramDatas[1] as ReadCardValidataInfo;

            stream.WriteByte(Door_NO);
            // Runs after the door byte, so the object's bytes begin at the body's second position.
            BaseParseUtility.WriteClassV2(stream, info);
        }

        #endregion
    }
}
