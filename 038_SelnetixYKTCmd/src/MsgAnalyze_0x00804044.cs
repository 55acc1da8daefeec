/*
 * Converts the 0x00804044 request, a devIP string followed by a RecordHandleInfoV2. ToBody reads
 * both back in that order and appends them at indexes 0 and 1.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00804044 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405060;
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
			// The as cast gives null for any item that is not a RecordHandleInfoV2, and that null
			// is passed on to WriteClass.
			RecordHandleInfoV2 handleInfo = msgDataList[1] as RecordHandleInfoV2;
			BaseParseUtility.WriteObject(stream, devIP);
			BaseParseUtility.WriteClass<RecordHandleInfoV2>(stream, handleInfo, true);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string devIP = BaseParseUtility.ReadString(bytes, ref offSet);
			RecordHandleInfoV2 handleInfo = BaseParseUtility.ReadClass<RecordHandleInfoV2>(bytes, ref offSet, true);
			msgDataList.Add(devIP);
			msgDataList.Add(handleInfo);
		}
	}
}
