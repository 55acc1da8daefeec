/*
 * Forwards a reader sound-and-light setting to a CU5816A controller for a logged-in client and
 * reports the outcome. The device and a ReadCardSoundInfo are taken from the first two payload
 * slots. The handler is found by the device IP, and the device details are written into the
 * operator log. The method then replies DeviceOffline, or hands the setting to the handler and
 * replies from its callback with the request's order id.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 设置门禁读卡器声灯效果 0x5816A012
    /// </summary>
    public class MsgHandler_5816A012 : BaseMessageBagProcessor
    {
        /// <summary>
        /// Reply id below adds 0x01000000: 0x05816012 becomes 0x06816012.
        /// </summary>
        public override int MsgID
        {
            get { return 0x05816012; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key223); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator == null || messageBag == null) return;

            int rndMsgID = 0x06816012;
            MJNetDevice device = messageBag.MessageData[0] as MJNetDevice;
            // An `as` cast: a slot holding another type yields null, and that null is passed on to
            // the handler unchanged.
            ReadCardSoundInfo readCardSoundInfo = messageBag.MessageData[1] as ReadCardSoundInfo;

            // Payload slots are read before this check; an unauthenticated client receives no
            // response.
            if (!yktClientHandler.HasLogin) return;

            CU5816AServerHandler cu5816ServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(device.IP);
            // The log detail is filled whenever a handler with a device exists, even if the
            // handler turns out to be disconnected just below.
            if (cu5816ServerHandler != null && cu5816ServerHandler.Device != null)
            {
                operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                    cu5816ServerHandler.Device.Name, cu5816ServerHandler.Device.ObjectType, cu5816ServerHandler.Device.ID);
            }
            // Either a missing handler for the IP or a dropped connection ends the request with
            // DeviceOffline.
            if (cu5816ServerHandler == null || !cu5816ServerHandler.IsConnect)
            {
                yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                return;
            }

            // The callback supplies only a result code; nothing is read back from the device.
            cu5816ServerHandler.Msg0xCU5816012Handler(readCardSoundInfo, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    // Success sends OK with an empty payload list rather than omitting the payload
                    // as the failure branch does.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                        new List<object>());
                }
                else
                {
                    // Failure passes through the device's result code unchanged.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
                }

            });
        }
    }
}
