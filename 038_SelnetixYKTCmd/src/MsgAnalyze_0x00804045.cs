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
				// 8405061 is 0x00804045 in decimal, matching the class name.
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
		/// <summary>
		/// Takes four items: a string, a RecordModuleType and two ints; the ints must be boxed
		/// Int32 values or the unboxing casts throw.
		/// </summary>
		public void ToBytes(Stream stream, List<object> msgDataList)
		{
			string str = (string)msgDataList[0];
			RecordModuleType rhv = (RecordModuleType)msgDataList[1];
			int rhv2 = (int)msgDataList[2];
			int rhv3 = (int)msgDataList[3];
			BaseParseUtility.WriteObject(stream, str);
			BaseParseUtility.WriteObject<RecordModuleType>(stream, rhv);
			BaseParseUtility.WriteObject(stream, rhv2);
			BaseParseUtility.WriteObject(stream, rhv3);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string item = BaseParseUtility.ReadString(bytes, ref offSet);
			// The three Int32 reads must keep this order, the enum first and then the two ints.
			RecordModuleType item2 = (RecordModuleType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			int item3 = BaseParseUtility.ReadInt32(bytes, ref offSet);
			int item4 = BaseParseUtility.ReadInt32(bytes, ref offSet);
			msgDataList.Add(item);
			msgDataList.Add(item2);
			msgDataList.Add(item3);
			msgDataList.Add(item4);
		}
	}
}
