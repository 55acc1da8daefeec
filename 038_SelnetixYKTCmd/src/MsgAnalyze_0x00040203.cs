/*
 * Writes and reads the body of request message 0x00040203, which is a DK402CommInfo followed by a
 * CardAuthorize. ToBytes takes list entries 0 and 1 and writes them to the stream in that order.
 * ToBody reads both back from the byte array in the same order and appends them, so an empty list
 * comes back indexed the way ToBytes expects.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00040203 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00040203; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var dk402CommInfo = msgDataList[0] as DK402CommInfo;
            // An entry of another type becomes null through the as cast, and that null is what
            // reaches the writer.
            var cardInfo = msgDataList[1] as CardAuthorize;

            BaseParseUtility.WriteClass(stream, dk402CommInfo, true);
            BaseParseUtility.WriteClassEx(stream, cardInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var dk402CommInfo =
		        BaseParseUtility.ReadClass<DK402CommInfo>(bytes, ref offSet, true);
	        // The CardAuthorize uses the Ex read and write pair and gets a CreateInstance factory
	        // delegate rather than an instance, so the Ex and plain calls must stay matched on
	        // both sides.
	        var cardInfo = BaseParseUtility.ReadClassEx(bytes,
		        ref offSet, BaseObject.InstanceCreator.CreateInstance<CardAuthorize>);

            msgDataList.Add(dk402CommInfo);
            msgDataList.Add(cardInfo);
        }

        #endregion
    }
}
