/*
 * Encodes and decodes response message 0x00010002, a single YKTService from slot 0, written in Ex
 * class form and recreated through CreateInstance<YKTService> when parsed.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // YKTService

    public class MsgAnalyze_0x00010002 : IMsgAnalyze
    {
        /// <summary>
        /// Message 0x00010002 uses the same single-YKTService body as message 2, as its reply
        /// (MsgType.Response).
        /// </summary>
        public int MsgID { get { return 0x00010002; } }

        public MsgType MsgType { get { return MsgType.Response; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            // The as cast turns any value that is not a YKTService into null before it reaches
            // WriteClassEx.
            YKTService yktService = msgDataList[0] as YKTService;
            BaseParseUtility.WriteClassEx(stream, yktService);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            YKTService yktService = BaseParseUtility.ReadClassEx<YKTService>(bytes, ref offSet,
                BaseObject.InstanceCreator.CreateInstance<YKTService>);
            // The value is appended, not inserted, so callers should pass an empty list to find
            // the service at index 0.
            msgDataList.Add(yktService);
        }
    }

}
