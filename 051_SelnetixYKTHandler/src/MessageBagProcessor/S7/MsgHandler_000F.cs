/*
 * Writes a list of S7 communication entries to a server one at a time and answers once for the
 * whole list. ProcessMessageBag takes the list from the first data slot, uses the first entry's
 * device IP to find the server handler, and records that device in the operator log.
 * CommFunction.AsynForeachList hands each entry to Msg0x0000004CHandler, and this code calls
 * nextAction only on an OK result. The completion callback sends the OK reply; a failing entry
 * sends its code instead. Unlike MsgHandler_000B, the list is sent exactly as received, with no
 * default groups added.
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
    /// 2.8.5 下载S7服务器所有通信设定
    /// </summary>
    public class MsgHandler_000F : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor Members

        /// <summary>
        /// Reply ID 0x0007020F below differs from this only in the second-highest byte.
        /// </summary>
        public override int MsgID
        {
            get { return 0x0006020F; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2212); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x0007020F;
                // Entries are sent in the order the client put them in this list.
                List<S7CommInfo> commInfo = messageBag.MessageData[0] as List<S7CommInfo>;
                if (yktClientHandler.HasLogin)
                {
                    // Only the first entry's device selects the server; all entries go to that
                    // handler.
                    MJNetDevice mjNetDevice = commInfo[0].Device as MJNetDevice;
                    OS_S7ServerHandler s7Handler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(mjNetDevice.IP);
                    if (s7Handler != null && s7Handler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), s7Handler.Device.Name, s7Handler.Device.ObjectType, s7Handler.Device.ID);
                    }

                    if (s7Handler != null && s7Handler.IsConnect)
                    {
                        // Each entry goes to the item callback with nextAction, and the final
                        // lambda is the completion step that sends the OK reply.
                        CommFunction.AsynForeachList<S7CommInfo>(
                            commInfo,
                            (item, nextAction) =>
                            {
                                s7Handler.Msg0x0000004CHandler(item, (resultCode, resultInfo) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // Advancing only after an OK result makes each write wait
                                        // for the one before it.
                                        nextAction();
                                    }
                                    else
                                    {
                                        // Trace: with three entries where the second fails, this
                                        // sends one reply with that code and does not call
                                        // nextAction, so the third entry is not started from here.
                                        yktClientHandler.SendRespondMessageBag(
                                            communicator, 
                                            rndMsgID, 
                                            resultCode, 
                                            messageBag.Head.OrderID,
                                            operatorLog);
                                    }
                                });
                            },

                        () =>
                        {
                            // The one OK reply for the whole list, with an empty data list.
                            yktClientHandler.SendRespondMessageBag(
                                communicator, 
                                rndMsgID,
                                YKTResultCode.OK, messageBag.Head.OrderID,
                                operatorLog, new List<object>());
                        });
                    }
                    else
                    {
                        // Sent when no handler is registered for the first entry's IP or it
                        // reports not connected.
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
