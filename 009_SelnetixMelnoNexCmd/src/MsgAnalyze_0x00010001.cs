/*
 * Serializes the authentication response, ID 65537 (0x00010001, which is request ID 1 with bit
 * 0x00010000 added). Its only body field is the integer result code.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00010001 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 65537; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            if (paramsList!=null &&
                paramsList.Count>0)
            {
                AuthConfig config = new AuthConfig();
                config.RootName = "MESSAGE";
                // Element 0 must be a boxed int, such as 0 for success, and any other type throws
                // InvalidCastException.
                config.Result = (int)paramsList[0];
                config.OrderNo = orderID;

                string xmlStr = config.CreateResponseXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            // Result is appended as an int, matching what ToBytes reads at index 0.
            AuthConfig responseConfig = config as AuthConfig;
            paramsList.Add(responseConfig.Result);
        }
    }
}
