/*
 * Handles response message 0x0049801C, whose body is a bool bIsSuccess followed by an errCode
 * string. ToBytes writes slot 0 of msgDataList and then slot 1. ToBody reads the two fields in the
 * same order and appends them, so a decoded list can be encoded again directly.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.DataStructure;
using Selnetix.F398.Struct;
using Selnetix.YKT.Comm;
using Selnetix.Comm;

namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 视频流媒体操作回复解析
    /// </summary>
    public class MsgAnalyze_0x0049801C : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 0x0049801C; }
        }
        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Unboxing here throws when slot 0 is null or not a bool.
            bool  bIsSuccess =(bool ) msgDataList[0];
            string errCode = (string)msgDataList[1];
            BaseParseUtility.WriteObject(stream, bIsSuccess);
            BaseParseUtility.WriteObject(stream, errCode);
        }
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            bool bIsSuccess = BaseParseUtility.ReadBoolean(bytes, ref offSet);
            string errCode = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(bIsSuccess); 
            msgDataList.Add(errCode);
        }
    }
}
