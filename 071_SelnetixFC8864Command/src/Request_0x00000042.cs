/*
 * Request 0x42 serializes a GoOutDoorSwitchInfo with WriteClassV2 as its whole payload. Its MsgID
 * is written in hex here and equals 66 in decimal.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    //5.27外部门磁非正常开门报警输出控制(42)updateinfo或者searchinfo命令：
    class Request_0x00000042 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 0x42; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // This direct cast throws InvalidCastException if the first parameter is some other
            // type, unlike an as cast; a null entry passes through as null.
            var goOutDoorSwitchInfo = (GoOutDoorSwitchInfo)paramDatas[0];
            stream.WriteClassV2(goOutDoorSwitchInfo);
        }

        #endregion
    }
}
