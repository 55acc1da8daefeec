/*
 * Handles request 0x39001C with the same body layout as 0x39001A: a string, then a HashSet<int>.
 * ToBytes writes list elements 0 and 1 in order; ToBody reads them in that order, moving offSet
 * past each, and appends both to msgDataList.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0390001C : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x39001c;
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
