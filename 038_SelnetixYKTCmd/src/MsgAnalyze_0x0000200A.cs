/*
 * Encodes a response body holding a list of Personnel_SDK. ToBytes writes the count and then each
 * person with WriteClassV2. ToBody reads the count with ReadInt32 and rebuilds the list item by
 * item from offSet. The rebuilt list is appended to msgDataList as one object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000200A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x200A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // If element 0 is not a List<Personnel_SDK>, the as cast gives null and lst.Count
            // throws NullReferenceException.
            List<Personnel_SDK> lst = msgDataList[0] as List<Personnel_SDK>;

            BaseParseUtility.WriteObject(stream, lst.Count);
            foreach (Personnel_SDK item in lst)
            {
                BaseParseUtility.WriteClassV2(stream, item);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            List<Personnel_SDK> lst = new List<Personnel_SDK>();
            int iCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < iCount; i++)
            {
                Personnel_SDK psdk = BaseParseUtility.ReadClassV2<Personnel_SDK>(bytes, ref offSet);
                lst.Add(psdk);
            }

            msgDataList.Add(lst);
        }

        #endregion
    }
}
