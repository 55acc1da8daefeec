/*
 * Carries one user string for the Login command. ToBytes casts msgDataList[0] to string and writes
 * it. ToBody reads one string from the current offSet and appends it as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Cmd
{
  ///<summary>
  ///        //登陆请求
  ///</summary>
    public class MsgAnalyze_0x00498014 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdYKT.Login;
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
            // This is a direct cast: null passes through to WriteObject, while an entry of another
            // type throws.
            string strUser = (string)msgDataList[0];
            BaseParseUtility.WriteObject(stream,strUser);
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string strUser = BaseParseUtility.ReadString(bytes, ref offSet);
            msgDataList.Add(strUser);
        }
        #endregion
    }
}
