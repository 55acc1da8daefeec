/*
 * Handles request message 10 (0x0A in the class name), whose body is an ObjectType followed by the
 * string serviceMsgStr, taken from slots 0 and 1 and appended back in that order.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using System.Collections.Generic;
using System.IO;

namespace Selnetix.Cloud.Cmd
{
    // ServiceType serviceMsgStr

    public class MsgAnalyze_0x0000000A : IMsgAnalyze
    {
        public int MsgID { get { return 10; } }

        public MsgType MsgType { get { return MsgType.Request; } }

        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            ObjectType serviceType = (ObjectType)msgDataList[0];
            string serviceMsgStr = (string)msgDataList[1];
            
            BaseParseUtility.WriteObject(stream, serviceType);
            BaseParseUtility.WriteObject(stream, serviceMsgStr);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            // The ObjectType is read with ReadInt32 and cast, so what WriteObject emits for it
            // must occupy the same bytes as an Int32 for the string read to start at the right
            // offset.
            ObjectType serviceType = (ObjectType)BaseParseUtility.ReadInt32(bytes, ref offSet);
            string serviceMsgStr = BaseParseUtility.ReadString(bytes, ref offSet);
            
            msgDataList.Add(serviceType);
            msgDataList.Add(serviceMsgStr);
        }
    }

}
