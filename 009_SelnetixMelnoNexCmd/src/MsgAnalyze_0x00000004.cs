/*
 * Builds the remote open-door confirmation request (ID 4). ToBytes takes the door tag plus
 * optional IP and channel strings from the list, fills a RemoteAffirmOpenDoorConfig, and encodes
 * its XML as GB2312. ToBody turns a parsed config back into tag, IP and channel.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00000004 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 4; }
        }

        public MsgType MsgType
        {
            get { return MsgType.Request; }
        }

        public byte[] ToBytes(int orderID, List<object> paramsList)
        {
            if (paramsList != null &&
                paramsList.Count > 0)
            {
                RemoteAffirmOpenDoorConfig config = new RemoteAffirmOpenDoorConfig();
                config.RootName = "MESSAGE";

                config.DoorTag = (string)paramsList[0];

                // A null, empty or whitespace IP leaves the config's own DoorIP value in place.
                if (!string.IsNullOrWhiteSpace((string)paramsList[1]))
                {
                    config.DoorIP = (string)paramsList[1];
                }
                if (!string.IsNullOrWhiteSpace((string)paramsList[2]))
                {
                    // int.Parse turns "3" into channel 3 and throws FormatException on text such
                    // as "A1".
                    config.ChannelNo = int.Parse((string)paramsList[2]);
                }

                config.OrderNo = orderID;

                string xmlStr = config.CreateRequestXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            paramsList.Add((config as RemoteAffirmOpenDoorConfig).DoorTag);
            paramsList.Add((config as RemoteAffirmOpenDoorConfig).DoorIP);
            paramsList.Add((config as RemoteAffirmOpenDoorConfig).ChannelNo);
        }
    }
}
