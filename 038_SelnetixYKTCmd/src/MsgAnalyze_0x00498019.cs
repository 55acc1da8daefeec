/*
 * Registers SendMessage as a response message with an empty body. Neither method reads or writes
 * data: the stream stays untouched, offSet keeps its value, and msgDataList is not changed.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Cmd
{
  ///<summary>
  ///        //UI短信通知家长
  ///</summary>
    public class MsgAnalyze_0x00498019 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdYKT.SendMessage;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }
        //UI -> 后台数据传送
        public void ToBytes(Stream stream, List<object> msgDataList)
        {
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
        }
        #endregion
    }
}
