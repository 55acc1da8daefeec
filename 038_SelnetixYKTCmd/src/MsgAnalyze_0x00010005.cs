/*
 * Maps message 0x00010005's body to one BaseObject, taken from index 0 of the list when encoding
 * and appended to the list when decoding.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取数据
    /// </summary>
    public class MsgAnalyze_0x00010005 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010005;
            }
        }

        /// <summary>
        /// 数据包类型
        /// </summary>
        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }

        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            // A non-BaseObject item becomes null through the as-cast rather than raising an
            // exception.
            BaseObject byo = msgDataList[0] as BaseObject;
            stream.WriteClassEx<BaseObject>(byo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // offSet advances past the object, so a caller can go on reading after it.
            BaseObject byo = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(byo);
        }
    }
}
