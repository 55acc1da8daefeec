/*
 * Has an empty body in both directions. ToBytes writes nothing to the stream, and ToBody leaves
 * offSet unchanged and adds nothing, so only MsgID and MsgType carry meaning for this response.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;

namespace Selnetix.Cloud.Cmd
{
    /// <summary>
    /// 0x00060004：保存（添加修改）Operator对象回复
    /// </summary>
    public class MsgAnalyze_0x00060004 : IMsgAnalyze
    {
        public int MsgID { get { return 0x00060004; } }
        public MsgType MsgType { get { return MsgType.Response; } }

        #region IMsgAnalyze 成员
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        { }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        { }
        #endregion
    }
}
