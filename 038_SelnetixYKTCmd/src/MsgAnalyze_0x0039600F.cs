/*
 * Encodes request 0x0039600F as a string followed by a DoorStatus sent as a 32-bit int. ToBody
 * reads the string, then the int, and casts that int back to DoorStatus before appending both
 * values.
 */
using Selnetix.Comm;
using Selnetix.F396.Struct;
using System.Collections.Generic;
using System.IO;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Cmd
{
    public class MsgAnalyze_0x0039600F :IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0039600F;
            }
        }


        public void ToBytes(Stream stream, List<object> msgDataList)
        {
            string method = string.Empty;
            DoorStatus lockStatus;

            method = (string)msgDataList[0];
            // Unboxing to DoorStatus needs slot 1 to hold a boxed DoorStatus or its underlying
            // type, or InvalidCastException is thrown.
            lockStatus = (DoorStatus)msgDataList[1];

            BaseParseUtility.WriteObject(stream, method);
            // The enum goes on the wire as its int value. For example, a member with value 1 is
            // written as the int 1.
            BaseParseUtility.WriteObject(stream, (int)lockStatus);
        }


        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string method = string.Empty;
            DoorStatus lockStatus;

            method = BaseParseUtility.ReadString(bytes, ref offSet);
            // The cast turns any int into a DoorStatus, including numbers that the enum does not
            // name.
            lockStatus = (DoorStatus)BaseParseUtility.ReadInt32(bytes, ref offSet);

            msgDataList.Add(method);
            msgDataList.Add(lockStatus);
        }


        public MsgType MsgType
        {
            get { return global::Selnetix.Comm.MsgType.Request; }
        }
    }
}
