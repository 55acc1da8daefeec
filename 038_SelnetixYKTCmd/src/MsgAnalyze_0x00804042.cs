/*
 * Converts the 0x00804042 request, a devIP string followed by a RecordModuleType. ToBody reads
 * them back in that order and appends them at indexes 0 and 1.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00804042 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405058;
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
			string devIP = (string)msgDataList[0];
			// Unboxing throws NullReferenceException if index 1 is null.
			RecordModuleType moduleType = (RecordModuleType)msgDataList[1];
			BaseParseUtility.WriteObject(stream, devIP);
			BaseParseUtility.WriteObject<RecordModuleType>(stream, moduleType);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string devIP = BaseParseUtility.ReadString(bytes, ref offSet);
			// The module type is read back as a 32-bit integer and then cast to the enum. The
			// generic write in ToBytes must produce that same width for the fields to line up.
			RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			msgDataList.Add(devIP);
			msgDataList.Add(moduleType);
		}
	}
}
