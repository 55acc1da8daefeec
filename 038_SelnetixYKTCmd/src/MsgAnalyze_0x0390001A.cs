/*
 * Handles request 0x39001A: a string followed by a set of ints held in the variable dic. ToBytes
 * writes list elements 0 and 1 in order, the set through the generic WriteObject; ToBody reads
 * both with ReadString and ReadObject, advancing offSet, and appends them.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0390001A : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x39001a;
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
			
			key = (string)msgDataList[0];
			var dic = msgDataList[1] as HashSet<int>;
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject<HashSet<int>, int>(stream, dic);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            HashSet<int> dic = null;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            dic = BaseParseUtility.ReadObject<HashSet<int>, int>(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(dic);
		}
	}
}
