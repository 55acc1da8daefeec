/*
 * Encodes and decodes response 0x00496012, which is a string followed by a bool. ToBytes writes
 * msgDataList[0] and then msgDataList[1]. ToBody reads a string and then a Boolean from bytes,
 * advancing offSet after each, and appends them at the same positions.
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
    public class MsgAnalyze_0x00496012 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x00496012; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devNo = (string)msgDataList[0];
            // Index 1 must be a boxed bool; unboxing anything else throws before the string is
            // written.
            bool status = (bool)msgDataList[1];

            BaseParseUtility.WriteObject(stream, devNo);

            BaseParseUtility.WriteObject(stream, status);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devNo = BaseParseUtility.ReadString(bytes, ref offSet);

            bool status = BaseParseUtility.ReadBoolean(bytes, ref offSet);

            msgDataList.Add(devNo);
            msgDataList.Add(status);
        }
        #endregion
    }
}
