/*
 * Handles request 0x39001B, whose body is a string then a dictionary from int keys to
 * TimeIntervalF390GroupRecord values. ToBytes writes list elements 0 and 1 in order; ToBody reads
 * the same two fields in the same order, advancing offSet past each, and appends them.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0390001B : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x39001b;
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
			// An element 1 of any other type becomes null through as, not an exception.
			var dic = msgDataList[1] as Dictionary<int, TimeIntervalF390GroupRecord>;
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteDictionary<Dictionary<int, TimeIntervalF390GroupRecord>, int, TimeIntervalF390GroupRecord>(stream, dic);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            Dictionary<int, TimeIntervalF390GroupRecord> dic = null;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            dic = BaseParseUtility.ReadDictionary<Dictionary<int, TimeIntervalF390GroupRecord>, int, TimeIntervalF390GroupRecord>(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(dic);
		}
	}
}
