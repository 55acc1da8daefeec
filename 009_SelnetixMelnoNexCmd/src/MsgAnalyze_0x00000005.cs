/*
 * Builds the remote door command request (ID 5). ToBytes reads five strings in fixed order (door
 * tag, IP, channel, command number, command parameter), skips any blank optional one, and encodes
 * the resulting RemoteOpenDoorCmdConfig XML as GB2312. ToBody appends the same five fields in the
 * same order.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00000005 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 5; }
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
                RemoteOpenDoorCmdConfig config = new RemoteOpenDoorCmdConfig();
                config.RootName = "MESSAGE";

                config.DoorTag = (string)paramsList[0];

                if (!string.IsNullOrWhiteSpace((string)paramsList[1]))
                {
                    config.DoorIP = (string)paramsList[1];
                }
                if (!string.IsNullOrWhiteSpace((string)paramsList[2]))
                {
                    // Channel and command number are parsed with int.Parse, so "2" becomes 2 and
                    // non-numeric text throws FormatException.
                    config.ChannelNo = int.Parse((string)paramsList[2]);
                }
                if (!string.IsNullOrWhiteSpace((string)paramsList[3]))
                {
                    config.CmdNo = int.Parse((string)paramsList[3]);
                }
                if (!string.IsNullOrWhiteSpace((string)paramsList[4]))
                {
                    // double.Parse uses the current culture, so "1.5" reads as 1.5 only where the
                    // decimal separator is a dot.
                    config.CmdParam = double.Parse((string)paramsList[4]);
                }

                config.OrderNo = orderID;

                string xmlStr = config.CreateRequestXml();
                return ASCIIEncoding.GetEncoding("gb2312").GetBytes(xmlStr);
            }
            return null;
        }

        public void ToBody(BaseDHCmdConfig config, List<object> paramsList)
        {
            // This throws if config is not a RemoteOpenDoorCmdConfig, since the as-cast gives
            // null.
            RemoteOpenDoorCmdConfig requestConfig = config as RemoteOpenDoorCmdConfig;
            paramsList.Add(requestConfig.DoorTag);
            paramsList.Add(requestConfig.DoorIP);
            paramsList.Add(requestConfig.ChannelNo);
            paramsList.Add(requestConfig.CmdNo);
            paramsList.Add(requestConfig.CmdParam);
        }
    }
}
