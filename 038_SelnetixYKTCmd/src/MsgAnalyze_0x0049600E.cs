/*
 * Response 0x0049600E has no body. ToBytes returns without writing and ToBody returns without
 * reading, so the stream length, offSet and msgDataList are the same after each call as before.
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
    public class MsgAnalyze_0x0049600E : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0049600E; }
        }

        public MsgType MsgType
        {
            // With no data travelling in the body, the ID and this type are all this class
            // contributes.
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //设置主动上报设备重启指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //设置主动上报设备重启指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }
        #endregion
    }
}
