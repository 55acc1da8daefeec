/*
 * Decodes the reply with ID 0x1023 into one bool taken from a single body byte and adds it to
 * paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 读调筛选状态应答
    /// </summary>
    class Response_0x00000023 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1023;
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
           //打开或关闭
            bool state = BaseParseUtility.ReadByte(bodyByteArray, ref offSet) == 1 ? true : false;

            // The bool is true only when the byte is exactly 1. Zero, 2 and every other value give
            // false, so an unknown code reads as closed.
            paramDatas.Add(state);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
