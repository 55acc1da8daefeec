/*
 * Handles request 0x390017, whose body is a string then a set of int ids. ToBytes writes list
 * elements 0 and 1 in order; ToBody reads the string and the set with the matching generic
 * ReadObject, advances offSet, and appends both.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900017 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390017;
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
			string key = string.Empty;
            HashSet<int> ids;

            key = (string)msgDataList[0];
            // A direct cast: element 1 must be a HashSet<int>, or the cast throws.
            ids = (HashSet<int>)msgDataList[1];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject<HashSet<int>, int>(stream, ids);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			HashSet<int> ids = new HashSet<int>();

            key = BaseParseUtility.ReadString(bytes, ref offSet);
            ids = BaseParseUtility.ReadObject<HashSet<int>, int>(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(ids);
		}
	}
}
