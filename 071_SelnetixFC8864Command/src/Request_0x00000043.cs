/*
 * Request 0x43 (MsgID 67) sends three bytes in a fixed order: the door number, then a
 * FirstCardMode1 value, then a FirstCardMode2 value. Each is read from the matching position in
 * the parameter list.
 */
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.FC8864.Command
{
    //5.28首卡开门(43)updateinfo或者searchinfo命令：
    class Request_0x00000043 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID { get { return 0x43; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            // Parameters are read by position, so the caller must supply at least three entries in
            // this order, or the indexer throws ArgumentOutOfRangeException.
            var doodNum = (byte)paramDatas[0];
            var mode1 = (FirstCardMode1)paramDatas[1];
            var mode2 = (FirstCardMode2)paramDatas[2];
            stream.WriteByte(doodNum);
            // Each enum is reduced to one byte on the wire.
            stream.WriteByte((byte)mode1);
            stream.WriteByte((byte)mode2);
        }

        #endregion
    }
}
