/*
 * Writes a set of S7 communication entries to a server one at a time, after topping the set up so
 * that every group from 48 to 55 is present. ProcessMessageBag takes a list of S7CommInfo from the
 * first data slot, uses the first entry's device IP to find the server handler, and appends
 * default entries for absent groups. CommFunction.AsynForeachList then hands each entry to
 * Msg0x00000040Handler; this code calls nextAction only on an OK result. A completion callback
 * sends a single OK reply, while a failing entry sends a reply with its code instead.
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
    /// 2.7.10 下载S7服务器通信参数总轮询次数
    /// </summary>
    public class MsgHandler_000B : BaseMessageBagProcessor
    {
        #region BaseMessageBagProcessor Members

        /// <summary>
        /// Reply ID 0x0007020B below shares all but the second-highest byte with this value.
        /// </summary>
        public override int MsgID
        {
            get { return 0x0006020B; }
        }

        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2208); }
        }

        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x0007020B;
                // This is the request's own list, so the default entries appended below change it
                // in place.
                List<S7CommInfo> commInfoList = messageBag.MessageData[0] as List<S7CommInfo>;
                if (yktClientHandler.HasLogin)
                {
                    // Only the first entry's device chooses the server; every entry, added ones
                    // included, goes to that one handler.
                    MJNetDevice mjNetDevice = commInfoList[0].Device as MJNetDevice;
                    OS_S7ServerHandler s7Handler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(mjNetDevice.IP);
                    if (s7Handler != null && s7Handler.Device != null)
                    {
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), s7Handler.Device.Name, s7Handler.Device.ObjectType, s7Handler.Device.ID);
                    }

                    if (s7Handler != null && s7Handler.IsConnect)
                    {
                        // Group values that must each be present before anything is sent.
                        List<int> carTypes = new List<int>() { 48, 49, 50, 51, 52, 53, 54, 55 };
                        carTypes.ForEach(c =>
                        {
                            // Find returns only the first match, so duplicate groups sent by the
                            // client all stay, as do groups outside this set.
                            S7CommInfo find = commInfoList.Find(d => d.Group == c);
                            if (find == null)
                            {
                                // Default entry: only StartTime, EndTime (both DateTime.MinValue)
                                // and Group are set. Example: a request holding groups 48 and 50
                                // gets six entries appended, so the send order is 48, 50, 49, 51,
                                // 52, 53, 54, 55.
                                find = new S7CommInfo();
                                find.StartTime = DateTime.MinValue;
                                find.EndTime = DateTime.MinValue;
                                find.Group = c;
                                commInfoList.Add(find);
                            }
                        });

                        // Each entry goes to the item callback together with nextAction, and the
                        // final lambda is the completion step that sends the OK reply.
                        CommFunction.AsynForeachList<S7CommInfo>(
                            commInfoList,
                            (item, nextAction) =>
                            {
                                s7Handler.Msg0x00000040Handler(item, (resultCode, resultInfo) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        // Calling nextAction only after an OK result ties each
                                        // write to the success of the one before it.
                                        nextAction();
                                    }
                                    else
                                    {
                                        // nextAction is not called here, so this path does not
                                        // move on to the remaining entries.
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
                            // The single OK reply for the whole set, with an empty data list.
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
                        // reports not connected; nothing is written then.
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
