/*
 * Decodes the reply with ID 0x104F by reading a device byte and then a state byte, and adding both
 * to paramDatas in that order, the state as a bool. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    class Response_0x0000004F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x104F;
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
            byte deivceID = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // The state is true for any nonzero byte and false only for 0. It is read after the
            // device byte through the shared by-reference offSet.
            bool state = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) != 0;

            paramDatas.Add(deivceID);
            paramDatas.Add(state);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
           
        }

        #endregion
    }
}
