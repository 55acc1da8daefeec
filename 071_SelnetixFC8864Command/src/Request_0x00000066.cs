/*
 * Request 0x66 (MsgID 102) writes a RecordModuleType byte followed by a RecordHandleInfoV2 object
 * serialized with WriteClassV2.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000066 : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 102; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            var recordModuleType = (RecordModuleType)paramDatas[0];
            // The as cast makes recordHandle null if the second parameter is of another type.
            var recordHandle = paramDatas[1] as RecordHandleInfoV2;
            // The module byte is written first and the handle object after it, so the type comes
            // before the handle data.
            stream.WriteByte((byte)recordModuleType);
            stream.WriteClassV2(recordHandle);
		}

		#endregion
	}
}
