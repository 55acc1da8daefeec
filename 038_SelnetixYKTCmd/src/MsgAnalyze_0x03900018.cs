/*
 * Handles request 0x390018, whose body is a string, one DevToPersonnelRecord and a FeatureType.
 * ToBytes writes list elements 0, 1 and 2 in that order; ToBody reads them in the same order, the
 * enum as a 32-bit integer, and appends all three.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900018 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390018;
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
			
			key = (string)msgDataList[0];
			var devListRecord = msgDataList[1] as DevToPersonnelRecord;
			FeatureType type = (FeatureType)msgDataList[2];
			
			BaseParseUtility.WriteObject(stream, key);
			// The true flag passed here is also passed to ReadClass in ToBody; keep the two
			// matched when changing either.
			BaseParseUtility.WriteClass(stream, devListRecord, true);
			BaseParseUtility.WriteObject(stream, type);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            DevToPersonnelRecord devListRecord = null;
			FeatureType type;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            devListRecord = BaseParseUtility.ReadClass<DevToPersonnelRecord>(bytes, ref offSet, true);
            type = (FeatureType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(devListRecord);
			msgDataList.Add(type);
		}
	}
}
