/*
 * Handles request 0x390024, whose body is two strings, key then identity. ToBytes writes list
 * elements 0 and 1 in that order; ToBody reads two strings from offSet in the same order, moving
 * offSet past each, and appends them in that order too.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900024 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390024;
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
			string identity = string.Empty;
			
			key = (string)msgDataList[0];
			identity = (string)msgDataList[1];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, identity);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			string identity = string.Empty;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            identity = BaseParseUtility.ReadString(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(identity);
		}
	}
}
