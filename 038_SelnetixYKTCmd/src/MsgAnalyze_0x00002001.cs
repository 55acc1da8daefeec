/*
 * Encodes a response whose body is a dictionary from IdentityGUID to Device_SDK, as a count
 * followed by key/value pairs. ToBytes walks the dictionary in its enumeration order and writes
 * each key and then its value with WriteClassV2. ToBody reads the same sequence back, and every
 * read advances the shared offSet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.IO;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00002001 : IMsgAnalyze
	{
		#region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x2001; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Dictionary<IdentityGUID, Device_SDK> device_dict = msgDataList[0] as Dictionary<IdentityGUID, Device_SDK>;

            // If element 0 is not this dictionary type, the as cast yields null and reading Count
            // throws NullReferenceException.
            BaseParseUtility.WriteObject(stream, device_dict.Count);
            foreach (KeyValuePair<IdentityGUID, Device_SDK> kv in device_dict)
            {
                BaseParseUtility.WriteClassV2(stream, kv.Key);
                BaseParseUtility.WriteClassV2(stream, kv.Value);
            }
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Dictionary<IdentityGUID, Device_SDK> device_dict = new Dictionary<IdentityGUID, Device_SDK>();
            int dictCount = BaseParseUtility.ReadInt32(bytes, ref offSet);
            for (int i = 0; i < dictCount; i++)
            {
                IdentityGUID ig = BaseParseUtility.ReadClassV2<IdentityGUID>(bytes, ref offSet);
                Device_SDK device_sdk = BaseParseUtility.ReadClassV2<Device_SDK>(bytes, ref offSet);

                // A duplicate key keeps its first value. For a body of three pairs with keys A, B,
                // A, both A entries are still read, so offSet stays aligned, but the dictionary
                // ends with two entries.
                if (!device_dict.ContainsKey(ig))
                {
                    device_dict.Add(ig, device_sdk);
                }
            }
            msgDataList.Add(device_dict);
        }

        #endregion

    }
}
