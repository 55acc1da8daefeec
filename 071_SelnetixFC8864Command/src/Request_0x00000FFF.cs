/*
 * Request 0xFFF (MsgID 4095) writes a single random ushort as its whole payload and ignores
 * paramDatas.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    /// <summary>
    /// 轮巡
    /// </summary>
    class Request_0x00000FFF : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 0xFFF; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Random.Next(1, 65530) excludes the upper bound, so values run from 1 to 65529 and
            // always fit in a ushort without wrapping; a new Random is created on each call.
            int requestIndex = new Random().Next(1, 65530);
            stream.WriteObjectRev((ushort)requestIndex);
        }

        #endregion
    }
}
