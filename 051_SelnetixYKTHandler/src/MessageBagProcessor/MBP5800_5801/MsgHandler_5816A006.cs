/*
 * Sends a dictionary that maps TimeIntervalGroup keys to TimeIntervalInfoV2 lists from a logged-in
 * client to a CU5816A device's server handler, and replies with the handler's result dictionary.
 * The request holds two items. The CU5816A is used only to find the handler by IP and to name the
 * device in the operator log. The dictionary is what Msg0xCU5816006Handler receives.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Selnetix.YKT.Devices;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.Config;
using Selnetix.DataStructure;

using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;


using YKTProtocol = Selnetix.YKT.Protocol;
using Selnetix.Language;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP5800_5801
{
    /// <summary>
    /// 配置时间区间组
    /// </summary>
    public class MsgHandler_5816A006 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5816006; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1994); }
        }
 

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID with its 0x5816 head turned to 0x6816.
                int rndMsgID = 0x6816006;
                CU5816A cu12c = messageBag.MessageData[0] as CU5816A;
                // MessageData[1] must be a Dictionary<TimeIntervalGroup,
                // List<TimeIntervalInfoV2>>, since the as cast gives null for any other type. This
                // dictionary, not the CU5816A, is the handler's input.
                Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>> timeIntervalInfoV2Dic = messageBag.MessageData[1] as Dictionary<TimeIntervalGroup, List<TimeIntervalInfoV2>>;
                if (!yktClientHandler.HasLogin) { return; }
                CU5816AServerHandler cu5816AHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cu12c.IP);
                if (cu5816AHandler != null && cu5816AHandler.Device != null)
                {
                    // The operator log detail is set before the connection check, so it names the
                    // device even when the reply is DeviceOffline.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), cu5816AHandler.Device.Name, cu5816AHandler.Device.ObjectType, cu5816AHandler.Device.ID);
                }
                // A missing or disconnected handler gives DeviceOffline, and nothing is
                // sent to the device.
                if (cu5816AHandler != null && cu5816AHandler.IsConnect)
                {
                    cu5816AHandler.Msg0xCU5816006Handler(timeIntervalInfoV2Dic, resultDic =>
                    {
                        // The reply is OK whenever the callback runs. The result dictionary is the
                        // only payload item and carries whatever the handler reports.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,new List<object>(){resultDic});
                    });
                }
                else
                {
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                }
            }
        }
    }
}
