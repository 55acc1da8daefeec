/*
 * Decodes response 0x51 as three bytes. The door index is cast to SDIDType and the two values
 * after it are kept as raw bytes. They are appended as door, first value, second value.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 设置出门按钮参数.
    /// </summary>
    class Response_0x00000051 : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x51; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            SDIDType doorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            // These values are added as byte, so code that reads paramDatas must unbox them as
            // byte; unboxing them as int throws.
            byte io1 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte io2 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);

            paramDatas.Add(doorIndex);
            paramDatas.Add(io1);
            paramDatas.Add(io2);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
