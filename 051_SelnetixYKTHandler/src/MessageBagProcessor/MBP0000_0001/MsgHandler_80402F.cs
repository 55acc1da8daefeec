/*
 * Pushes one change to several BH804 servers in turn, with each entry pairing a server IP with the
 * doors meant for it. Each step finds the handler for the IP, logs its device, and calls
 * Msg0xBL804050Handler with the shared flag, main device and main door plus that entry's doors. A
 * step moves on only when the server's code passes IsOK. Otherwise it replies with the failure or
 * with DeviceOffline. The OK reply is sent only by the completion action, and every reply carries
 * ID 9453615 and the request's OrderID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.HCC;
using Selnetix.Http;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// MsgID:80402F门禁服务器下移多个权限
    /// </summary>
    public class MsgHandler_80402F : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            // Request ID returned by MsgID; the replies below are tagged with rndMsgID instead.
            get { return 8405039; }
        }
        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get { return LanguageManager.GetString(CommKey.Comm_Key2029); }
        }
        /// <summary>
        /// 消息包处理
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        /// <param name="operatorLog"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            // A null communicator or message bag leaves nothing to reply with, so the method exits
            // without a response.
            if (communicator == null || messageBag == null)
            {
                return;
            }
            // Reply ID used by the per-server failure replies and by the final OK reply alike.
            const int rndMsgID = 9453615;

            // These two reads are direct casts and throw on a different type, while the as casts
            // on slots 1 and 3 return null instead.
            var isAdd = (bool)messageBag.MessageData[0];
            var mainDev = messageBag.MessageData[1] as BHCommDevice;//当前控制器设备
            var mainDoor = (IdentityGUID)messageBag.MessageData[2];//当前控制器门号
            var list = messageBag.MessageData[3] as Dictionary<string, List<BHCommDoor>>;//门禁门号

            // Checked after the payload is read; a client that is not logged in receives no reply.
            if (!yktClientHandler.HasLogin)
            {
                return;
            }

            // The pairs are copied into a List because AsynForeachList is invoked on that list.
            var keyValuePairLst = list.ToList();//服务器IP: 门列表

            // Step run for one IP and doors pair, given a continuation. It calls nextAction only
            // when the server reports success; an offline server or a failure code produces a
            // reply instead. For example, with IPs A, B, C where B returns a failure, A's success
            // calls nextAction, and B's step sends B's code without calling it.
            Action<KeyValuePair<string, List<BHCommDoor>>, Action> action = (item, nextAction) =>
            {
                var server = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(item.Key);
                if (server != null && server.Device != null)
                {
                    // Reassigned on every step, so the log ends up holding the last server looked
                    // up that had a Device; with A and B both known, it describes B.
                    operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                        server.Device.Name, server.Device.ObjectType, server.Device.ID);
                }

                // The DeviceOffline branch is taken both for a missing handler and for one whose
                // IsConnect is false.
                if (server != null && server.IsConnect)
                {
                    // Every server receives the same isAdd, mainDev and mainDoor; only the door
                    // list comes from this entry.
                    server.Msg0xBL804050Handler(isAdd, mainDev, mainDoor, item.Value, resultCode =>
                                                                                           {
                                                                                               if (YKTResultCodeHelper.IsOK(resultCode))
                                                                                               {
                                                                                                   nextAction();
                                                                                               }
                                                                                               else
                                                                                               {
                                                                                                   // Forwards the server's rejected code unchanged,
                                                                                                   // without a data list, and nextAction is not called
                                                                                                   // from this branch.
                                                                                                   yktClientHandler.SendRespondMessageBag(communicator,
                                                                                                                                          rndMsgID,
                                                                                                                                          resultCode,
                                                                                                                                          messageBag.
                                                                                                                                              Head.
                                                                                                                                              OrderID,
                                                                                                                                          operatorLog);
                                                                                               }
                                                                                           });
                }
                else
                {
                    // Sent from inside the step without calling nextAction, so this step does not
                    // continue to the next entry.
                    yktClientHandler.SendRespondMessageBag(communicator,
                                                                                                               rndMsgID,
                                                                                                               YKTResultCode.
                                                                                                                   DeviceOffline,
                                                                                                               messageBag.
                                                                                                                   Head.
                                                                                                                   OrderID,
                                                                                                               operatorLog);
                }
            };
            // Final action handed to AsynForeachList. It is the only OK reply in this method, and
            // the only one carrying the empty data list.
            Action next = () =>
                          yktClientHandler.SendRespondMessageBag(communicator,
                                                                 rndMsgID, YKTResultCode.OK,
                                                                 messageBag.
                                                                     Head.
                                                                     OrderID,
                                                                 operatorLog, new List<object>());//下发完毕
            // Starts the per-entry walk, with next as the closing continuation.
            keyValuePairLst.AsynForeachList(action, next);
        }
    }
}
