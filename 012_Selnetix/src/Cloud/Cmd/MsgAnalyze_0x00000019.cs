/*
 * Carries request message 25 (0x19), whose body is a single SwingCardInfo written with WriteClass
 * and read with ReadClass, both with the flag true.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // SwingCardInfo

    public class MsgAnalyze_0x00000019 : IMsgAnalyze
    {
        public int MsgID { get { return 25; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // Unlike the IdentityGUID messages, slot 0 is taken with as, so a wrong type becomes
            // null instead of throwing.
            SwingCardInfo swingCardInfo = msgDataList[0] as SwingCardInfo;
            BaseParseUtility.WriteClass(stream, swingCardInfo, true);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            SwingCardInfo swingCardInfo = BaseParseUtility.ReadClass<SwingCardInfo>(bytes, ref offSet, true);
            msgDataList.Add(swingCardInfo);
        }
    }

}
