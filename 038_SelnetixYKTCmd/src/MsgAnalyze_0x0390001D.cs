/*
 * Handles request 0x39001D, whose body is a string and a dictionary from int keys to
 * TimeIntervalF390UserRecord values, laid out like 0x39001B but with user records. ToBytes writes
 * list elements 0 and 1 in order; ToBody reads them back in order, advancing offSet, and appends
 * both.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0390001D : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x39001d;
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
			var dic = msgDataList[1] as Dictionary<int, TimeIntervalF390UserRecord>;
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteDictionary<Dictionary<int, TimeIntervalF390UserRecord>, int, TimeIntervalF390UserRecord>(stream, dic);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            // Starts null and is replaced by whatever ReadDictionary returns.
            Dictionary<int, TimeIntervalF390UserRecord> dic = null;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            dic = BaseParseUtility.ReadDictionary<Dictionary<int, TimeIntervalF390UserRecord>, int, TimeIntervalF390UserRecord>(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(dic);
		}
	}
}
