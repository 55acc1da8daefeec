/*
 * Maps message 0x0000F002 to a body holding one IdentityGUID. ToBytes writes it from list item 0,
 * and ToBody reads it back and appends it to the list.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F002 : global::Selnetix.Comm.IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F002; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            // This is a direct cast, so an item of another type throws InvalidCastException here
            // instead of becoming null.
            IdentityGUID requestData = (IdentityGUID)pwMessageBagData[0];
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, requestData);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            IdentityGUID requestData = global::Selnetix.Comm.BaseParseUtility.ReadClass<IdentityGUID>(bodyByteArray, ref offSet);
            pwMessageBagData.Add(requestData);
        }
        #endregion
    }
}
