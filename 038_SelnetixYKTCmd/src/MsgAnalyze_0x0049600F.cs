/*
 * Binds ID 0x0049600F to an empty response body. Neither method uses its arguments: nothing goes
 * into the stream, nothing is read from bytes, offSet keeps its value and msgDataList is left
 * alone.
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
    public class MsgAnalyze_0x0049600F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0049600F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            //删除主动上报故障记录指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }

        /// <summary>
        /// Because offSet is not advanced, any bytes present are left for whatever the caller reads
        /// next.
        /// </summary>
        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            //删除主动上报故障记录指令使用的公共操作指令集合，只是通讯上只做发送，不做接收，则MsgAnalyze中，定义编解码时为空操作
        }
        #endregion
    }
}
