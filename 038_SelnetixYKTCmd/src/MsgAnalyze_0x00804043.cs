/*
 * Converts the 0x00804043 request: a devIP string, a RecordModuleType and a RecordHandleInfoV2, in
 * that order. ToBody reads the three fields back in the same order and appends them at indexes 0
 * to 2.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00804043 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405059;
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
			// The as cast gives null when index 2 holds another type, and that null is then handed
			// to WriteClass.
			RecordHandleInfoV2 handleInfo = msgDataList[2] as RecordHandleInfoV2;
			BaseParseUtility.WriteObject(stream, devIP);
			BaseParseUtility.WriteObject<RecordModuleType>(stream, moduleType);
			BaseParseUtility.WriteClass<RecordHandleInfoV2>(stream, handleInfo, true);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string devIP = BaseParseUtility.ReadString(bytes, ref offSet);
			// The enum comes back as a 32-bit integer read before the handle info, matching the
			// order in which ToBytes writes it.
			RecordModuleType moduleType = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			RecordHandleInfoV2 handleInfo = BaseParseUtility.ReadClass<RecordHandleInfoV2>(bytes, ref offSet, true);
			msgDataList.Add(devIP);
			msgDataList.Add(moduleType);
			msgDataList.Add(handleInfo);
		}
	}
}
