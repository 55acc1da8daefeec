/*
 * Serializes request 0x3C: ToBytes writes one DoorWorkModeInfo object with WriteClassV2, and
 * ToBody leaves the body array and offset untouched.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 1.14门工作方式(3C)   
    /// </summary>
    class Request_0x0000003C : IMsgAnalyze
    {
        #region IMsgAnalyze 成员


        /// <summary>
        /// 60 in decimal is 0x3C, the same code as the class name's suffix.
        /// </summary>
        public int MsgID { get { return 60; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // The as cast gives null instead of throwing when the first parameter is not a
            // DoorWorkModeInfo.
            var doorWorkMode = paramDatas[0] as DoorWorkModeInfo;   
            stream.WriteClassV2(doorWorkMode);
        }

        #endregion
    }
}
