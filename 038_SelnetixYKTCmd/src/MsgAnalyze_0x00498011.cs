/*
 * Carries one Keepalive object for the Keepalive command, typed as a response message. ToBytes
 * writes msgDataList[0] with WriteClass, and ToBody reads it back with ReadClass, both with the
 * flag set to true. ToBody appends the object as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Cmd
{
  ///<summary>
  ///        //程序心跳包
  ///</summary>
    public class MsgAnalyze_0x00498011 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                 return (int)CmdYKT.Keepalive;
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
            // An entry that is not a Keepalive becomes null through the as cast.
            Keepalive oKeepalive = msgDataList[0] as Keepalive;
            BaseParseUtility.WriteClass<Keepalive>(stream, oKeepalive,true);
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            Keepalive oKeepalive = BaseParseUtility.ReadClass<Keepalive>(bytes, ref offSet, true);
            msgDataList.Add(oKeepalive);
        }
        #endregion
    }
}
