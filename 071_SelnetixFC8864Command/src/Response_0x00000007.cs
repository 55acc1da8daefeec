/*
 * Parses the body of response 0x1007 into a single AllFunctionInfo64 object and appends it to
 * paramDatas. ToBytes writes nothing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;

using Selnetix.Comm;
using Selnetix.FC8800.Struct;

namespace Selnetix.FC8864.Command
{
    internal class Response_0x00000007 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x1007; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public void ToBody(List<object> paramDatas, byte[] bodyByteArray, ref int offSet)
        {
            // ReadClassV2 builds the object from the bytes at offSet, taking its shape from
            // AllFunctionInfo64. offSet goes by ref so the caller sees any advance.
            AllFunctionInfo64 allFunctionInfo64 = BaseParseUtility.ReadClassV2<AllFunctionInfo64>(bodyByteArray, ref offSet);
            paramDatas.Add(allFunctionInfo64);
        }

        public void ToBytes(Stream stream, List<object> paramDatas)
        {
        }


        #endregion
    }
}
