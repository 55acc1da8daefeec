/*
 * Request 0x5E (MsgID 94) writes a count of card-number strings and then converts each card number
 * through FormatConvertHelper.CardNoToByteArray.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000005E : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 94; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // The first parameter must be a List<string>; otherwise cardNos is null and the Count
            // access throws NullReferenceException.
            var cardNos = paramDatas[0] as List                                         <string>;
            // The count goes first, then one conversion per card in list order; for two cards that
            // is 2, then the first card number, then the second.
            stream.WriteObjectRev(cardNos.Count);
            for (int i = 0; i < cardNos.Count; i++)
            {
                FormatConvertHelper.CardNoToByteArray(stream, cardNos[i]);
            }
		}

		#endregion
	}
}
