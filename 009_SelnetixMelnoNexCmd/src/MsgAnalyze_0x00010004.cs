/*
 * Serializes the open-door confirmation response, ID 65540 (0x00010004), with door tag, IP,
 * channel and result taken by position and encoded as GB2312 XML. ToBody appends them in the same
 * order.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00010004 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 65540; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Response; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            if (paramsList != null &&
                paramsList.Count > 0)
            {
                RemoteAffirmOpenDoorConfig config = new RemoteAffirmOpenDoorConfig();
                config.RootName = "MESSAGE";
                // Unlike in the request, channel and result are boxed ints rather than strings,
                // and every element is set without a blank check, so indices 1 to 3 must exist.
                config.DoorTag = (string)paramsList[0];
                config.DoorIP = (string)paramsList[1];
                config.ChannelNo = (int)paramsList[2];
                config.Result = (int)paramsList[3];
                config.OrderNo = orderID;

                string xmlStr = config.CreateResponseXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            // This throws when config is not a RemoteAffirmOpenDoorConfig.
            RemoteAffirmOpenDoorConfig responseConfig = config as RemoteAffirmOpenDoorConfig;
            paramsList.Add(responseConfig.DoorTag);
            paramsList.Add(responseConfig.DoorIP);
            paramsList.Add(responseConfig.ChannelNo);
            paramsList.Add(responseConfig.Result);
        }
    }
}
