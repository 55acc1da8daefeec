/*
 * Handles request message 0x00040205, whose body is one DevBaseInfo. ToBytes writes list entry 0
 * to the stream, and ToBody reads the object back starting at offSet and appends it to the list.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00040205 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00040205; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // If entry 0 is not a DevBaseInfo, the as cast yields null and that null is passed on
            // to WriteClass.
            var devBaseInfo = msgDataList[0] as DevBaseInfo;

			BaseParseUtility.WriteClass(stream, devBaseInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
	        var devBaseInfo =
		        BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);

            msgDataList.Add(devBaseInfo);
        }

        #endregion
    }
}
