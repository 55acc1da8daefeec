/*
 * Carries one IdentityGUID in a request body, using WriteClass and ReadClass with the true flag on
 * both sides. ToBytes casts element 0 directly, so a value of another type throws
 * InvalidCastException. ToBody appends the value it reads to msgDataList.
 */
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00U20C501 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00005001; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }



        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            IdentityGUID pw = (IdentityGUID)msgDataList[0];
            BaseParseUtility.WriteClass(stream,pw,true);

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {

            IdentityGUID pw = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(pw);
        }

        #endregion
    }
}
