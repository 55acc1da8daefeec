/*
 * Serializes request 91 (0x5B) as the SDID and the group, followed by two counts, qian and yuan.
 * The counts are sent as six-character zero-padded strings via WriteObjectASCII.
 */
using System.IO;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.Mellatro.Struct;

namespace Selnetix.Mellatro.Command
{
    /// <summary>
    /// 0x5B 设置临时搭乘次数
    /// </summary>
    class Request_0x0000005B : IMsgAnalyze
    {
        public int MsgID
        {
            get { return 91; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
            SDIDType sdid = (SDIDType)paramDatas[0];
            GroupIndex gi = (GroupIndex)paramDatas[1];
            // ToString accepts any entry type, so ints and strings both work, but a null entry
            // throws NullReferenceException.
            string qian = paramDatas[2].ToString();
            string yuan = paramDatas[3].ToString();
            
            BaseParseUtility.WriteObject(stream, (byte)sdid);//SDID
            BaseParseUtility.WriteObject(stream, (byte)gi);//备用组
            // PadLeft only widens a string: 25 becomes "000025", but a value of seven or more
            // characters is sent at its full length.
            BaseParseUtility.WriteObjectASCII(stream, qian.PadLeft(6, '0'));//前人数
            BaseParseUtility.WriteObjectASCII(stream, yuan.PadLeft(6, '0'));//原人书
        }
    }
}
