/*
 * Handles request message 0x00040206, whose body is one DevBaseInfo. ToBytes writes list entry 0,
 * and ToBody reads it from bytes at offSet and appends it, so both sides use an identical layout.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00040206 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00040206; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var deviceBaseInfo = msgDataList[0] as DevBaseInfo;

			BaseParseUtility.WriteClass(stream, deviceBaseInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
	        // Because offSet is a ref parameter, it ends just past this DevBaseInfo, so the caller
	        // can continue reading any data that follows.
	        var deviceBaseInfo =
		        BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);

            msgDataList.Add(deviceBaseInfo);
        }

        #endregion
    }
}
