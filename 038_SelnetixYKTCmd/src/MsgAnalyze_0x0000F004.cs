/*
 * Handles message 0x0000F004, whose body is a BaseObject followed by a DeviceState value carried
 * as an integer. ToBytes and ToBody keep that order, so each read starts where the matching write
 * ended.
 */
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0000F004 : global::Selnetix.Comm.IMsgAnalyze
    {
        #region IMsgAnalyze 成员

        public int MsgID
        {
            get { return 0x0000F004; }
        }
        public global::Selnetix.Comm.MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }

        public void ToBytes(Stream stream, List<object> pwMessageBagData)
        {
            BaseObject requestData = pwMessageBagData[0] as BaseObject;
            DeviceState data = (DeviceState)pwMessageBagData[1];
            global::Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, requestData);
            // The DeviceState is cast to int so it is written as a number. ToBody reads it back
            // with ReadInt32 and casts it back to DeviceState.
            global::Selnetix.Comm.BaseParseUtility.WriteObject(stream, (int)data);
           
        }

        public void ToBody(List<object> pwMessageBagData, byte[] bodyByteArray, ref int offSet)
        {
            BaseObject requestData = global::Selnetix.Comm.BaseParseUtility.ReadClassEx<BaseObject>(bodyByteArray, ref offSet, BaseObject.InstanceCreator.CreateInstance<BaseObject>);
            // This read comes after the BaseObject read, so offSet already points past that
            // object.
            DeviceState data = (DeviceState)global::Selnetix.Comm.BaseParseUtility.ReadInt32(bodyByteArray, ref offSet);
            pwMessageBagData.Add(requestData);
            pwMessageBagData.Add(data);
        }
        #endregion
    }
}
