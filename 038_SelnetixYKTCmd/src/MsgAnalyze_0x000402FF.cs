/*
 * Handles request message 0x000402FF, whose body is only a BaseObject. ToBytes writes list entry 0
 * through WriteClassEx, and ToBody reads it back through ReadClassEx and appends it.
 */
using System.Collections.Generic;
using System.IO;
using Selnetix.Comm;
using Selnetix.DataStructure;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x000402FF : IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x000402FF; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            var cardOperation = msgDataList[0] as BaseObject;

            BaseParseUtility.WriteClassEx(stream, cardOperation);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx gets the CreateInstance<BaseObject> factory as a delegate instead of a
            // ready instance, and offSet is advanced by ref.
            var cardOperation = BaseParseUtility.ReadClassEx(bytes,
		        ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);

            msgDataList.Add(cardOperation);
        }

        #endregion
    }
}
