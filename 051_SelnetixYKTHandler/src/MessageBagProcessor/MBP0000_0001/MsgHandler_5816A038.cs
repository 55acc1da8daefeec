/*
 * Cancels card authorizations in bulk across several CU5816A controllers, keyed by controller IP.
 * For each IP in the request dictionary it looks up the device server handler, adds a log line
 * naming the device and its distinct card numbers, and sends those card numbers to a connected
 * device. When the device answers OK, each CardAuthorize for that IP is removed from the database
 * one at a time before the IP's result code is recorded; any other code is recorded at once. The
 * shared resultCodeDic gathers one code per IP and goes to the client in a single OK reply after
 * the loop completes.
 */
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
    /// <summary>
    /// 批量取消授权
    /// </summary>
    public class MsgHandler_5816A038 : BaseMessageBagProcessor
    {
        public override int MsgID
        {
            get
            {
                return 0x5816038;
            }
        }
        public override string Descript
        {
            get
            {
                return LanguageManager.GetString(CommKey.Comm_Key2038);
            }
        }
        public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, Selnetix.Comm.OperatorLog operatorLog)
        {
            if (communicator != null && messageBag != null)
            {
                // Reply message ID, used both for the per-device offline reply and for the final
                // aggregate reply.
                int rndMsgID = 0x6816038;
                // MessageData[0] is read as a map from each controller IP to the authorizations to
                // cancel on that controller.
                var cardAuthorizeDic = messageBag.MessageData[0] as Dictionary<string, List<DataStructure.CardAuthorize>>;

                // Result code per IP, filled from device callbacks and sent whole in the final
                // reply.
                var resultCodeDic = new Dictionary<string, YKTResultCode>();
                // When the client has not logged in, nothing is sent back.
                if (yktClientHandler.HasLogin)//判断是否已经登录
                {
                    var ipList = cardAuthorizeDic.Select(c => c.Key).ToList();
                    Selnetix.Comm.CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                    {
                        //查找指定IP服务器设备是否存在
                        var CU5816AServerHandler = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(ip);
                        //遍历的设备可能是离线，那么就默认失败
                        #region  日志
                        var cardNoList = cardAuthorizeDic[ip].Select(c => c.CardNo).Distinct().ToList();
                        if (CU5816AServerHandler != null && CU5816AServerHandler.Device != null)
                        {
                            var sb = string.Empty;
                            // Joins the card numbers with a trailing comma; for example cards 1001
                            // and 1002 give "1001,1002," before trimming.
                            cardNoList.ForEach(c => sb += $"{c},");
                            // Guards the trim, since with no card numbers sb stays empty and
                            // Substring(0, -1) would throw.
                            if (!string.IsNullOrWhiteSpace(sb))
                            {
                                sb = sb.Substring(0, sb.Length - 1);
                            }
                            // Uses += so every found device appends its own entry to the shared
                            // log detail.
                            operatorLog.DetailContent += string.Format(LanguageManager.GetString(CommKey.Comm_Key2301),
                                CU5816AServerHandler.Device.Name,
                                CU5816AServerHandler.Device.ObjectType,
                                CU5816AServerHandler.Device.ID,
                                sb
                                );
                        }
                        #endregion
                        if (CU5816AServerHandler != null && CU5816AServerHandler.IsConnect)//判断设备服务对象是否存在并且连接
                        {
                            // Only the distinct card numbers go to the device, while the database
                            // removal below walks every CardAuthorize entry listed for the IP.
                            CU5816AServerHandler.Msg0xCU5816037Handler(cardNoList, resultCode =>//设备连接事务操作发送数据给设备
                            {
                                if (YKTResultCodeHelper.IsOK(resultCode))
                                {
                                    //不需要删除内存授权列表，只删除数据库删除
                                    Selnetix.Comm.CommFunction.AsynForeachList(cardAuthorizeDic[ip], (cardAuthorize, nextAction2) =>
                                    {
                                        // Deletes records one by one; nextAction2 is called
                                        // whether or not the database call succeeded, so a failed
                                        // delete is only written to the log.
                                        DataStructure.CardAuthorize.RemoveCardAuthorizeV2(cardAuthorize, (dbOK) =>
                                        {
                                            if (!dbOK)
                                            {
                                                Selnetix.Comm.Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 名称：{0} 卡号：{1}", cardAuthorize.PersonnelName, cardAuthorize.CardNo));
                                            }
                                            nextAction2();
                                        });
                                    }, () =>
                                    {
                                        // The key check keeps Dictionary.Add from throwing if a
                                        // result for the same IP arrives twice.
                                        if (!resultCodeDic.ContainsKey(ip))
                                        {
                                            resultCodeDic.Add(ip, resultCode);
                                        }
                                        // The IP's result is recorded only after all its database
                                        // removals finish, and only then does the outer loop
                                        // continue.
                                        nextAction();
                                    });
                                }
                                else
                                {
                                    // A failed device result is recorded without touching the
                                    // database.
                                    if (!resultCodeDic.ContainsKey(ip))
                                    {
                                        resultCodeDic.Add(ip, resultCode);
                                    }
                                    nextAction();
                                }
                            });
                        }
                        else
                        {
                            yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
                        }

                    }, () =>
                    {
                        // The top-level code is OK; the outcome for each device is read from
                        // resultCodeDic.
                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { resultCodeDic });

                    });
                }
            }
        }
    }
}
