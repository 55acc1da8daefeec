/*
 * Handles request 0x390016: a string, then a dictionary from int keys to NoEntryTimeInterval
 * values. ToBytes writes list elements 0 and 1 in that order; ToBody reads them back in the same
 * order, advancing offSet, and appends the string and the dictionary.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900016 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390016;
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
			// The as operator turns an element of another type into null instead of throwing.
			var hash = msgDataList[1] as Dictionary<int, NoEntryTimeInterval>;
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteDictionary<Dictionary<int, NoEntryTimeInterval>, int, NoEntryTimeInterval>(stream, hash);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            Dictionary<int, NoEntryTimeInterval> hash = null;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            hash = BaseParseUtility.ReadDictionary<Dictionary<int, NoEntryTimeInterval>, int, NoEntryTimeInterval>(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(hash);
		}
	}
}
