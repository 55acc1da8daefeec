/*
 * Converts the 0x0080403A request: ToBytes writes a devIP string from index 0 and then an IPInfo
 * from index 1. ToBody reads the same two fields back in that order and appends them in the same
 * positions.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080403A : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405050;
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
			// ToString accepts any non-null item, but a null item throws NullReferenceException
			// here.
			string devIP = msgDataList[0].ToString();
			IPInfo ipInfo = msgDataList[1] as IPInfo;
			BaseParseUtility.WriteObject(stream, devIP);
			BaseParseUtility.WriteClass<IPInfo>(stream, ipInfo, true);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string devIP = BaseParseUtility.ReadString(bytes, ref offSet);
			IPInfo ipInfo = BaseParseUtility.ReadClass<IPInfo>(bytes, ref offSet, true);
			msgDataList.Add(devIP);
			msgDataList.Add(ipInfo);
		}
	}
}
