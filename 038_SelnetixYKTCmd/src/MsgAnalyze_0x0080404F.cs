/*
 * Converts the 0x0080404F request, whose only field is one string, to and from bytes.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080404F : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405071;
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
			// The direct cast lets null through but throws InvalidCastException for a non-string
			// item such as a boxed int.
			string value = (string)msgDataList[0];
			BaseParseUtility.WriteObject(stream, value);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string item = BaseParseUtility.ReadString(bytes, ref offSet);
			msgDataList.Add(item);
		}
	}
}
