/*
 * Encodes request 0x3D as four bytes, each the numeric value of one RelayOutputType taken from the
 * list passed as the first parameter. ToBody is empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x3D
    /// 功能描述     继电器信道切换模式
    /// </summary>
    class Request_0x0000003D : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000003D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {

        }

        public void ToBytes(System.IO.Stream stream, List<object> paramDatas)
        {
            // paramData内容是一个小型集合，特殊处理
            List<RelayOutputType> list_RelayOutputType_List = paramDatas[0] as List<RelayOutputType>;
            // Unlike request 0x3B, this list is not padded: fewer than four entries throws
            // ArgumentOutOfRangeException, and entries after the fourth are not sent. A first
            // parameter that is not a List<RelayOutputType> becomes null and throws
            // NullReferenceException.
            stream.WriteByte((byte)list_RelayOutputType_List[0]);
            stream.WriteByte((byte)list_RelayOutputType_List[1]);
            stream.WriteByte((byte)list_RelayOutputType_List[2]);
            stream.WriteByte((byte)list_RelayOutputType_List[3]);

        }
        #endregion
    }
}
