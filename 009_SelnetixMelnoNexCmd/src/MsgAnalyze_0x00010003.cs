/*
 * Serializes the door-list response, ID 65539 (0x00010003), whose body is a single
 * string-to-string dictionary of doors held in DoorListConfig.DoorDic.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00010003 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 65539; }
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
                DoorListConfig config = new DoorListConfig();
                config.RootName = "MESSAGE";
                // Element 0 must be a Dictionary<string, string> or null, and any other type
                // throws InvalidCastException.
                config.DoorDic = (Dictionary<string, string>)paramsList[0];
                config.OrderNo = orderID;

                string xmlStr = config.CreateResponseXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            DoorListConfig responseConfig = config as DoorListConfig;
            // The dictionary is appended as one element, so the list ToBody builds fits ToBytes
            // index 0.
            paramsList.Add(responseConfig.DoorDic);
        }
    }
}
