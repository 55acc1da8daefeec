/*
 * Handles request 0x39001F, whose body is a string then a list of TimeIntervalF390AssembleRecord.
 * ToBytes writes list elements 0 and 1 in order, the records via WriteClassList; ToBody reads them
 * with ReadString and ReadClassList in the same order, advancing offSet, and appends both.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0390001F : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x39001f;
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
			// An element 1 that is not this list type becomes null through as rather than
			// throwing.
			var timelist = msgDataList[1] as List<TimeIntervalF390AssembleRecord>;
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteClassList<List<TimeIntervalF390AssembleRecord>, TimeIntervalF390AssembleRecord>(stream, timelist);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            List<TimeIntervalF390AssembleRecord> timelist = null;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            timelist = BaseParseUtility.ReadClassList<List<TimeIntervalF390AssembleRecord>, TimeIntervalF390AssembleRecord>(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(timelist);
		}
	}
}
