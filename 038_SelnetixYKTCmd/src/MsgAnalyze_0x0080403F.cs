/*
 * Converts the 0x0080403F request, a HashSet<string>, to and from bytes. The layout is an element
 * count followed by each string, and ToBody rebuilds the set from that layout.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x0080403F : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 8405055;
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
			// A null or non-HashSet item becomes null here and then throws NullReferenceException
			// at Count.
			HashSet<string> hashSet = msgDataList[0] as HashSet<string>;
			BaseParseUtility.WriteObject(stream, hashSet.Count);
			foreach (string current in hashSet)
			{
				BaseParseUtility.WriteObject(stream, current);
			}
		}
		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			HashSet<string> hashSet = new HashSet<string>();
			// A count of zero or less skips the loop and yields an empty set. Strings come back in
			// whatever order the set enumerated them when it was written.
			int num = BaseParseUtility.ReadInt32(bytes, ref offSet);
			for (int i = 0; i < num; i++)
			{
				string item = BaseParseUtility.ReadString(bytes, ref offSet);
				hashSet.Add(item);
			}
			msgDataList.Add(hashSet);
		}
	}
}
