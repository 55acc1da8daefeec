/*
 * Serializes a door event as a response message with ID 61441 (0xF001). ToBytes maps eleven list
 * elements by position onto a DoorEventConfig and encodes its response XML as GB2312. ToBody
 * appends the same eleven fields in the same order, so its output lines up with what ToBytes
 * reads.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x0000F001 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 61441; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            if (paramsList != null &&
                paramsList.Count > 2)
            {
                // Elements 2 and 3 are unboxed with (int), so they must be boxed Int32 values, and
                // a boxed long or a string throws InvalidCastException. The rest are strings, and
                // a null element passes through as null.
                DoorEventConfig doorEventConfig = new DoorEventConfig()
                {
                    OrderNo = orderID,
                    RootName = "MESSAGE",
                    DoorNo = (string)paramsList[0],
                    DoorIP = (string)paramsList[1],
                    ChannelNo = (int)paramsList[2],
                    EventID = (int)paramsList[3],
                    EventTime = (string)paramsList[4],
                    EventName = (string)paramsList[5],
                    CardNo = (string)paramsList[6],
                    EmpNo = (string)paramsList[7],
                    EmpName = (string)paramsList[8],
                    DeptName = (string)paramsList[9],
                    Path = (string)paramsList[10],
                };

                string xmlStr = doorEventConfig.CreateResponseXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            // A config of another type makes doorEventConfig null, and the first Add throws.
            DoorEventConfig doorEventConfig = config as DoorEventConfig;

            paramsList.Add(doorEventConfig.DoorNo);
            paramsList.Add(doorEventConfig.DoorIP);
            paramsList.Add(doorEventConfig.ChannelNo);
            paramsList.Add(doorEventConfig.EventID);
            paramsList.Add(doorEventConfig.EventTime);
            paramsList.Add(doorEventConfig.EventName);
            paramsList.Add(doorEventConfig.CardNo);
            paramsList.Add(doorEventConfig.EmpNo);
            paramsList.Add(doorEventConfig.EmpName);
            paramsList.Add(doorEventConfig.DeptName);
            paramsList.Add(doorEventConfig.Path);
        }
    }
}
