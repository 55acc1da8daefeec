/*
 * Carries a single IdentityGUID as the request body. It is written with WriteClass and read with
 * ReadClass, both called with the flag true, so the two sides must keep passing the same flag.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 用户设备操作 解析 请求报文
    /// 删除终端
    /// </summary>
    public class MsgAnalyze_0x0005000B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0005000B; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The direct cast throws when entry 0 holds another type; a null entry reaches
            // WriteClass as null.
            IdentityGUID deviceID = (IdentityGUID)msgDataList[0];
            BaseParseUtility.WriteClass(stream, deviceID, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            IdentityGUID deviceID = BaseParseUtility.ReadClass<IdentityGUID>(bytes, ref offSet, true);
            msgDataList.Add(deviceID);
        }
    }
}
