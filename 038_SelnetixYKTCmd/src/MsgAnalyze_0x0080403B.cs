/*
 * Converts the 0x0080403B request as two strings, devIP and then newPwd. ToBody reads the strings
 * back in that order and appends them at indexes 0 and 1.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080403B : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405051;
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
			// Both items go through ToString, so a non-string such as a boxed 5 is written as "5",
			// and null throws NullReferenceException.
			string devIP = msgDataList[0].ToString();
			string newPwd = msgDataList[1].ToString();
			BaseParseUtility.WriteObject(stream, devIP);
			BaseParseUtility.WriteObject(stream, newPwd);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string devIP = BaseParseUtility.ReadString(bytes, ref offSet);
			string newPwd = BaseParseUtility.ReadString(bytes, ref offSet);
			msgDataList.Add(devIP);
			msgDataList.Add(newPwd);
		}
	}
}
