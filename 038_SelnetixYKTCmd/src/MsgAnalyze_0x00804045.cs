/*
 * Converts the 0x00804045 request: a devIP string, a RecordModuleType, then two integers named
 * order and count. ToBody reads all four back in write order and appends them at the indexes
 * ToBytes takes them from.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00804045 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405061;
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
			RecordModuleType moduleType = (RecordModuleType)msgDataList[1];
			// Unboxing to int needs an exact boxed int: a boxed long or short at index 2 or 3
			// throws InvalidCastException, and null throws NullReferenceException.
			int order = (int)msgDataList[2];
			int count = (int)msgDataList[3];
			BaseParseUtility.WriteObject(stream, devIP);
			BaseParseUtility.WriteObject<RecordModuleType>(stream, moduleType);
			BaseParseUtility.WriteObject(stream, order);
			BaseParseUtility.WriteObject(stream, count);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string devIP = BaseParseUtility.ReadString(bytes, ref offSet);
			// The module type, order and count are each read as 32-bit integers, one after
			// another, after the string.
			RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			int order = BaseParseUtility.ReadInt32(bytes, ref offSet);
			int count = BaseParseUtility.ReadInt32(bytes, ref offSet);
			msgDataList.Add(devIP);
			msgDataList.Add(moduleType);
			msgDataList.Add(order);
			msgDataList.Add(count);
		}
	}
}
