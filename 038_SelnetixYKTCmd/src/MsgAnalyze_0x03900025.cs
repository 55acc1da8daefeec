/*
 * Handles request 0x390025, whose body is two strings, key then fingerPhoto, followed by a list of
 * DevToPersonnelRecord. ToBytes writes list elements 0, 1 and 2 in that order; ToBody reads them
 * in the same order, advancing offSet past each, and appends all three.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.F370_390.SDK;

namespace Selnetix.YKT.Cmd
{
	public class MsgAnalyze_0x03900025 : IMsgAnalyze
	{
		public int MsgID
		{
			get
			{
				return 0x390025;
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
			string fingerPhoto = string.Empty;
			
			key = (string)msgDataList[0];
			fingerPhoto = (string)msgDataList[1];
			// Taken with as, so an element 2 of another type becomes null instead of throwing like
			// the string casts above.
			var devListRecord = msgDataList[2] as List<DevToPersonnelRecord>;
			
			BaseParseUtility.WriteObject(stream, key);
			BaseParseUtility.WriteObject(stream, fingerPhoto);
			BaseParseUtility.WriteClassList<List<DevToPersonnelRecord>, DevToPersonnelRecord>(stream, devListRecord);
		}

		public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
		{
			string key = string.Empty;
			string fingerPhoto = string.Empty;
            List<DevToPersonnelRecord> devListRecord = null;
			
            key = BaseParseUtility.ReadString(bytes, ref offSet);
            fingerPhoto = BaseParseUtility.ReadString(bytes, ref offSet);
            devListRecord = BaseParseUtility.ReadClassList<List<DevToPersonnelRecord>, DevToPersonnelRecord>(bytes, ref offSet);
			
			msgDataList.Add(key);
			msgDataList.Add(fingerPhoto);
            msgDataList.Add(devListRecord);
		}
	}
}
