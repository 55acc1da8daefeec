/*
 * Request 0x5C (MsgID 92) writes one card number, converting the string in the first parameter
 * with FormatConvertHelper.CardNoToByteArray.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000005C : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 92; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // The direct cast accepts null but throws InvalidCastException for a value that is not
            // a string.
            string cardNo = (string)paramDatas[0];
            // The helper receives the stream itself, so whatever it emits for this card number
            // forms the payload.
            FormatConvertHelper.CardNoToByteArray(stream, cardNo);
		}

		#endregion
	}
}
