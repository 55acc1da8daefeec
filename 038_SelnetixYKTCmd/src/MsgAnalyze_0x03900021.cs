/*
 * Handles request 0x390021, which extends 0x390020 with a trailing integer setBySH. ToBytes writes
 * list elements 0, 1 and 2 as string, DeviceInfoIndex and int; ToBody reads them in the same
 * order, the enum as an Int32, and appends all three.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900021 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390021;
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
			string key = string.Empty;
			DeviceInfoIndex devInfoIndex;
			int setBySH = 0;
			
			key = (string)msgDataList[0];
			devInfoIndex = (DeviceInfoIndex)msgDataList[1];
			// Unboxing cast: element 2 must be a boxed int, so a long or short there throws.
			setBySH = (int)msgDataList[2];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, devInfoIndex);
			BaseParseUtility.WriteObject(stream, setBySH);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			DeviceInfoIndex devInfoIndex;
			int setBySH = 0;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            devInfoIndex = (DeviceInfoIndex)BaseParseUtility.ReadInt32(bytes, ref offSet);
            setBySH = BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(devInfoIndex);
			msgDataList.Add(setBySH);
		}
	}
}
