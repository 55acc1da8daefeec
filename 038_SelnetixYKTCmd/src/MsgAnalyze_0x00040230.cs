/*
 * Handles request message 0x00040230, whose body is a BaseObject written through the Ex pair,
 * followed by one Int32. ToBytes writes entries 0 and 1, and ToBody reads them in that order and
 * appends both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x00040230 : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x00040230; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var cardOperation = msgDataList[0] as BaseObject;
            // This is an unboxing cast, so a value that is not a boxed Int32 throws here, before
            // either write runs.
            var cardNum = (Int32)msgDataList[1];
            BaseParseUtility.WriteClassEx(stream, cardOperation);
            BaseParseUtility.WriteObject(stream, cardNum);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
	        var cardOperation = BaseParseUtility.ReadClassEx(bytes, ref offSet,
		        BaseObject.InstanceCreator.CreateInstance<BaseObject>);
	        // Reads from where ReadClassEx left offSet, in step with the WriteObject call in
	        // ToBytes.
	        var cardNum = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(cardOperation);
            msgDataList.Add(cardNum);
        }

        #endregion
    }
}
