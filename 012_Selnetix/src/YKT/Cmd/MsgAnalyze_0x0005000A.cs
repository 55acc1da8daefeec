/*
 * Encodes a request body of an Operator followed by a set of IdentityGUID values. ToBytes takes
 * the Operator from data-list index 0 and the set from index 1 and writes them in that order.
 * ToBody reads them in the same order before appending both, so they return at indices 0 and 1
 * when the list starts empty.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 用户设备操作 解析 请求报文
    /// </summary>
    public class MsgAnalyze_0x0005000A : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0005000A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            Operator opera = msgDataList[0] as Operator;
            // The as-casts give null for a missing type match, and those nulls are passed on to
            // the write calls as they are.
            HashSet<IdentityGUID> deviceToOpera = msgDataList[1] as HashSet<IdentityGUID>;
            BaseParseUtility.WriteClassEx(stream, opera);
            BaseParseUtility.WriteObject<HashSet<IdentityGUID>, IdentityGUID>(stream, deviceToOpera);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Operator opera = BaseParseUtility.ReadClassEx<Operator>(bytes, ref offSet, BaseObject.InstanceCreator.CreateInstance<Operator>);
            HashSet<IdentityGUID> deviceToOpera = BaseParseUtility.ReadObject<HashSet<IdentityGUID>, IdentityGUID>(bytes, ref offSet);
            msgDataList.Add(opera);
            msgDataList.Add(deviceToOpera);
        }
    }
}
