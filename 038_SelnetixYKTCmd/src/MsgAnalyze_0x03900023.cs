/*
 * Handles request 0x390023, whose body holds four fields in fixed order: string key, string
 * eventUserID, int procTime and int selector. ToBytes takes them from list elements 0 to 3 and
 * writes them in that order; ToBody reads them back in the same order, advancing offSet past each,
 * and appends them so list positions match.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900023 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390023;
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
			string eventUserID = string.Empty;
			int procTime = 0;
			int selector = 0;
			
			key = (string)msgDataList[0];
			eventUserID = (string)msgDataList[1];
			// Elements 2 and 3 must be boxed ints; other numeric types make these unboxing casts
			// throw.
			procTime = (int)msgDataList[2];
			selector = (int)msgDataList[3];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, eventUserID);
			BaseParseUtility.WriteObject(stream, procTime);
			BaseParseUtility.WriteObject(stream, selector);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			string eventUserID = string.Empty;
			int procTime = 0;
			int selector = 0;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            eventUserID = BaseParseUtility.ReadString(bytes, ref offSet);
            procTime = BaseParseUtility.ReadInt32(bytes, ref offSet);
            selector = BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(eventUserID);
			msgDataList.Add(procTime);
			msgDataList.Add(selector);
		}
	}
}
