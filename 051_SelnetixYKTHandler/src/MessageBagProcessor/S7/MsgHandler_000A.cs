/*
 * Forwards one S7CommInfo request to the S7 server handler for the device's IP and turns the
 * result code it reports into a reply. ProcessMessageBag reads the info from the first data slot,
 * finds the handler, records the device in the operator log and calls Msg0x00000039Handler. Its
 * callback sends an OK reply with an empty data list, or a bare reply carrying the failing code.
 * Without a connected handler the reply is DeviceOffline, and nothing is sent to a client that is
 * not logged in.
 */
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    /// <summary>
    /// 2.7.9 查询S7服务器通信参数总轮询次数
    /// </summary>
    public class MsgHandler_000A : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor Members

        /// <summary>
        /// Paired with reply ID 0x0007020A below; the two differ only in the second-highest byte.
        /// </summary>
        public override int MsgID
        {
            get { return 0x0006020A; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2207); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x0007020A;
                S7CommInfo s7Info = messageBag.MessageData[0] as S7CommInfo;
                if (yktClientHandler.HasLogin)
                {
                    MJNetDevice mjNetDevice = s7Info.Device as MJNetDevice;
                    // The target server is chosen by the IP of the device carried inside the
                    // request itself.
                    OS_S7ServerHandler s7Handler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(mjNetDevice.IP);

                    if (s7Handler != null && s7Handler.Device != null)
                    {
                        // The log text is built from the handler's own Device record, not from the
                        // request's device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), s7Handler.Device.Name, s7Handler.Device.ObjectType, s7Handler.Device.ID);
                    }

                    if (s7Handler != null && s7Handler.IsConnect)
                    {
                        // The resultInfo the handler passes back is not used by this callback.
                        s7Handler.Msg0x00000039Handler(s7Info, (resultCode, resultInfo) =>
                        {
                            if (YKTResultCodeHelper.IsOK(resultCode))
                            {
                                // An empty data list is passed here, while the failure branch uses
                                // the overload without one.
                                yktClientHandler.SendRespondMessageBag(
                                    communicator, 
                                    rndMsgID, 
                                    resultCode, 
                                    messageBag.Head.OrderID,
                                    operatorLog, new List<object>() );
                            }
                            else
                            {
                                yktClientHandler.SendRespondMessageBag(
                                    communicator,
                                    rndMsgID, 
                                    resultCode, 
                                    messageBag.Head.OrderID,
                                    operatorLog);
                            }
                        });
                    }
                    else
                    {
                        // Also sent when a handler exists but IsConnect is false.
                        yktClientHandler.SendRespondMessageBag(
                            communicator,
                            rndMsgID,
                            YKTResultCode.DeviceOffline, messageBag.Head.OrderID,
                            operatorLog);
                    }
                }
            }
        }

        #endregion
    }
}
