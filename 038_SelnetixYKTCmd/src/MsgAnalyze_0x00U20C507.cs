/*
 * Carries one U20C in a request body. ToBytes casts element 0 of the data list to U20C and writes
 * it with WriteClass. ToBody reads one with ReadClass at offSet, passing the same true flag, and
 * appends it to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    using U20C = Selnetix.DataStructure.U20C;
    public class MsgAnalyze_0x00U20C507 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00005007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            U20C pw = (U20C)msgDataList[0];
            BaseParseUtility.WriteClass(stream,pw,true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            U20C pw = BaseParseUtility.ReadClass<U20C>(bytes, ref offSet, true);
            msgDataList.Add(pw);
        }

        #endregion
    }
}
