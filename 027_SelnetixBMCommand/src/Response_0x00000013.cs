/*
 * Decodes the reply with ID 0x1013 by reading one unsigned 16-bit value from the body through
 * ReadUInt16Rev and adding it to paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Response_0x00000013 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1013;
            }
        }

        public Comm.MsgType MsgType
        {
            get
            {
                return Comm.MsgType.Response;
            }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // 与门联动的输入报警时间：
            ushort state = BaseParseUtility.ReadUInt16Rev(bodyByteArray, ref offSet);

            // The entry is boxed as a ushort, so a consumer must unbox it as ushort rather than
            // int. Its range is 0 to 65535.
            paramDatas.Add(state);

        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
