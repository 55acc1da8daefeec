/*
 * Request 0x390013 has a one-string body. ToBytes writes msgDataList[0], and any element that is
 * not a string makes its cast throw InvalidCastException; ToBody reads the string at offSet, moves
 * offSet past it, and appends it to msgDataList.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900013 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390013;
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
			
			BaseParseUtility.WriteObject(stream, key);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
			
			msgDataList.Add(key);
		}
	}
}
