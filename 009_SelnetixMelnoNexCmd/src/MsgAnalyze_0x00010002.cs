/*
 * Serializes the keep-alive response, ID 65538 (0x00010002, which is request ID 2 plus
 * 0x00010000), carrying only the order number in GB2312-encoded XML.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00010002 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 65538; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            // paramsList is not read, so null input still yields bytes.
            KeepAliveConfig config = new KeepAliveConfig();
            config.RootName = "MESSAGE";
            config.OrderNo = orderID;

            string xmlStr = config.CreateResponseXml();
            return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
        }

        /// <summary>
        /// With no body fields, the list stays unchanged.
        /// </summary>
        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
        }
    }
}
