/*
 * Decodes the reply with ID 0x1019 into one bool read from a single body byte and adds it to
 * paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 声音开关使用
    /// </summary>
    class Response_0x00000019 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1019;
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
            //1为打开，2为关闭

            bool state = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 1 ? true : false;

            // Only a byte equal to 1 gives true. The byte 2 gives false, and so does 0 or any
            // other value, so an unexpected code also reads as false.
            paramDatas.Add(state);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
