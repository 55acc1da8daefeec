/*
 * Carries a single Personnel_SDK in a response body, with no count prefix. ToBytes writes element
 * 0 of the data list with WriteClassV2. ToBody reads one Personnel_SDK at offSet, advancing it,
 * and appends it to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000200B : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x200B; }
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
