/*
 * Request 0x68 (MsgID 104) writes a RecordModuleType byte, then an int start index and an int
 * count. It also stores the module type in a static field.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 获取用户记录
    /// </summary>
    class Request_0x00000068 : IMsgAnalyze
    {

        /// <summary>
        /// The field is static, so one value is shared by every instance, and each ToBytes call
        /// overwrites it with the module type just sent.
        /// </summary>
        public static RecordModuleType ModuleType;

        #region IMsgAnalyze 成员

        public int MsgID { get { return 104; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            var recordModuleType = (RecordModuleType)paramDatas[0];
            var index = (int)paramDatas[1];
            var count = (int)paramDatas[2];
            // The field is set before any write, so it changes even if a later write throws.
            ModuleType = recordModuleType;
            stream.WriteByte((byte)recordModuleType);
            // The index comes before the count; for index 0 and count 100 the sequence is the
            // module byte, then 0, then 100.
            stream.WriteObjectRev(index);
            stream.WriteObjectRev(count);
        }

        #endregion
    }
}
