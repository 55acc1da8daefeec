/*
 * Handles request 0x390010, whose body is a string then an integer. ToBytes writes list elements 0
 * and 1 in that order; ToBody reads the same two fields in the same order, moving offSet past
 * each, and appends them, so element positions in the list match field order.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900010 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390010;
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
			int count = 0;
			
			key = (string)msgDataList[0];
			count = (int)msgDataList[1];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, count);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			int count = 0;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            count = BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(count);
		}
	}
}
