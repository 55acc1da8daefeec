/*
 * Encodes response 0x00496002 as a count of string pairs, the pairs themselves, and a trailing
 * bool. ToBytes writes the pairs from the dictionary in slot 0 and the bool from slot 1. ToBody
 * rebuilds a new dictionary and reads the bool last, appending the dictionary and then the bool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00496002 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00496002;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // A null or non-matching value in slot 0 becomes null through the as cast, and that
            // case is handled below by writing a count of zero.
            Dictionary<string, string> jsonDic = msgDataList[0] as Dictionary<string,string>;
            // The bool must be present as a boxed bool, because this unboxing throws on any other
            // type.
            bool success = (bool)msgDataList[1];


            if (jsonDic != null)
            {
                BaseParseUtility.WriteObject(stream, jsonDic.Count);
                foreach (KeyValuePair<string, string> pair in jsonDic)
                {
                    BaseParseUtility.WriteObject(stream, pair.Key);
                    BaseParseUtility.WriteObject(stream, pair.Value);
                }
            }
            else
            {
                // Writing 0 keeps the layout intact, so ToBody reads no pairs and goes straight to
                // the bool.
                BaseParseUtility.WriteObject(stream, 0);
            }
            BaseParseUtility.WriteObject(stream, success);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<string, string> jsonDic = new Dictionary<string, string>();
            bool success = false;

            int itemCount = BaseParseUtility.ReadInt32(bytes, ref offSet);

            for (int i = 0; i < itemCount; i++)
            {
                string nameTemp = BaseParseUtility.ReadString(bytes, ref offSet);
                string textTemp = BaseParseUtility.ReadString(bytes, ref offSet);

                // With a duplicate key, the first value is kept. Both strings are still read, so
                // offSet stays aligned for the pairs that follow.
                if(!jsonDic.ContainsKey(nameTemp))
                    jsonDic.Add(nameTemp, textTemp);
            }
            // The flag comes after every pair, so it is read only once the loop has consumed all
            // itemCount pairs.
            success = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(jsonDic);
            msgDataList.Add(success);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Response; }
        }

    }
}
