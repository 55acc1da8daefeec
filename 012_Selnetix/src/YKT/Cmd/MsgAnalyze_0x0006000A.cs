/*
 * Moves one BaseObject as the response body. ToBytes writes data-list entry 0 with WriteClassEx,
 * and ToBody reads one extended-class record and appends it, so the decoded list gains exactly one
 * entry.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 终端设备设置登录 解析 答复报文
    /// </summary>
    public class MsgAnalyze_0x0006000A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0006000A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            BaseObject baseObject = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, baseObject);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Because offSet is a ref parameter, the caller sees the read position that
            // ReadClassEx leaves behind.
            BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(baseObject);
        }
    }
}
