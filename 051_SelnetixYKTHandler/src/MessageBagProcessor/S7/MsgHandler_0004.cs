/*
 * Writes card authorisations to several devices in one request and replies once with a per-IP
 * summary. The request's first item maps device IPs to lists of CardAuthorize, and
 * CommFunction.AsynForeachList walks those IPs. For a connected device, each card is sent by a
 * command chosen from its card type, and then every card of that IP is stored through
 * CardAuthorize.AddCardAuthorize. resultDic records a result code and the failed cards for each
 * IP. It is shared by all the nested callbacks and becomes the only payload when the outer walk
 * completes. A client that has not logged in gets no reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.S7.Struct;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
    public class MsgHandler_0004 : BaseMessageBagProcessor
    {
        /// <summary>
        /// 消息ID
        /// </summary>
        public override int MsgID
        {
            get
            {
                return 0x00060204;
            }
        }

        /// <summary>
        /// 描述
        /// </summary>
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2201);
            }
        }

        /// <summary>
        /// 处理消息
        /// </summary>
        /// <param name="yktClientHandler"></param>
        /// <param name="communicator"></param>
        /// <param name="messageBag"></param>
        /// <param name="operatorLog"></param>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                int rndMsgID = 0x00070204;
                // Keys are device IPs and each value lists the cards for that device. The same
                // list object is read again by the database pass and, for an offline device,
                // reused as its failure list.
                Dictionary<string, List<CardAuthorize>> authorizeDic = messageBag.MessageData[0] as Dictionary<string, List<CardAuthorize>>;
                // Item1 is the IP's status and Item2 holds its failed cards. For a connected
                // device Item1 stays OK even when cards fail, because a Tuple cannot be changed
                // after creation; only Item2 grows.
                Dictionary<String, Tuple<YKTResultCode, List<CardAuthorize>>> resultDic = new Dictionary<string, Tuple<YKTResultCode, List<CardAuthorize>>>();
                if (yktClientHandler.HasLogin)
                {
                    // These are the keys of the request dictionary; the body looks each key up
                    // again to get its card list.
                    List<string> ipList = authorizeDic.Select(c => c.Key).ToList();
                    // The body receives the current IP and a continuation. Each path through the
                    // body calls nextAction once: the offline path does so directly, and the
                    // connected path does so after the card walk and the database walk finish.
                    Selnetix.Comm.CommFunction.AsynForeachList<string>(ipList, (ip, nextAction) => 
                                    {
                                        List<CardAuthorize> cardAuthorizeList = authorizeDic[ip];
                                        // Each IP is resolved to its own handler, so one offline
                                        // device only affects its own entry while the walk still
                                        // reaches the other IPs.
                                        OS_S7ServerHandler getHandler = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(ip);
                                        if (getHandler != null && getHandler.Device != null)
                                        {
                                            // This runs for every IP with a known device, so after
                                            // the walk the log detail names the last such device
                                            // rather than all of them.
                                            operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989),
                                                                                    getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID);
                                        }
                                        if (getHandler != null && getHandler.IsConnect)
                                        {
                                           
                                            // Each card's command callback, or the default branch,
                                            // calls nextAction2 to hand on to the next card. When
                                            // the card walk completes, the database pass below
                                            // runs.
                                            Selnetix.Comm.CommFunction.AsynForeachList(cardAuthorizeList, (authorizeInfo, nextAction2) => 
                                            {
                                                // The card type is taken from each permission, so
                                                // every permission is written with its own command.
                                                UserCardTypeS7 authorizeType = (UserCardTypeS7)(authorizeInfo.AuthorizeParams as S7AuthorizeParamsInfo).AuthorizeType;
                                                // One failure list per IP is stored in resultDic and
                                                // shared by every card for that IP.
                                                if (!resultDic.ContainsKey(ip))
                                                {
                                                    // The entry is created on the first card, so an IP
                                                    // whose card list is empty gets no entry from this
                                                    // path.
                                                    resultDic.Add(ip, new Tuple<YKTResultCode, List<CardAuthorize>>(YKTResultCode.OK, new List<CardAuthorize>()));
                                                }
                                                List<CardAuthorize> resultList = resultDic[ip].Item2;
                                                // With the 10 ms pause after the switch, each card
                                                // blocks the running thread for at least 15 ms. For
                                                // example, 200 cards for one IP add at least 3 s
                                                // before the database pass.
                                                System.Threading.Thread.Sleep(5);
                                                switch (authorizeType)
                                                {
                                                    case UserCardTypeS7.Main:
                                                        getHandler.Msg0x00000020Handler(authorizeInfo, (resultCode) => 
                                                        {
                                                            if (YKTResultCodeHelper.IsError(resultCode))
                                                            {
                                                                // Only codes that IsError accepts put the card on
                                                                // the failure list for this IP.
                                                                resultList.Add(authorizeInfo);
                                                            }
                                                            nextAction2();
                                                        });
                                                        break;
                                                    case UserCardTypeS7.User:
                                                        getHandler.Msg0x00000021Handler(authorizeInfo, (resultCode) => 
                                                        {
                                                            if (YKTResultCodeHelper.IsError(resultCode))
                                                            {
                                                                resultList.Add(authorizeInfo);
                                                            }
                                                            nextAction2();
                                                        });
                                                        break;
                                                    case UserCardTypeS7.NumOfTime:
                                                        getHandler.Msg0x00000022Handler(authorizeInfo, (resultCode) => 
                                                        {
                                                            if (YKTResultCodeHelper.IsError(resultCode))
                                                            {
                                                                resultList.Add(authorizeInfo);
                                                            }
                                                            nextAction2();
                                                        });
                                                        break;
                                                    // An unrecognised card type is skipped and the loop
                                                    // moves on to the next card.
                                                    default:
                                                        nextAction2();
                                                        break;
                                                }
                                                System.Threading.Thread.Sleep(10);
                                            }, () => 
                                            {
                                                // This pass runs after all cards of this IP were
                                                // sent. It stores every card in authorizeDic[ip],
                                                // including those the device rejected; the failure
                                                // list goes only into the reply.
                                                Selnetix.Comm.CommFunction.AsynForeachList(authorizeDic[ip],
                                                    (tmpAuthorize, nextAction3) => 
                                                    {
                                                        CardAuthorize.AddCardAuthorize(tmpAuthorize, (dbOK) => 
                                                        {
                                                            if (!dbOK)
                                                            {
                                                                // A database failure is only logged with the
                                                                // person's name and card number. It changes nothing
                                                                // in resultDic and the walk continues.
                                                                Selnetix.Comm.Log.WriteLog(string.Format("添加/更新人员授权失败 人员：{0} 卡号：{1}", tmpAuthorize.PersonnelName,
                                                                                                                                             tmpAuthorize.CardNo));
                                                            }
                                                            nextAction3();
                                                        });
                                                    }, () => 
                                                    {
                                                        nextAction();
                                                    });
                                            });
                                            // Returning here keeps the nextAction call below from
                                            // also running. For a connected device, the completion
                                            // of the database walk is what advances to the next
                                            // IP.
                                            return;
                                        }
                                        else
                                        {
                                            if (!resultDic.ContainsKey(ip))
                                            {
                                                // An unreachable device reports DeviceOffline with
                                                // its whole card list as failures, and none of those
                                                // cards go through the database pass.
                                                resultDic.Add(ip, new Tuple<YKTResultCode, List<CardAuthorize>>(YKTResultCode.DeviceOffline, cardAuthorizeList));
                                            }
                                        }
                                        nextAction();
                                    }, () => 
                                    {
                                        // The top-level code is always OK, so callers must read
                                        // per-IP outcomes from resultDic. Example: IP A is
                                        // connected with one failing card and IP B is offline. The
                                        // result is A → (OK, [that card]) and B → (DeviceOffline,
                                        // all of B's cards).
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog,
                                                new List<object> { resultDic }, 0);
                                    });
                }
            }
        }
    }
}
