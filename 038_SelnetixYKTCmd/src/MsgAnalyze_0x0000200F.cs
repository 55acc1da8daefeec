/*
 * Encodes a response body holding a list of CardAuthorize_SDK as a count followed by each record,
 * written with WriteClassV2 in list order. ToBody reads the count with ReadInt32, then reads that
 * many records from the shared offSet, and appends the rebuilt list to msgDataList as one entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000200F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x200F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            List<CardAuthorize_SDK> lst = msgDataList[0] as List<CardAuthorize_SDK>;

            BaseParseUtility.WriteObject(stream, lst.Count);
            foreach (CardAuthorize_SDK item in lst)
            {
                BaseParseUtility.WriteClassV2(stream, item);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<CardAuthorize_SDK> lst = new List<CardAuthorize_SDK>();
            // A count of zero or below skips the loop, so an empty list is still appended.
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                CardAuthorize_SDK csdk = BaseParseUtility.ReadClassV2<CardAuthorize_SDK>(bytes, ref offSet);
                lst.Add(csdk);
            }

            msgDataList.Add(lst);
        }

        #endregion
    }
}
