/*
 * Checks an S7CommInfo request from a logged-in client, finds the S7 server handler by the payload
 * device's IP, and logs the target device. When no connected handler exists, the client is
 * answered with DeviceOffline.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.S7.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    public class MsgHandler_001E : BaseMessageBagProcessor
    {
        /// <summary>
        /// S7CPU通讯设置命令
        /// </summary>
        public override int MsgID
        {
            // Fixed message ID, distinct from the other processors in this folder.
            get { return 393758; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2225); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // Null communicator or message bag ends processing with no reply.
            if (communicator == null || messageBag == null)
            {
                return;
            }

            int rndMsgID = YKTMessageID.YKT_0x000S711E;
            // The payload must be an S7CommInfo whose Device is an MJNetDevice, since its IP
            // selects the handler.
            S7CommInfo s7CommInfo = messageBag.MessageData[0] as S7CommInfo;
            if (yktClientHandler.HasLogin == false)
            {
                // Clients that have not logged in get no response.
                return;
            }
            else
            {
                //获取
                OS_S7ServerHandler s7ServerHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((s7CommInfo.Device as MJNetDevice).IP);                if (s7ServerHandler != null && s7ServerHandler.Device != null)
                {
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), s7ServerHandler.Device.Name, s7ServerHandler.Device.ObjectType, s7ServerHandler.Device.ID);
                }
                if (s7ServerHandler != null && s7ServerHandler.IsConnect)
                {
                    return;
                }
                else
                {
                    // Reply with DeviceOffline and no payload, echoing the request's OrderID.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline,
                        messageBag.Head.OrderID, operatorLog, null, 0);
                }
            }
        }
    }
}
