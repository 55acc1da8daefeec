/*
 * Encodes a Request body of a string followed by three Int32 values, taken from msgDataList[0] to
 * [3] as personnelID, groupID and addCardMethod. ToBody reads the string with ReadString and each
 * integer with ReadInt32, moving offSet in the order ToBytes wrote them, and appends the four
 * values in that order.
 */
using System.Collections.Generic;
using System.IO;
namespace Selnetix.YKT.Cmd
{
    /// <summary>
    /// 收到设备添加用户
    /// </summary>
    public class MsgAnalyze_0x0390002D : Selnetix.Comm.IMsgAnalyze
    {
        public int MsgID
        {
            get
            {
                return 0x0039002D;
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
            string strSN2 = string.Empty;
            int personnelID = -1;
            int groupID = -1;
            int addCardMethod = -1;
            strSN2 = (string)msgDataList[0];
            // Each of these unboxing casts needs a boxed int; a null or a boxed long throws, and
            // because all writes come after these casts, nothing reaches the stream in that case.
            personnelID = (int)msgDataList[1];
            groupID = (int)msgDataList[2];
            addCardMethod = (int)msgDataList[3];
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, strSN2);
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, personnelID);
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, groupID);
            Selnetix.Comm.BaseParseUtility.WriteObject(stream, addCardMethod);
        }

        public void ToBody(List<object> msgDataList, byte[] bytes, ref int offSet)
        {
            string strSN2 = string.Empty;
            int personnelID = -1;
            int groupID = -1;
            int addCardMethod = -1;

            strSN2 = Selnetix.Comm.BaseParseUtility.ReadString(bytes, ref offSet);
            personnelID = Selnetix.Comm.BaseParseUtility.ReadInt32(bytes, ref offSet);
            groupID = Selnetix.Comm.BaseParseUtility.ReadInt32(bytes, ref offSet);
            addCardMethod = Selnetix.Comm.BaseParseUtility.ReadInt32(bytes, ref offSet);

            // Values are appended only after all four reads succeed, so a read that throws midway
            // leaves msgDataList without any of this message's items.
            msgDataList.Add(strSN2);
            msgDataList.Add(personnelID);
            msgDataList.Add(groupID);
            msgDataList.Add(addCardMethod);
        }
    }
}
