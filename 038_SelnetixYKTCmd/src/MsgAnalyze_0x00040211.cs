/*
 * Handles request message 0x00040211, whose body is one DK402CommInfo. It is written from list
 * entry 0 and read back into a single appended entry.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00040211 : IMsgAnalyze
	{
		#region IMsgAnalyze 成员

		public int MsgID
		{
			get { return 0x00040211; }
		}

		public MsgType MsgType
		{
			get { return MsgType.Request; }
		}

		public void ToBytes(Stream stream, List<object> msgDataList)
		{
			var dk402CommInfo = msgDataList[0] as DK402CommInfo;

			BaseParseUtility.WriteClass(stream, dk402CommInfo, true);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			// Mirrors the write, including the true flag, and offSet moves past the object.
			var dk402CommInfo =
				BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);

			msgDataList.Add(dk402CommInfo);
		}

		#endregion
	}
}
