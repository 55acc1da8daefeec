/*
 * Serializes the door command response, ID 65541 (0x00010005), carrying door tag, IP, channel and
 * result. Unlike the matching request, it does not include the command number or parameter.
 */
using System.Text;
using System.Collections.Generic;
using Selnetix.Comm;

namespace Selnetix.MelnoNex.Cmd
{
    public class MsgAnalyze_0x00010005 : IMelnoNexMsgAnalyze
    {
        public int MsgID
        {
            get { return 65541; }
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
                RemoteOpenDoorCmdConfig config = new RemoteOpenDoorCmdConfig();
                config.RootName = "MESSAGE";
                // Elements 0 to 3 are read by position as two strings, then two boxed ints, and a
                // wrong type at index 2 or 3 throws InvalidCastException.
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
            // ToBody appends the four fields in the order ToBytes reads them, so the two
            // round-trip.
            RemoteOpenDoorCmdConfig responseConfig = config as RemoteOpenDoorCmdConfig;
            paramsList.Add(responseConfig.DoorTag);
            paramsList.Add(responseConfig.DoorIP);
            paramsList.Add(responseConfig.ChannelNo);
            paramsList.Add(responseConfig.Result);
        }
    }
}
