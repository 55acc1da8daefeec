/*
 * Converts a response body holding one AllFunctionInfo64 object to bytes and back. ToBytes takes
 * element 0 of msgDataList and writes it with BaseParseUtility.WriteClass. ToBody reads one object
 * from bytes at offSet, which the read advances through the ref parameter, and appends it to the
 * list, so both directions use a one-entry list.
 */
namespace Selnetix.YKT.Cmd
{
    using Selnetix.Comm;
    using Selnetix.FC8800.Struct;
    using System.Collections.Generic;
    using System.IO;

    public class MsgAnalyze_0x006816053 : IMsgAnalyze
    {
        /// <summary>
        /// 0x006816053 服务器应答（模块信息列表)
        /// </summary>
        public int MsgID {
            get {
                return 0x006816053;
            }
        }

        public MsgType MsgType {
            get {
                return MsgType.Response;
            }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The 'as' cast gives null rather than throwing when element 0 is another type, while
            // an empty list throws ArgumentOutOfRangeException at the index.
            AllFunctionInfo64 msgData = msgDataList[0] as AllFunctionInfo64;
            BaseParseUtility.WriteClass(stream, msgData, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            AllFunctionInfo64 msgData = BaseParseUtility.ReadClass<AllFunctionInfo64>(bytes, ref offSet);
            msgDataList.Add(msgData);
        }
    }
}
