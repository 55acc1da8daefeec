/*
 * Carries only a set of IdentityGUID values. ToBytes writes the set at data-list index 0 through
 * the WriteObject overload with two type arguments, and ToBody reads it back with the matching
 * ReadObject overload and appends it.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 用户设备操作 解析 请求报文
    /// 添加设备
    /// </summary>
    public class MsgAnalyze_0x0005000D : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0005000D; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // If entry 0 is not a HashSet<IdentityGUID>, the as-cast gives null, which is passed
            // on to WriteObject as is.
            HashSet<IdentityGUID> deviceToOpera = msgDataList[0] as HashSet<IdentityGUID>;
            BaseParseUtility.WriteObject<HashSet<IdentityGUID>, IdentityGUID>(stream, deviceToOpera);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            HashSet<IdentityGUID> deviceToOpera = BaseParseUtility.ReadObject<HashSet<IdentityGUID>, IdentityGUID>(bytes, ref offSet);
            msgDataList.Add(deviceToOpera);
        }
    }
}
