/*
 * Encodes request 0x1C by serializing the PersonnelCountInfo in paramDatas[0] with
 * BaseParseUtility.WriteClassV2, so that object's written form is the whole payload. ToBody is
 * empty.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.BM.Command
{
    /// <summary>
    /// 请求编码     0x1C
    /// 功能描述     数据包人员统计设置
    /// </summary>
    class Request_0x0000001C : IMsgAnalyze
    {
        #region IMsgAnalyze
        public int MsgID
        {
            get { return 0x0000001C; }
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
              // Because the read uses as, a first parameter of another type becomes null rather
              // than throwing here.
              PersonnelCountInfo personnelContInfo = paramDatas[0] as PersonnelCountInfo;
              BaseParseUtility.WriteClassV2<PersonnelCountInfo>(stream, personnelContInfo);
        }
        #endregion
    }
}
