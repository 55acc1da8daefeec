/*
 * Sends one SystemSettingConfig as the whole body of a Response message, written with WriteClass
 * and read back with ReadClass, both passing the same true flag.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.Config;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到梯控服务配置信息
    /// </summary>
    public class MsgAnalyze_0x00010022 : IMsgAnalyze
    {

        public int MsgID
        {
            get
            {
                return 0x00010022;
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
            SystemSettingConfig config = msgDataList[0] as SystemSettingConfig;
            // ToBody reads with the same flag value, which keeps both directions in one format and
            // leaves a single config in msgDataList.
            BaseParseUtility.WriteClass(stream, config, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            SystemSettingConfig config = BaseParseUtility.ReadClass<SystemSettingConfig>(bytes, ref offSet, true);
            msgDataList.Add(config);
        }
    }
}
