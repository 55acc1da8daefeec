/*
 * Converts the 0x00804050 request: one BHCommDevice followed by a list of BHCommDoor objects.
 * ToBytes writes the device with WriteClassEx and the list with WriteClassListEx. ToBody reads
 * them back in the same order and appends the device at index 0 and the list at index 1.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00804050 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405072;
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
			Selnetix.DataStructure.BHCommDevice device = msgDataList[0] as Selnetix.DataStructure.BHCommDevice;
			// The as cast gives null for any other collection type, so an array of doors, for
			// example, reaches WriteClassListEx as null.
			List<Selnetix.DataStructure.BHCommDoor> doors = msgDataList[1] as List<Selnetix.DataStructure.BHCommDoor>;
			BaseParseUtility.WriteClassEx<Selnetix.DataStructure.BHCommDevice>(stream, device);
			BaseParseUtility.WriteClassListEx<List<Selnetix.DataStructure.BHCommDoor>, Selnetix.DataStructure.BHCommDoor>(stream, doors);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			// Each read is handed InstanceCreator.CreateInstance as the factory for the objects it
			// builds, and both reads advance the shared offSet in turn.
			Selnetix.DataStructure.BHCommDevice device = BaseParseUtility.ReadClassEx<Selnetix.DataStructure.BHCommDevice>(bytes, ref offSet, new Func<int, Selnetix.DataStructure.BHCommDevice>(Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<Selnetix.DataStructure.BHCommDevice>));
			List<Selnetix.DataStructure.BHCommDoor> doors = BaseParseUtility.ReadClassListEx<List<Selnetix.DataStructure.BHCommDoor>, Selnetix.DataStructure.BHCommDoor>(bytes, ref offSet, new Func<int, Selnetix.DataStructure.BHCommDoor>(Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<Selnetix.DataStructure.BHCommDoor>));
			msgDataList.Add(device);
			msgDataList.Add(doors);
		}
	}
}
