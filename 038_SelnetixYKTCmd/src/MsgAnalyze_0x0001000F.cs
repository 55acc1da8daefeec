/*
 * Carries one BaseObject as the body of message 0x0001000F, written with WriteClassEx and read
 * with ReadClassEx.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 删除数据
    /// </summary>
    public class MsgAnalyze_0x0001000F : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0001000F;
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
            // The item is cast with as, so a wrong type reaches WriteClassEx as null rather than
            // failing here.
            BaseObject byo = msgDataList[0] as BaseObject;
            stream.WriteClassEx<BaseObject>(byo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject byo = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // The decoded object is appended, so it lands at the position ToBytes reads only when
            // the list starts empty.
            msgDataList.Add(byo);
        }
    }
}
