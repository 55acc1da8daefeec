/*
 * Sends one YKTServiceConfig as the whole body of a Response message, written with WriteClass and
 * read back with ReadClass, both passing the same true flag.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Config;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到亿康通服务配置信息
    /// </summary>
    public class MsgAnalyze_0x00010023 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00010023;
            }
        }

        public MsgType MsgType
        {
            get
            {
                return MsgType.Response;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            YKTServiceConfig config = msgDataList[0] as YKTServiceConfig;
            // ToBody passes the same true flag to ReadClass, so the two directions agree on format
            // and msgDataList gets exactly one config.
            BaseParseUtility.WriteClass(stream, config, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            YKTServiceConfig config = BaseParseUtility.ReadClass<YKTServiceConfig>(bytes, ref offSet, true);
            msgDataList.Add(config);
        }
    }
}
