/*
 * Handles a response body of id-to-YKTResultCode pairs. ToBytes writes a count followed by each id
 * and its code. ToBody reads the count, then that many id-code pairs, and appends one dictionary
 * to the list.
 */
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00904005 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00904005;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            Dictionary<int, YKTResultCode> dic = msgDataList[0] as Dictionary<int, YKTResultCode>;

            // A null or wrongly typed slot 0 produces an empty body with no count, unlike an empty
            // dictionary, which still writes a count of 0.
            if (dic != null)
            {
                BaseParseUtility.WriteObject(stream, dic.Count);

                foreach (KeyValuePair<int, YKTResultCode> item in dic)
                {
                    BaseParseUtility.WriteObject(stream, item.Key);
                    BaseParseUtility.WriteObject(stream, item.Value);
                }
            }

        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, YKTResultCode> dic = new Dictionary<int, YKTResultCode>();
            int itemCount = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < itemCount; i++)
            {
                int id = BaseParseUtility.ReadInt32(bytes, ref offSet);
                YKTResultCode resultCode = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);

                // A repeated id is read past but ignored, so the first code for an id wins: with
                // pairs (3, X) then (3, Y), id 3 maps to X and the loop continues in step.
                if (!dic.ContainsKey(id))
                {
                    dic.Add(id, resultCode);
                }
            }

            msgDataList.Add(dic);
        }
    }

}
