/*
 * Builds the authentication request (ID 1). ToBytes wraps a password in an AuthConfig under a
 * MESSAGE root and encodes its XML as GB2312, and ToBody reads the password back out.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00000001 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 1; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            // A null or empty list yields null instead of bytes, and element 0 must be a string.
            if (paramsList != null &&
                paramsList.Count > 0)
            {
                AuthConfig config = new AuthConfig();
                config.Password = (string)paramsList[0];
                config.RootName = "MESSAGE";
                config.OrderNo = orderID;

                string xmlStr = config.CreateRequestXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            // config must be an AuthConfig, or the as-cast yields null and this line throws.
            paramsList.Add((config as AuthConfig).Password);
        }
    }
}
