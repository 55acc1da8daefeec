/*
 * Request 0x5D (MsgID 93) writes the number of AuthorizeCardInfo64 cards and then each card with
 * WriteClassV2, in list order.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000005D : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 93; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // If the parameter is of any other type, the as cast gives null and cards.Count throws
            // NullReferenceException.
            var cards = paramDatas[0] as List                                         <AuthorizeCardInfo64>;
            // For two cards the payload is the int count 2 followed by the two serialized cards;
            // an empty list writes only 0.
            stream.WriteObjectRev(cards.Count);
            for (int i = 0; i < cards.Count; i++)
            {
                stream.WriteClassV2(cards[i]);
            }
		}

		#endregion
	}
}
