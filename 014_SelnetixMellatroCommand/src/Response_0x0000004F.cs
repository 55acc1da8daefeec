/*
 * Decodes response 0x4F from three consecutive bytes: a door index, then two raw bytes gathered
 * into a list. The door index and the list are appended in that order.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    class Response_0x0000004F : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x4F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // The two raw bytes go into one List<byte> that is added as a single entry, so
            // paramDatas grows by two entries, not three.
            List<byte> willOutList = new List<byte>();
            SDIDType outDoorIndex = (SDIDType)BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte willOut1 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            byte willOut2 = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            willOutList.Add(willOut1);
            willOutList.Add(willOut2);

            paramDatas.Add(outDoorIndex);
            paramDatas.Add(willOutList);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {

        }
    }
}
