/*
 * Handles request 0x390020, whose body is a string followed by a DeviceInfoIndex value. ToBytes
 * writes list elements 0 and 1 in order; ToBody reads the string, then an Int32 cast to
 * DeviceInfoIndex, and appends both.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900020 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390020;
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
			
			key = (string)msgDataList[0];
			devInfoIndex = (DeviceInfoIndex)msgDataList[1];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, devInfoIndex);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			DeviceInfoIndex devInfoIndex;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            // The enum comes back as a 32-bit integer, so how WriteObject encodes it must match
            // what ReadInt32 consumes.
            devInfoIndex = (DeviceInfoIndex)BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(devInfoIndex);
		}
	}
}
