/*
 * Serializes request 0x0039600E, whose body is a single string. ToBytes writes it from slot 0, and
 * ToBody reads it back and appends it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039600E : IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0039600E;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;

            method = (string)msgDataList[0];

            // WriteObject is given the string typed as object, and ToBody expects a string at this
            // position.
            BaseParseUtility.WriteObject(stream, method);
        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;

            // ReadString returns the decoded value and advances the caller's offSet past it.
            method = BaseParseUtility.ReadString(bytes, ref offSet);
            
            msgDataList.Add(method);

        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
