/*
 * Removes door authorizations of cards from access controllers on a client's request. The message
 * carries, per controller IP, a list of CardAuthorize records, each giving a card number and an
 * SDID whose values 1 to 4 map to Door1 to Door4. For each controller in turn, the handler reads
 * every listed card's current authorization from the device and clears the requested door bits. It
 * then deletes from the device the cards left with no doors and rewrites the cards that keep some,
 * removing stored records after each device call succeeds. Per-controller result codes gather in
 * resultCodeDic and return inside one OK response once the last controller is done; steps are
 * chained through CommFunction.AsynForeachList callbacks, so work moves on only when a step calls
 * its next action.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// Holds no fields; all per-request state lives in locals of ProcessMessageBag that its
    /// callbacks capture, so calls do not share data.
    /// </summary>
    public class MsgHandler_804038 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            // Request ID this processor answers; the responses it sends use 0x0904038, set in
            // ProcessMessageBag.
            get { return YKTMessageID.YKT_0x00804038; }
        }

        public override string Descript
        {
            // Looked up through LanguageManager under Comm_Key2038 on each read.
            get { return LanguageManager.GetString(CommKey.Comm_Key2038); }
        }

        /// <summary>
        /// Nothing is returned to the caller; the client hears back only through
        /// SendRespondMessageBag calls made inside the callbacks below.
        /// </summary>
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
        {

            // With a null communicator or messageBag the request is dropped and no response is
            // sent.
            if (communicator != null && messageBag != null)
            {
                // Every response of this handler, whether a failure or the final summary, goes out
                // under this ID together with the request's OrderID.
                var rndMsgID = 0x0904038;
                #region 解析参数判断是否正确
                // Keys are controller IPs; a list may hold several records for the same card, for
                // example one with SDID 1 and another with SDID 2.
                var cardAuthorizeDic = messageBag.MessageData[0] as Dictionary<string, List<CardAuthorize>>;
                // Filled by the per-controller batches and sent back as the payload of the final
                // OK response.
                var resultCodeDic = new Dictionary<string, YKTResultCode>();
                // A client that has not logged in gets no response at all.
                if (yktClientHandler.HasLogin)
                {

                    // Controllers are processed one after another; the completion action sends the
                    // summary only after the last IP calls nextAction.
                    CommFunction.AsynForeachList(cardAuthorizeDic.Select(c=>c.Key).ToList(),(ip, nextAction) =>
                    {
                        //解析参数
                        var getHandler = DeviceServerManager.Single.GetServerHander<BH804ServerHandler>(ip);
                        // Both the handler and its Device are checked because the log text reads
                        // the device's name, type and ID.
                        if (getHandler != null && getHandler.Device != null)
                        {
                            var sb = string.Empty;
                            // Records for 1001 (SDID 1), 1001 (SDID 2) and 1002 give "1001,1002,"
                            // here, trimmed below to "1001,1002".
                            var cardCodeList = cardAuthorizeDic[ip].Select(c => c.CardNo).Distinct().ToList();
                            cardCodeList.ForEach(c => { sb += string.Format("{0},", c); });
                            // The guard keeps an empty list from reaching Substring with a length
                            // of -1, which would throw.
                            if (!string.IsNullOrWhiteSpace(sb))
                            {
                                sb = sb.Substring(0, sb.Length - 1);
                            }
                            // The log line is written whenever the device is known, even when the
                            // controller turns out to be offline just after.
                            operatorLog.DetailContent += string.Format(LanguageManager.GetString(CommKey.Comm_Key2301),
                           getHandler.Device.Name, getHandler.Device.ObjectType, getHandler.Device.ID, sb);
                        }


                        // Only a connected handler is used; a missing or disconnected one ends in
                        // the DeviceOffline branch below.
                        if (getHandler != null && getHandler.IsConnect)
                        {
                            //根据卡号读取设备授权
                            var devAuthorizeDic = new Dictionary<string, AuthorizeCardInfo>();
                            // Groups the records by card number so that all SDIDs of a card are
                            // applied to the single authorization read from the device.
                            var removeAuthorizeDic = new Dictionary<string, List<CardAuthorize>>();
                            var cardCodeList = cardAuthorizeDic[ip].Select(c => c.CardNo).Distinct().ToList();
                            //一个卡号可能有多个授权 合并授权任务
                            foreach (var authorizeTmp in cardAuthorizeDic[ip])
                            {
                                if (!removeAuthorizeDic.ContainsKey(authorizeTmp.CardNo))
                                {
                                    removeAuthorizeDic.Add(authorizeTmp.CardNo,new List<CardAuthorize>() {authorizeTmp });
                                }
                                else
                                {
                                    removeAuthorizeDic[authorizeTmp.CardNo].Add(authorizeTmp);
                                }
                            }
                            // Each distinct card is read once before any change, so all removals
                            // for a card work from its current door mask.
                            CommFunction.AsynForeachList(cardCodeList, (card, nextAction2) =>
                            {
                                // On success authorize may be null; that card then stays out of
                                // devAuthorizeDic and neither device batch touches it. On failure
                                // the error response is sent and nextAction2 is not called, so
                                // later cards, this controller's batches and the summary do not
                                // run.
                                getHandler.Msg0xBL804059Handler(card, (resultCode, authorize) =>
                                {
                                    if (YKTResultCodeHelper.IsOK(resultCode))
                                    {
                                        if (authorize != null)
                                        {
                                            // Fills in a blank CardNo so the later batches, which
                                            // select and filter entries by CardNo, can still use
                                            // this one.
                                            if (string.IsNullOrWhiteSpace(authorize.CardNo))
                                            {
                                                authorize.CardNo = card;
                                            }
                                            // Add cannot meet a duplicate key here because
                                            // cardCodeList was made distinct.
                                            devAuthorizeDic.Add(card, authorize);
                                        }
                                        nextAction2.Invoke();
                                    }
                                    else
                                    {
                                        // Reports the device's own failure code to the client
                                        // rather than a generic one.
                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                            resultCode, messageBag.Head.OrderID, operatorLog);
                                    }
                                });
                            }, () =>
                            {
                                //修改授权
                                foreach (var keyPair in devAuthorizeDic)
                                {
                                    if (removeAuthorizeDic.ContainsKey(keyPair.Key))
                                    {
                                        // One SDID per stored record of this card; each clears one
                                        // door bit from the same mask.
                                        var sdidList = removeAuthorizeDic[keyPair.Key].Select(c => c.SDID).ToList();
                                        sdidList.ForEach(c =>
                                        {
                                            // A mask of Door1|Door2 with SDIDs 1 and 2 loses both
                                            // bits, while the same mask with SDID 1 alone keeps
                                            // Door2 and goes to the single-door batch.
                                            switch (c)
                                            {
                                                case 1:
                                                    keyPair.Value.Authorize &= ~OpenDoorAuthorize.Door1;

                                                    break;
                                                case 2:
                                                    keyPair.Value.Authorize &= ~OpenDoorAuthorize.Door2;
                                                    break;
                                                case 3:
                                                    keyPair.Value.Authorize &= ~OpenDoorAuthorize.Door3;
                                                    break;
                                                case 4:
                                                    keyPair.Value.Authorize &= ~OpenDoorAuthorize.Door4;
                                                    break;
                                                default:
                                                    keyPair.Value.Authorize &= ~OpenDoorAuthorize.None;
                                                    break;
                                            }
                                        });

                                    }
                                }
                                #region 区分单条 全部
                                // Cards whose mask now equals None have lost every door and are
                                // deleted from the device as a whole instead of being rewritten.
                                var removeAllList = devAuthorizeDic.Values.ToList().FindAll(c => c.Authorize == OpenDoorAuthorize.None).ToList();
                                var removeAllAction = (Action<string, List<AuthorizeCardInfo>, Action>)((storeIP, list, callback) =>
                                {
                                    // Sends the card numbers of removeAllList in one device call;
                                    // stored records are touched only when that call reports OK.
                                    getHandler.Msg0xBL804061Handler(removeAllList.Select(c => c.CardNo).ToList(), (resultCode) =>
                                    {
                                        if (YKTResultCodeHelper.IsOK(resultCode))
                                        {
                                            // After a successful device call, the stored records of
                                            // this controller are deleted, except those of the cards
                                            // left to the single-door batch.
                                            var cardAuthorizeList = cardAuthorizeDic[storeIP].FindAll(c => !devAuthorizeDic.Any(d => d.Key == c.CardNo && d.Value.Authorize != OpenDoorAuthorize.None));
                                            // Stored records are deleted one at a time; a failed
                                            // delete is only logged and the loop goes on, so the
                                            // device result, not the database result, reaches
                                            // resultCodeDic.
                                            CommFunction.AsynForeachList(cardAuthorizeList,
                                            (cardAuthorize, nextAction2) =>
                                            {
                                                CardAuthorize.RemoveCardAuthorize(cardAuthorize, dbOK =>
                                                {
                                                    if (!dbOK)
                                                    {
                                                        Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 名称：{0} 卡号：{1}",
                                                       cardAuthorize.PersonnelName, cardAuthorize.CardNo), LogLevel.Error);
                                                    }
                                                    nextAction2.Invoke();
                                                });
                                            },
                                            () =>
                                            {
                                                // The first result per controller is kept, except
                                                // that a failed single-door result replaces it when
                                                // both batches run.
                                                if (!resultCodeDic.ContainsKey(storeIP))
                                                {
                                                    resultCodeDic.Add(storeIP, resultCode);
                                                }
                                               callback.Invoke();
                                            });
                                        }
                                        else
                                        {
                                            // A failed whole-card delete is recorded if no result
                                            // exists yet, and callback still runs so the
                                            // single-door batch can follow.
                                            if (!resultCodeDic.ContainsKey(storeIP))
                                            {
                                                resultCodeDic.Add(storeIP, resultCode);
                                            }
                                            callback.Invoke();
                                        }
                                    });
                                });

                                // Cards still holding at least one door; they are written back to
                                // the device with their reduced mask.
                                var removeSingleList = devAuthorizeDic.Values.ToList().FindAll(c => c.Authorize != OpenDoorAuthorize.None).ToList();
                                var removeSingleAction = (Action<string, List<AuthorizeCardInfo>, Action>)((storeIP, list, callback) =>
                                {
                                    // Entries with a blank CardNo are left out of the device call.
                                    getHandler.Msg0xBL804060Handler(removeSingleList.FindAll(c => !string.IsNullOrWhiteSpace(c.CardNo)),
                                        (resultCode, errorList) =>
                                        {
                                            if (YKTResultCodeHelper.IsOK(resultCode))
                                            {
                                                // After success, every stored record sent for this
                                                // controller is deleted, including those of cards
                                                // handled by the whole-card batch.
                                                var cardAuthorizeList = cardAuthorizeDic[storeIP];
                                                CommFunction.AsynForeachList(cardAuthorizeList,
                                                (cardAuthorize, nextAction2) =>
                                                {
                                                    CardAuthorize.RemoveCardAuthorize(cardAuthorize, dbOK =>
                                                    {
                                                        if (!dbOK)
                                                        {
                                                            Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 名称：{0} 卡号：{1}",
                                                           cardAuthorize.PersonnelName, cardAuthorize.CardNo), LogLevel.Error);
                                                        }
                                                        nextAction2.Invoke();
                                                    });
                                                },
                                                () =>
                                                {
                                                    if (!resultCodeDic.ContainsKey(storeIP))
                                                    {
                                                        resultCodeDic.Add(storeIP, resultCode);
                                                    }
                                                    callback.Invoke();
                                                });
                                            }
                                            else
                                            {
                                                resultCodeDic[storeIP] = resultCode;
                                                callback.Invoke();
                                            }
                                        });
                                });
                                // When both kinds exist, the whole-card batch runs first and the
                                // single-door batch starts from its callback; nextAction is called
                                // only after the second finishes, which keeps controllers strictly
                                // sequential.
                                if (removeSingleList != null && removeSingleList.Count > 0 && removeAllList != null && removeAllList.Count > 0)
                                {
                                    //存在两种对象
                                    removeAllAction(ip, removeAllList, () =>
                                    {
                                        removeSingleAction(ip, removeSingleList, () =>
                                        {
                                            nextAction.Invoke();
                                        });
                                    });
                                }
                                else if (removeSingleList != null && removeSingleList.Count > 0)
                                {
                                    //只有一种类型的移除授权对象
                                    removeSingleAction(ip, removeSingleList, () =>
                                    {
                                        nextAction.Invoke();
                                    });
                                }
                                else if (removeAllList != null && removeAllList.Count > 0)
                                {
                                    removeAllAction(ip, removeAllList, () =>
                                    {
                                        nextAction.Invoke();
                                    });
                                }
                                else
                                {
                                    // Both lists are empty only when devAuthorizeDic is empty, so
                                    // no device call is made and this IP gets no entry in
                                    // resultCodeDic.
                                    nextAction.Invoke();
                                }
                                #endregion

                            });

                        }
                        else
                        {
                            // Sends a DeviceOffline response without calling nextAction, so
                            // the remaining controllers are not processed and the final summary is
                            // not sent.
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                              YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }, () =>
                    {
                        // The summary always carries OK as its own code; per-controller outcomes,
                        // failures included, appear only in the dictionary payload, and
                        // controllers with nothing to change have no entry.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultCodeDic });

                    });
                }

                #endregion


            }
        }
    }
}
