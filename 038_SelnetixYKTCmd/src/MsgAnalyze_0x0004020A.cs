/*
 * Handles request message 0x0004020A, whose body is one DevBaseInfo. It is written from list entry
 * 0 and read back into a single appended entry.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0004020A : IMsgAnalyze
	{
		#region IMsgAnalyze 成员

		public int MsgID
		{
			get { return 0x0004020A; }
		}

		public MsgType MsgType
		{
			get { return MsgType.Request; }
		}

		public void ToBytes(Stream stream, List<object> msgDataList)
		{
			var devBaseInfo = msgDataList[0] as DevBaseInfo;
            
			BaseParseUtility.WriteClass(stream, devBaseInfo, true);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			// Uses the same true flag as the write, and offSet is advanced by ref past the object.
			var devBaseInfo = BaseParseUtility.ReadClass<DevBaseInfo>(
				bytes, ref offSet, true);
			
			msgDataList.Add(devBaseInfo);
		}

		#endregion
	}
}
