/*
 * Converts the 0x00804051 request, a string followed by a BHCommDoor. ToBody reads the string and
 * then the door, and appends them at indexes 0 and 1.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x00804051 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405073;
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
			// The string cast lets null through but throws InvalidCastException for a non-string
			// item. The door's as cast instead turns a wrong type into null.
			string value = (string)msgDataList[0];
			Selnetix.DataStructure.BHCommDoor door = msgDataList[1] as Selnetix.DataStructure.BHCommDoor;
			BaseParseUtility.WriteObject(stream, value);
			BaseParseUtility.WriteClassEx<Selnetix.DataStructure.BHCommDoor>(stream, door);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string item = BaseParseUtility.ReadString(bytes, ref offSet);
			// The door read begins at the offSet left just past the string.
			Selnetix.DataStructure.BHCommDoor door = BaseParseUtility.ReadClassEx<Selnetix.DataStructure.BHCommDoor>(bytes, ref offSet, new Func<int, Selnetix.DataStructure.BHCommDoor>(Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<Selnetix.DataStructure.BHCommDoor>));
			msgDataList.Add(item);
			msgDataList.Add(door);
		}
	}
}
