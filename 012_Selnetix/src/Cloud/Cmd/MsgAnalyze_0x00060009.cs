/*
 * Has no body data: both methods are empty, so this response consists only of its MsgID and
 * MsgType, and ToBody leaves msgDataList and offSet untouched.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Cloud.Comm;
using System.IO;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060009：删除成功回复
    /// </summary>
    public class MsgAnalyze_0x00060009 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060009; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        { }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        { }
        #endregion
    }
}
