/*
 * Request 0x53 (MsgID 83) writes a count followed by each PwdInfo64 entry serialized with
 * WriteClassV2, in list order.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    class Request_0x00000053 : IMsgAnalyze
    {
		#region IMsgAnalyze 成员
		 
		public int MsgID { get { return 83; } } 
		 
		public MsgType MsgType { get{ return MsgType.Request; } } 

		public void ToBody(List                                         <object>                                  paramDatas, byte[] bodyByteArray, ref int offSet)
		{
		}

        public void ToBytes(Stream stream, List                                          <object>                                  paramDatas)
		{
            // The as cast yields null for any other parameter type, and infos.Count then throws
            // NullReferenceException.
            var infos = paramDatas[0] as List                                         <PwdInfo64>;
            // The int count is written before the entries, so an empty list writes only a count of
            // 0.
            stream.WriteObjectRev(infos.Count);
            for (int i = 0; i < infos.Count; i++)
            {
                stream.WriteClassV2(infos[i]);
            }
		}

		#endregion
	}
}
