/*
 * Handles request message 0x0004022F, whose body is a BaseObject written through the Ex pair,
 * followed by one Int32. ToBytes writes entries 0 and 1, and ToBody reads them in the same order
 * and appends the object and the boxed integer.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0004022F : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0004022F; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var cardOperation = msgDataList[0] as BaseObject;
            // This is an unboxing cast, so entry 1 must be a boxed Int32 or an
            // InvalidCastException is thrown before anything is written.
            var depositValue = (Int32) msgDataList[1];
	        BaseParseUtility.WriteClassEx(stream, cardOperation);
	        BaseParseUtility.WriteObject(stream, depositValue);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            var cardOperation = BaseParseUtility.ReadClassEx(bytes, ref offSet,
		        BaseObject.InstanceCreator.CreateInstance<BaseObject>);
	        // ReadInt32 takes over from the offSet left by ReadClassEx, so this matches the
	        // WriteObject call in ToBytes.
	        var depositValue = BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(cardOperation);
            msgDataList.Add(depositValue);
        }

        #endregion
    }
}
