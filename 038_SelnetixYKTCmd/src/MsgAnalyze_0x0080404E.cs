/*
 * Converts the 0x0080404E request between a two-item list and bytes. ToBytes writes a BaseObject
 * and then a BHCommDoor. ToBody reads them back in the same order and appends them at indexes 0
 * and 1, so positions match across a round trip.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080404E : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				// 8405070 is 0x0080404E in decimal, the same value as the class name suffix.
				return 8405070;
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
			// The as casts give null for an item of another type, so a wrong type reaches
			// WriteClassEx as null rather than failing here.
			Selnetix.DataStructure.BaseObject baseObject = msgDataList[0] as Selnetix.DataStructure.BaseObject;
			Selnetix.DataStructure.BHCommDoor door = msgDataList[1] as Selnetix.DataStructure.BHCommDoor;
			BaseParseUtility.WriteClassEx<Selnetix.DataStructure.BaseObject>(stream, baseObject);
			BaseParseUtility.WriteClassEx<Selnetix.DataStructure.BHCommDoor>(stream, door);
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			// The shared offSet is passed by ref, so the door read starts where the base object
			// read ended.
			Selnetix.DataStructure.BaseObject baseObject = BaseParseUtility.ReadClassEx<Selnetix.DataStructure.BaseObject>(bytes, ref offSet, new Func<int, Selnetix.DataStructure.BaseObject>(Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<Selnetix.DataStructure.BaseObject>));
			Selnetix.DataStructure.BHCommDoor door = BaseParseUtility.ReadClassEx<Selnetix.DataStructure.BHCommDoor>(bytes, ref offSet, new Func<int, Selnetix.DataStructure.BHCommDoor>(Selnetix.DataStructure.BaseObject.InstanceCreator.CreateInstance<Selnetix.DataStructure.BHCommDoor>));
			msgDataList.Add(baseObject);
			msgDataList.Add(door);
		}
	}
}
