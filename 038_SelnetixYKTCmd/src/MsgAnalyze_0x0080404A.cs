/*
 * Converts the 0x0080404A request: a string, a single byte and an AlarmType, in that order. ToBody
 * reads them back and appends them at indexes 0 to 2.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080404A : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405066;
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
			string str = (string)msgDataList[0];
			// Unboxing needs an exact boxed byte, so a boxed int such as 3 at index 1 throws
			// InvalidCastException.
			byte rhv = (byte)msgDataList[1];
			AlarmType rhv2 = (AlarmType)msgDataList[2];
			BaseParseUtility.WriteObject(stream, str);
			BaseParseUtility.WriteObject(stream, rhv);
			BaseParseUtility.WriteObject<AlarmType>(stream, rhv2);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string item = BaseParseUtility.ReadString(bytes, ref offSet);
			byte item2 = BaseParseUtility.ReadByte(bytes, ref offSet);
			// The alarm type is read as an unsigned 16-bit value right after the one-byte field,
			// then cast to the enum.
			AlarmType alarmType = (AlarmType)BaseParseUtility.ReadUInt16(bytes, ref offSet);
			msgDataList.Add(item);
			msgDataList.Add(item2);
			msgDataList.Add(alarmType);
		}
	}
}
