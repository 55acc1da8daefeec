/*
 * Encodes and decodes request 0x0049001B, whose body is a map from int to YKTResultCode. ToBytes
 * writes the entry count and then each key and code in enumeration order. ToBody reads them back
 * and appends the map to msgDataList.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0490001B : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0049001B;
            }
        }
        public MsgType MsgType
        {
            get
            {
                return MsgType.Request;
            }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A slot of another type becomes null via 'as', and the Count access below then throws
            // NullReferenceException.
            Dictionary<int, YKTResultCode> ResultinUserRecordCodeDic = msgDataList[0] as Dictionary<int, YKTResultCode>;
            // The count prefix lets ToBody loop the right number of times. Example: {1: A} becomes
            // 1, 1, A.
            BaseParseUtility.WriteObject(stream, ResultinUserRecordCodeDic.Count);
            foreach (KeyValuePair<int, YKTResultCode> item in ResultinUserRecordCodeDic)
            {
                BaseParseUtility.WriteObject(stream, item.Key);
                BaseParseUtility.WriteObject(stream, item.Value);
            }
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<int, YKTResultCode> ResultinUserRecordCodeDic = new Dictionary<int, YKTResultCode>();
            // With a count of 0 the loop is skipped and an empty map is appended.
            int dicCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dicCount; i++)
            {
                int key = BaseParseUtility.ReadInt32(bytes, ref offSet);
                // The code is read as an Int32 and cast, so values with no named enum member are
                // kept as-is.
                YKTResultCode value = (YKTResultCode)BaseParseUtility.ReadInt32(bytes, ref offSet);
                // Dictionary.Add throws ArgumentException on a repeated key, ending the parse.
                ResultinUserRecordCodeDic.Add(key, value);
            }
            msgDataList.Add(ResultinUserRecordCodeDic);
        }
    }
}
