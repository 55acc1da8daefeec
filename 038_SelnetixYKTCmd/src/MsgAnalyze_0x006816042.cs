/*
 * Defines a request whose body is empty in both directions. Neither method touches the stream, the
 * byte array, offSet or msgDataList.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.FC8800.Struct;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x006816042 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        /// <summary>
        ///  批量读取 命令参数（无参数传入）
        /// </summary>
        public int MsgID
        {
            get { return 0x006816042; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        /// <summary>
        /// Arguments passed in msgDataList are ignored rather than checked, so an empty or null
        /// list is accepted here.
        /// </summary>
        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
        #endregion
    }
}
