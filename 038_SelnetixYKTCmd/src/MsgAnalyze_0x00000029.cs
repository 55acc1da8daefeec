/*
 * Request 0x00000029 carries one TypeEx value. It is serialized with WriteClass and parsed with
 * ReadClass, and both calls pass the same true argument.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00000029 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00000029; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, System.Collections.Generic.List<object> msgDataList)
        {
            // If slot 0 holds a different type, `as` yields null, and that null is still passed to
            // WriteClass.
            TypeEx guid = msgDataList[0] as TypeEx;
            BaseParseUtility.WriteClass(stream,guid,true);
        }

        public void ToBody(System.Collections.Generic.List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // Passes true just as ToBytes does, so reader and writer stay symmetric. offSet ends
            // just past the TypeEx, which is appended as entry 0.
            TypeEx guid = BaseParseUtility.ReadClass<TypeEx>(bytes, ref offSet, true);
            msgDataList.Add(guid);
        }

        #endregion
    }
}
