using System.Collections.Generic;
using System.IO;

using Selnetix.Comm;

namespace Selnetix.S7.Command
{
    /// <summary>
    /// OS-S7 0x4F (Msg0x0000004FHandler): the weekend days (S7CommInfo.WeekendList, day tags 49
    /// to 55), one byte each, as Response_0x0000004F reads its two bytes.
    /// </summary>
    class Request_0x0000004F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x4F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            List<int> weekendList = (List<int>)paramDatas[0];
            foreach (int day in weekendList)
            {
                BaseParseUtility.WriteObject(stream, (byte)day);
            }
        }
        #endregion
    }
}
