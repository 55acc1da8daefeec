/*
 * Handles request message 0x0004022E, whose body is a BaseObject written through the Ex pair,
 * followed by a DK402CommInfo written through the plain pair. ToBytes takes entries 0 and 1 in
 * that order, and ToBody reads them back in the same order, appending both.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0004022E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0004022E; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var cardOperation = msgDataList[0] as BaseObject;
            var dk402CommCfg = msgDataList[1] as DK402CommInfo;

            BaseParseUtility.WriteClassEx(stream, cardOperation);
	        BaseParseUtility.WriteClass(stream, dk402CommCfg, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The Ex read gets the CreateInstance<BaseObject> factory as a delegate, and it must
            // come first because ToBytes writes this object before the DK402CommInfo.
            var cardOperation = BaseParseUtility.ReadClassEx(bytes, ref offSet,
		        BaseObject.InstanceCreator.CreateInstance<BaseObject>);
	        var dk402CommCfg =
		        BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);

            msgDataList.Add(cardOperation);
            msgDataList.Add(dk402CommCfg);
        }

        #endregion
    }
}
