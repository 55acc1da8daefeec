/*
 * Request 0x65 (MsgID 101) writes one byte: the RecordModuleType from the first parameter.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000065 : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 101; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // The boxed value must be a RecordModuleType or its underlying type; otherwise
            // unboxing throws InvalidCastException.
            var recordModuleType = (RecordModuleType)paramDatas[0];
            // Narrowed to one byte, this is the entire payload.
            stream.WriteByte((byte)recordModuleType);
		}

		#endregion
	}
}
