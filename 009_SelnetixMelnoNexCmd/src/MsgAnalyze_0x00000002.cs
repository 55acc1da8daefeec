/*
 * Builds the keep-alive request (ID 2), whose XML carries only the MESSAGE root and the order
 * number, encoded as GB2312.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00000002 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 2; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            // paramsList is never read, so null is accepted.
            KeepAliveConfig config = new KeepAliveConfig();
            config.RootName = "MESSAGE";
            config.OrderNo = orderID;

            string xmlStr = config.CreateRequestXml();
            return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
        }

        /// <summary>
        /// There are no body fields to return, so the list is left unchanged.
        /// </summary>
        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
        }
    }
}
