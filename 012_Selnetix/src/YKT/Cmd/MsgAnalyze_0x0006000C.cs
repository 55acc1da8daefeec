/*
 * Handles a body of one BaseObject. The first data-list entry is serialized with WriteClassEx, and
 * ToBody reads a single record with ReadClassEx and appends it for the caller.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 用户服务器直发命令
    /// 模拟客户端答复,用于测试
    /// </summary>
    public class MsgAnalyze_0x0006000C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0006000C; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Entries past index 0 are ignored; an entry that is not a BaseObject becomes null
            // here.
            BaseObject baseObject = msgDataList[0] as BaseObject;
            BaseParseUtility.WriteClassEx(stream, baseObject);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            BaseObject baseObject = BaseParseUtility.ReadClassEx<BaseObject>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            msgDataList.Add(baseObject);
        }
    }
}
