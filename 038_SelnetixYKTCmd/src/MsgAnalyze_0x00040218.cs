/*
 * Handles request message 0x00040218, whose body is one DK402CommInfo. ToBytes writes list entry 0
 * to the stream, and ToBody reads that layout from bytes and appends the object to the list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00040218 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00040218; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
	        // The as cast gives null instead of throwing if entry 0 has another type.
	        var dk402CommInfo = msgDataList[0] as DK402CommInfo;

	        BaseParseUtility.WriteClass(stream, dk402CommInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
	        // Reading with the flag that ToBytes uses keeps the round trip symmetric.
	        var dk402CommInfo =
		        BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);

	        msgDataList.Add(dk402CommInfo);
        }

        #endregion
    }
}
