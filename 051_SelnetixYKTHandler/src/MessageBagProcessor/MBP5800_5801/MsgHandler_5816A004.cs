/*
 * Passes a CU5816A object from a logged-in client to the CU5816AServerHandler found by that
 * device's IP, using Msg0xCU5816050Handler. It returns the handler's result dictionary. If the
 * handler has a Device, its name, type and ID go into the operator log detail first. A missing or
 * disconnected handler gives DeviceOffline.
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
    /// 设置时间区间计划表数据
    /// </summary>
    public class MsgHandler_5816A004 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get { return 0x5816004; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key1992); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTProtocol.YKTCommunication communicator, YKTProtocol.YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // The reply ID is the request ID with its 0x5816 head turned to 0x6816.
                int rndMsgID = 0x6816004;
                // MessageData[0] must be a CU5816A. The whole object goes to the handler, and its
                // IP picks which handler that is.
                CU5816A cu12c = messageBag.MessageData[0] as CU5816A;
                if (!yktClientHandler.HasLogin) { return; }
                CU5816AServerHandler cu5816AHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(cu12c.IP);
                if (cu5816AHandler != null && cu5816AHandler.Device != null)
                {
                    // This is filled before the connection check, so an offline reply still has
                    // the device's details in the log.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), cu5816AHandler.Device.Name, cu5816AHandler.Device.ObjectType, cu5816AHandler.Device.ID);
                }
                // Only a handler that exists and is connected is asked to send. Otherwise the
                // client gets DeviceOffline.
                if (cu5816AHandler != null && cu5816AHandler.IsConnect)
                {
                    // The callback receives only a dictionary, with no overall result code. The
                    // reply is therefore OK whenever the callback runs, with resultCodeDic as its
                    // only payload item for the client to read.
                    cu5816AHandler.Msg0xCU5816050Handler(cu12c, resultCodeDic =>
                    {
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultCodeDic });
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
