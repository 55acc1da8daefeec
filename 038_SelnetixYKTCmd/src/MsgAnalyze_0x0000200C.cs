/*
 * Uses the same single-Personnel_SDK layout as MsgAnalyze_0x0000200B. Element 0 is written with
 * WriteClassV2 and no count prefix, and ToBody reads one record at offSet and appends it to
 * msgDataList.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000200C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x200C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Personnel_SDK pSDK =  msgDataList[0] as Personnel_SDK;
            BaseParseUtility.WriteClassV2(stream, pSDK);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Personnel_SDK pSDK = BaseParseUtility.ReadClassV2<Personnel_SDK>(bytes, ref offSet);
            msgDataList.Add(pSDK);
        }

        #endregion
    }
}
