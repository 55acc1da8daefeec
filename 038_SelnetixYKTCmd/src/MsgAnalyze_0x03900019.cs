/*
 * Handles request 0x390019, which differs from 0x390018 only in sending a list of
 * DevToPersonnelRecord instead of one record. ToBytes writes list elements 0, 1 and 2 in order:
 * string, record list, FeatureType; ToBody reads them in that order and appends all three.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900019 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390019;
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
			var devListRecord = msgDataList[1] as List<DevToPersonnelRecord>;
			// Direct cast, so element 2 must unbox to FeatureType; ToBody reads it back as an
			// Int32 and casts it.
			FeatureType type = (FeatureType)msgDataList[2];
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteClassList<List<DevToPersonnelRecord>, DevToPersonnelRecord>(stream, devListRecord);
			BaseParseUtility.WriteObject(stream, type);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
            List<DevToPersonnelRecord> devListRecord = null;
			FeatureType type;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            devListRecord = BaseParseUtility.ReadClassList<List<DevToPersonnelRecord>, DevToPersonnelRecord>(bytes, ref offSet);
            type = (FeatureType)BaseParseUtility.ReadInt32(bytes, ref offSet);
			
			msgDataList.Add(key);
            msgDataList.Add(devListRecord);
			msgDataList.Add(type);
		}
	}
}
