/*
 * Handles request message 0x00040217, whose body is one DevBaseInfo. ToBytes serializes list entry
 * 0, and ToBody deserializes it and appends it, so an empty list ends up with the object at index
 * 0.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00040217 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00040217; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var devBaseInfo = msgDataList[0] as DevBaseInfo;
			
			BaseParseUtility.WriteClass(stream, devBaseInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
	        // Uses the same true flag as WriteClass, and offSet is advanced by ref for the caller.
	        var devBaseInfo =
		        BaseParseUtility.ReadClass<DevBaseInfo>(bytes, ref offSet, true);

            msgDataList.Add(devBaseInfo);
        }

        #endregion
    }
}
