/*
 * Converts the 0x0080403C request, whose only field is one string, to and from bytes.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080403C : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405052;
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
			// ToString accepts any non-null item, so a boxed 5 is written as "5"; a null item
			// throws NullReferenceException.
			string value = msgDataList[0].ToString();
			BaseParseUtility.WriteObject(stream, value);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string item = BaseParseUtility.ReadString(bytes, ref offSet);
			msgDataList.Add(item);
		}
	}
}
