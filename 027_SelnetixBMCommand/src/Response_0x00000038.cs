/*
 * Decodes the reply with ID 0x1038 by reading two bytes, a TimeCheckMode followed by a raw time
 * byte, and adding them to paramDatas in that order. ToBytes writes nothing.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 查询定时检查的时间应答
    /// </summary>
    class Response_0x00000038 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x1038;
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
            // The reads share offSet by reference, so the mode must be read before the time. The
            // enum cast does not validate the byte.
            TimeCheckMode mode =(TimeCheckMode) BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte time = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(mode);
            // The time is added as an unconverted byte (0 to 255), so consumers must unbox it as
            // byte.
            paramDatas.Add(time);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
            
        }

        #endregion
    }
}
