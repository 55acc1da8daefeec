/*
 * Encodes a response body holding a list of IdentityGUID as an element count followed by each
 * item, written with WriteClassV2 in list order. ToBody reads the count with ReadInt32, then reads
 * that many items, and appends the rebuilt list as one entry of msgDataList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00002003 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2003; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<IdentityGUID> lst = msgDataList[0] as List<IdentityGUID>;

            BaseParseUtility.WriteObject(stream, lst.Count);
            foreach (IdentityGUID item in lst)
            {
                BaseParseUtility.WriteClassV2(stream, item);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<IdentityGUID> lst = new List<IdentityGUID>();
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            // A count of zero, or any value below one, skips the loop, and an empty list is still
            // appended.
            for (int i = 0; i < iCount; i++)
            {
                IdentityGUID ig = BaseParseUtility.ReadClassV2<IdentityGUID>(bytes, ref offSet);
                lst.Add(ig);
            }

            msgDataList.Add(lst);
        }

        #endregion
    }
}
