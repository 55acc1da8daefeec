/*
 * Request 0x60 (MsgID 96) writes an int group ID, then the number of AuthorizeCardInfo64 cards,
 * then each card through WriteClassV2.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 按组下载卡信息(WIFI)
    /// </summary>
    class Request_0x00000060 : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 96; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // The group ID must be a boxed int; a boxed long or short throws InvalidCastException
            // on unboxing.
            var groupID = (int)paramDatas[0];
            // A second parameter that is not a List<AuthorizeCardInfo64> makes cards null, and
            // cards.Count then throws NullReferenceException.
            var cards = paramDatas[1] as List                                         <AuthorizeCardInfo64>;
            // The order is group ID, count, then cards; for group 5 with 2 cards the sequence is
            // 5, 2, card one, card two.
            stream.WriteObjectRev(groupID);
            stream.WriteObjectRev(cards.Count);
            for (int i = 0; i < cards.Count; i++)
            {
                stream.WriteClassV2(cards[i]);
            }
		}

		#endregion
	}
}
