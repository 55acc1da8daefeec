/*
 * Handles message 0x0000F006, a three-part body made of a BaseObject, a SwingCardInfo and an
 * IdentityGUID, in that order in both directions. ToBytes takes them from list positions 0, 1 and
 * 2. ToBody reads them in sequence and appends them, so a decoded list has the same layout.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F006 : global::Selnetix.Comm.IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F006; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            BaseObject requestData = pwMessageBagData[0] as BaseObject;
            SwingCardInfo respondData = pwMessageBagData[1] as SwingCardInfo;
            // Unlike the two as casts above, this is a direct cast, so a wrong type for item 2
            // throws InvalidCastException.
            IdentityGUID data = (IdentityGUID)pwMessageBagData[2];
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, requestData);
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, respondData);
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, data);
           
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            BaseObject requestData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            SwingCardInfo respondData = global::Selnetix.Comm.BaseParseUtility.ReadClass<SwingCardInfo>(bodyByteArray, ref offSet);
            IdentityGUID data = global::Selnetix.Comm.BaseParseUtility.ReadClass<IdentityGUID>(bodyByteArray, ref offSet);
            // The three items are added only after all reads return, so a read that throws leaves
            // the list unchanged by this call.
            pwMessageBagData.Add(requestData);
            pwMessageBagData.Add(respondData);
            pwMessageBagData.Add(data);
        }
        #endregion
    }
}
