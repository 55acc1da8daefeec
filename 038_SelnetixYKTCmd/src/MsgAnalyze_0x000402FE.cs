/*
 * Handles request message 0x000402FE, whose body is a BaseObject written through the Ex pair,
 * followed by a CardAuthorize. Here the CardAuthorize uses the plain WriteClass and ReadClass
 * pair, not the Ex pair used in 0x00040203. ToBody reads in write order and appends both.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000402FE : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x000402FE; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var cardOperation = msgDataList[0] as BaseObject;
            var cardInfo = msgDataList[1] as CardAuthorize;

            BaseParseUtility.WriteClassEx(stream, cardOperation);
            BaseParseUtility.WriteClass(stream, cardInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var cardOperation = BaseParseUtility.ReadClassEx(bytes, ref offSet,
		        BaseObject.InstanceCreator.CreateInstance<BaseObject>);
	        // This must use the plain ReadClass with the true flag to match WriteClass in ToBytes,
	        // and it follows the BaseObject in the byte layout.
	        var cardInfo = BaseParseUtility.ReadClass<CardAuthorize>(bytes, ref offSet, true);

            msgDataList.Add(cardOperation);
            msgDataList.Add(cardInfo);
        }

        #endregion
    }
}
