/*
 * Handles S7 request 0x60201. It finds the S7 server handler for the IP of the device named in the
 * S7CommInfo payload and passes that payload to the handler's Msg0x0000001CHandler. On success,
 * reply 0x70201 returns the result info as its single data item; on failure it sends only the
 * result code. A missing or disconnected handler gives DeviceOffline.
 */
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    public class MsgHandler_0001 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x60201;
            }
        }

        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2198);
            }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null)
                return;

            int rndMsgID = 0x70201;

            var opcInfo = messageBag.MessageData[0] as S7CommInfo;

            if (!yktClientHandler.HasLogin)
                return;

            // Handlers are keyed by IP, so the device inside the payload is read as an
            // MJNetDevice.
            var serHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>((opcInfo.Device as MJNetDevice).IP);

            // This is filled before the command runs, so every reply below is sent with the
            // device's name, type and ID in the log detail.
            if (serHandler != null && serHandler.Device != null)
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serHandler.Device.Name, serHandler.Device.ObjectType, serHandler.Device.ID);

            if (serHandler != null && serHandler.IsConnect)
            {
                serHandler.Msg0x0000001CHandler(opcInfo, (resultCode, resultInfo) =>
                {
                    // Result info is attached only when YKTResultCodeHelper reports the code as
                    // OK; any other code is relayed with null data.
                    if (YKTResultCodeHelper.IsOK(resultCode))
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultInfo }, 0);
                    else
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, null, 0);
                });
            }
            else
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog, null, 0);
        }
    }
}
