/*
 * Carries one VisitorConfig object for the VisitorConfig command, typed as a response message.
 * ToBytes writes msgDataList[0] with WriteClass and the flag set to true. ToBody reads it back
 * with ReadClass and the same flag and appends it as the only entry.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using System.IO;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
namespace Selnetix.YKT.Cmd
{
  ///<summary>
  ///        //UI -> 访客系统配置
  ///</summary>
    public class MsgAnalyze_0x00498017 : IMsgAnalyze
    {
        #region IMsgAnalyze Members

        public int MsgID
        {
            get
            {
                return (int)CmdYKT.VisitorConfig;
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
            // A non-VisitorConfig entry becomes null through the as cast before WriteClass sees
            // it.
            VisitorConfig oVisitorConfig = msgDataList[0] as VisitorConfig;
            BaseParseUtility.WriteClass<VisitorConfig>(stream, oVisitorConfig,true);
        }
        //后台传送-> UI 数据处理
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            VisitorConfig oVisitorConfig = BaseParseUtility.ReadClass<VisitorConfig>(bytes, ref offSet, true);
            msgDataList.Add(oVisitorConfig);
        }
        #endregion
    }
}
