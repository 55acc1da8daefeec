/*
 * Encodes and decodes message 0x0000F005, whose body is a BaseObject written through the Ex
 * routines, followed by a DeviceStateInfo written through the plain WriteClass/ReadClass pair.
 * ToBody appends the two objects to the list in the order they were read.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F005 : global::Selnetix.Comm.IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F005; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            BaseObject requestData = pwMessageBagData[0] as BaseObject;
            // Both items use as, so a wrong type reaches the writer as null rather than throwing
            // here.
            DeviceStateInfo respondData = pwMessageBagData[1] as DeviceStateInfo;
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, requestData);
            global::Selnetix.Comm.BaseParseUtility.WriteClass(stream, respondData);
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            BaseObject requestData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // This read must follow the BaseObject read because it starts at the offset that read
            // left behind.
            DeviceStateInfo respondData = global::Selnetix.Comm.BaseParseUtility.ReadClass<DeviceStateInfo>(bodyByteArray, ref offSet);
            pwMessageBagData.Add(requestData);
            pwMessageBagData.Add(respondData);
        }
        #endregion
    }
}
