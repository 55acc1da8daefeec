/*
 * Request 0x54 (MsgID 84) writes the number of uint codes and then every code, each through
 * WriteObjectRev.
 */
using Selnetix.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000054 : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 84; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // A parameter that is not a List<uint> makes codes null, which throws at codes.Count.
            var codes = paramDatas[0] as List                                         <uint>;
            // The count comes before the values; for the codes 5 and 9 the output is the count 2,
            // then 5, then 9.
            stream.WriteObjectRev(codes.Count);
            for (int i = 0; i < codes.Count ; i++)
            {
                stream.WriteObjectRev(codes[i]);
            }
		}

		#endregion
	}
}
