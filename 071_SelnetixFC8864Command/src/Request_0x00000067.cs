/*
 * Request 0x67 (MsgID 103) uses the same layout as request 0x66: one RecordModuleType byte, then a
 * RecordHandleInfoV2 written by WriteClassV2.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000067 : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 103; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // Two parameters are read by position, so the list needs at least two entries, or the
            // indexer throws ArgumentOutOfRangeException.
            var recordModuleType = (RecordModuleType)paramDatas[0];
            var recordHandle = paramDatas[1] as RecordHandleInfoV2;
            // The module byte goes first and the handle second; a second parameter of the wrong
            // type reaches WriteClassV2 as null.
            stream.WriteByte((byte)recordModuleType);
            stream.WriteClassV2(recordHandle);
		}

		#endregion
	}
}
