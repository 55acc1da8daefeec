/*
 * Encodes and decodes the body of message 0x0000F001 as two BaseObject values placed one after the
 * other. ToBytes writes list items 0 and 1, and ToBody reads them back in the same order and
 * appends them to the list, so the decoded items sit at the same positions ToBytes uses.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F001 : global::Selnetix.Comm.IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F001; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        /// <summary>
        /// At least two items are expected. An item of another type becomes null at the as casts
        /// and is then passed on to WriteClassEx.
        /// </summary>
        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            BaseObject requestData = pwMessageBagData[0] as BaseObject;
            BaseObject starbackData = pwMessageBagData[1] as BaseObject;
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, requestData);
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, starbackData);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            // Each read advances offSet past its object, so the second read starts where the first
            // one ended.
            BaseObject requestData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            BaseObject starbackData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            pwMessageBagData.Add(requestData);
            pwMessageBagData.Add(starbackData);
        }
        #endregion
    }
}
