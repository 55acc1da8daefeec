/*
 * Builds the door-list request (ID 3). Like the keep-alive request, it needs only the order
 * number, and its XML is encoded as GB2312.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00000003 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 3; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            // paramsList is ignored, so null or empty input still produces bytes.
            DoorListConfig config = new DoorListConfig();
            config.RootName = "MESSAGE";
            config.OrderNo = orderID;

            string xmlStr = config.CreateRequestXml();
            return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
        }

        /// <summary>
        /// The request has no body fields, so nothing is appended.
        /// </summary>
        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
        }
    }
}
