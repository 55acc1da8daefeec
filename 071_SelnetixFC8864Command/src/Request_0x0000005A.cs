/*
 * Request 0x5A (MsgID 90) has the same layout as request 0x59: a single byte holding the AreaType
 * from the first parameter.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x0000005A : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 90; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // The first parameter must be boxed as an AreaType or its underlying type; any other
            // boxed type throws InvalidCastException, and the value is then narrowed to one byte.
            var areaType = (AreaType)paramDatas[0];
            stream.WriteByte((byte)areaType);
		}

		#endregion
	}
}
