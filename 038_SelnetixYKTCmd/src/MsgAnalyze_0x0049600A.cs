/*
 * Pairs ID 0x0049600A with MsgType.Response and an empty body. ToBytes ignores msgDataList and
 * writes no bytes. ToBody reads none, so offSet returns unchanged and no values are appended to
 * msgDataList.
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
    public class MsgAnalyze_0x0049600A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0049600A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //查询组播IP指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }

        /// <summary>
        /// A caller passing a list to this method gets back exactly what it passed in.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //查询组播IP指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }
        #endregion
    }
}
