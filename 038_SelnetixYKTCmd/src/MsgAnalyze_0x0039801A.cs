/*
 * Encodes and decodes request 0x0039801A, which is a string followed by two ints. ToBytes writes
 * msgDataList[0], msgDataList[1] and msgDataList[2] in that order. ToBody reads a string and two
 * Int32 values back and appends them at the same three positions.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.F398.Struct;
using Selnetix.FC8800.Struct;
using Selnetix.F370_390.SDK;
using Selnetix.YKT.Cmd;
using Selnetix.YKT.Comm;
using Selnetix.Search;
using Selnetix.DataStructure;



namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039801A : IMsgAnalyze
    {
        #region IMsgAnalyze 成员
        public int MsgID
        {
            get { return 0x0039801A; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string devCommNo = string.Empty;
            int floorNum = (int)msgDataList[1];
            // Indexes 1 and 2 must hold boxed ints; both are unboxed before anything is written.
            int type = (int)msgDataList[2];

            devCommNo = (string)msgDataList[0];

            BaseParseUtility.WriteObject(stream, devCommNo);

            BaseParseUtility.WriteObject(stream, floorNum);
            BaseParseUtility.WriteObject(stream, type);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string devCommNo = string.Empty;
            int floorNum;
            int time;
            devCommNo = BaseParseUtility.ReadString(bytes, ref offSet);

            floorNum = BaseParseUtility.ReadInt32(bytes, ref offSet);
            // This second Int32 is the value written from index 2, and it is appended at index 2
            // again.
            time = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(devCommNo);
            msgDataList.Add(floorNum);            
            msgDataList.Add(time);
        }
        #endregion
    }
}
