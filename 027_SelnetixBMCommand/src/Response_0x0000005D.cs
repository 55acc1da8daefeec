/*
 * Reads a leading number byte and then one MutilCardOpenDoorInfoBM, and returns the byte and a
 * dictionary keyed by the structure's GroupNum.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
     class Response_0x0000005D : IMsgAnalyze
    {
        public int MsgID { get { return 4189; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            byte number = BaseParseUtility.ReadByte(bodyByteArray, ref offSet);
            Dictionary<int, MutilCardOpenDoorInfoBM> multiCardOpenDoorInfos = new Dictionary<int, MutilCardOpenDoorInfoBM>();

            MutilCardOpenDoorInfoBM mutilCardOpenDoorInfo = BaseParseUtility.ReadClassV2<MutilCardOpenDoorInfoBM>(bodyByteArray, ref offSet);

            // One structure is read, so the dictionary holds exactly one entry; for example, a
            // structure with GroupNum 3 gives the single pair 3 → that structure.
            multiCardOpenDoorInfos.Add((int)mutilCardOpenDoorInfo.GroupNum, mutilCardOpenDoorInfo);

            // paramDatas gets the number byte first and the dictionary second.
            paramDatas.Add(number);
            paramDatas.Add(multiCardOpenDoorInfos);
        }

        public void ToBytes(System.IO.Stream stream , List<object> paramDatas)
        {
        }
    }
}
