/*
 * Handles request 0x390015, whose body is a string followed by a DoorState value. ToBytes writes
 * list elements 0 and 1 in that order; ToBody reads the string, then a 32-bit integer that it
 * casts to DoorState, and appends both.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900015 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390015;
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
			DoorState doorState;
			
			key = (string)msgDataList[0];
			doorState = (DoorState)msgDataList[1];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, doorState);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			DoorState doorState;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            // Read as Int32, so the way WriteObject encodes the enum must match what ReadInt32
            // consumes for offSet to end in the right place.
            doorState = (DoorState)BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(doorState);
		}
	}
}
