/*
 * Sends one BaseObject as the body of a Request message. ToBytes writes msgDataList[0] with
 * WriteClassEx. ToBody reads it with ReadClassEx, using
 * BaseObject.InstanceCreator.CreateInstance<BaseObject> as the factory, and appends it.
 */
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到数据同步指定
    /// </summary>
    public class MsgAnalyze_0x005816003 : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x005816003;
            }
        }

        public Selnetix.Comm.MsgType MsgType
        {
            get
            {
                return Selnetix.Comm.MsgType.Request;
            }
        }


        public void ToBytes(System.IO.Stream stream, List<object> msgDataList)
        {
            object dataObject = msgDataList[0];
            // The as cast gives null when msgDataList[0] is not a BaseObject, and that null is
            // what WriteClassEx receives.
            DataStructure.BaseObject dataInfo = dataObject as DataStructure.BaseObject;
            Selnetix.Comm.BaseParseUtility.WriteClassEx(stream, dataInfo);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // ReadClassEx moves offSet past the object, so a caller can keep reading after this
            // body.
            DataStructure.BaseObject dataInfo = Selnetix.Comm.BaseParseUtility.ReadClassEx<DataStructure.BaseObject>(bytes, ref offSet, DataStructure.BaseObject.InstanceCreator.CreateInstance<DataStructure.BaseObject>);
            msgDataList.Add(dataInfo);
        }
    }
}
