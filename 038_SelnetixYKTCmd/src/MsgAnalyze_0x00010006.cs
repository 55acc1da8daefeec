/*
 * Encodes and decodes message 0x00010006's body, which holds a single BaseObject and nothing else.
 */
using System.Collections.Generic;

using Selnetix.DataStructure;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 获取远程设备控制信息
    /// </summary>
    public class MsgAnalyze_0x00010006 : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x00010006;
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
            // Only index 0 is read; any further items in the list are ignored by the encoder.
            BaseObject byo = msgDataList[0] as BaseObject;
            stream.WriteClassEx<BaseObject>(byo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx gets the BaseObject instance creator as its factory, which pairs with
            // the WriteClassEx call on the encoding side.
            BaseObject byo = bytes.ReadClassEx<BaseObject>(ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(byo);
        }
    }
}
