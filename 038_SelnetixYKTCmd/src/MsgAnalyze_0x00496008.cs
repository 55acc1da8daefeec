/*
 * Declares response 0x00496008 with an empty body. ToBytes leaves the stream as it is, and ToBody
 * returns without reading bytes, so offSet stays where the caller set it and msgDataList gets no
 * entries.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.FC8800.Struct;
using Selnetix.F396.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.F398.Struct;
using Selnetix.YKT.Cmd;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.DataStructure;
using Selnetix.Config;


namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00496008 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            // MsgID and MsgType are the only members that carry information for this message.
            get { return 0x00496008; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //校时指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作

        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //校时指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }
        #endregion
    }
}
