using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	/// <summary>
	/// Codec for notice 0x390023. The payload is two strings and then two Int32 values.
	/// </summary>
	public class MsgAnalyze_0x03900023 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390023;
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
			string strings = string.Empty;
			int int1 = 0;
			int int2 = 0;
			
			key = (string)msgDataList[0];
			strings = (string)msgDataList[1];
			// The unboxing casts need the list to hold boxed int in slots 2 and 3. A long or a
			// short in either slot throws InvalidCastException.
			int1 = (int)msgDataList[2];
			int2 = (int)msgDataList[3];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, strings);
			BaseParseUtility.WriteObject(stream, int1);
			BaseParseUtility.WriteObject(stream, int2);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			string strings = string.Empty;
			int int1 = 0;
			int int2 = 0;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            strings = BaseParseUtility.ReadString(bytes, ref offSet);
            // The Int32 fields are read after both strings, matching the order in which ToBytes
            // writes them.
            int1 = BaseParseUtility.ReadInt32(bytes, ref offSet);
            int2 = BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(strings);
			msgDataList.Add(int1);
			msgDataList.Add(int2);
		}
	}
}
