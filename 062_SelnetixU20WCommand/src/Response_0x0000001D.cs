/*
 * Decodes the response that carries the device date and time. MsgID and MsgType mark it as a
 * response with code 0x1D. ToBody reads one DateTimeInfo structure from the body at the caller's
 * offset and adds it to paramDatas as the only entry.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.U20W.Struct;

namespace Selnetix.U20W.Command
{
    /// <summary>
    /// 查询设备日期时间应答
    /// 编码：0x0000001D
    /// </summary>
    class Response_0x0000001D : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get
            {
                return 0x0000001D;
            }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(System.Collections.Generic.List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // offSet is passed by ref, so any advance that ReadClass makes is visible to the
            // caller once this returns.
            var dt = BaseParseUtility.ReadClass<DateTimeInfo>(bodyByteArray, ref offSet, false);
            paramDatas.Add(dt);
        }

        public void ToBytes(System.IO.Stream stream, System.Collections.Generic.List<object> paramDatas)
        {
        }

        #endregion
    }
}
