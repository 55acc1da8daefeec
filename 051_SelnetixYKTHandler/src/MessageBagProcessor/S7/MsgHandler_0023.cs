/*
 * Processes a batch of CardAuthorize lists keyed by controller IP. For each IP it looks up the S7
 * server handler and passes that IP's list to Msg0x00000028Handler. It then calls
 * CardAuthorize.RemoveCardAuthorize for every card the device did not report back as failed. Each
 * IP ends with one code in allErrorList (OK, OperatorFaild or DeviceOffline), and after the last
 * IP a single reply carries that dictionary. Both loops run through CommFunction.AsynForeachList,
 * and every path shown calls its continuation, nextAction or nextAction2, exactly once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selnetix.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Handler.MessageBagProcessor.S7
{
	public class MsgHandler_0023 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			 get{ return 393763;}
		}
		public override string Descript
		{
            get { return LanguageManager.GetString(CommKey.Comm_Key2229); }
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (null == communicator || null == messageBag)
			{
				return;
			}

            int rndMsgID = 459299;
            // Maps each IP to the cards for that controller; allErrorList collects one result code
            // per IP and is the only payload of the final reply.
            Dictionary<string, List<CardAuthorize>> cardAuthorizeDic = messageBag.MessageData[0] as Dictionary<string, List<CardAuthorize>>;
            Dictionary<string, YKTResultCode> allErrorList = new Dictionary<string, YKTResultCode>();
            if (yktClientHandler.HasLogin)
            {  
                // The IP list is taken from the dictionary's own keys, so each
                // cardAuthorizeDic[ip] lookup below uses a key that came from the dictionary.
                List<string> ipList = cardAuthorizeDic.Select(c => c.Key).ToList();
                CommFunction.AsynForeachList(ipList, (ip, nextAction) =>
                {
                    OS_S7ServerHandler devServerHander = DeviceServerManager.Single.GetServerHander<OS_S7ServerHandler>(ip);
                    if (devServerHander != null && devServerHander.Device != null)
                    {
                        // Overwritten per IP, so after the loop the log names the last controller
                        // whose handler had a device.
                        operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), devServerHander.Device.Name, devServerHander.Device.ObjectType, devServerHander.Device.ID);
                    }

                    if (devServerHander != null && devServerHander.IsConnect)
                    {
                        devServerHander.Msg0x00000028Handler(cardAuthorizeDic[ip], errorList =>
                        {
                            CommFunction.AsynForeachList(cardAuthorizeDic[ip], (cardAuthorize, nextAction2) => 
                            {                                
                                // A card counts as failed when errorList holds an entry with the
                                // same CardNo, and failed cards are skipped; e.g. if card 1001 is
                                // in errorList, RemoveCardAuthorize is called for every other card
                                // in the list but not for 1001.
                                CardAuthorize removeCardAuthorize = errorList.Find(c => c.CardNo == cardAuthorize.CardNo);
                                if (null == removeCardAuthorize)
                                {
                                    CardAuthorize.RemoveCardAuthorize(cardAuthorize, (dbOK) =>
                                    {
                                        if (!dbOK)
                                        {
                                            // A storage failure is only logged, with the person's
                                            // name and card number; it does not change the code
                                            // recorded for the IP.
                                            Log.WriteLog(string.Format("移除授权时删除数据库授权对象记录失败 名称：{0} 卡号：{1}", cardAuthorize.PersonnelName, cardAuthorize.CardNo));
                                        }
                                        nextAction2();
                                    });
                                }
                                else
                                {
                                    nextAction2();
                                }
                            }, () => 
                            {
                                if (!allErrorList.ContainsKey(ip))
                                {
                                    // Any device-side failure marks the whole IP as a partial
                                    // failure, e.g. 1 failed card out of 10 gives
                                    // OperatorFaild.
                                    YKTResultCode errorCode = errorList.Count > 0? YKTResultCode.OperatorFaild : YKTResultCode.OK;
                                    allErrorList.Add(ip, errorCode);
                                }                                
                                nextAction();
                            });
                        });
                    }
                    else
                    {
                        // Offline or unknown controllers get DeviceOffline without any card being
                        // sent or removed.
                        if (!allErrorList.ContainsKey(ip))
                        {
                            allErrorList.Add(ip, YKTResultCode.DeviceOffline);
                        }
                        nextAction();
                    }
                }, () =>
                {
                    // The top-level code is always OK; per-controller outcomes are in
                    // allErrorList.
                    yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { allErrorList });
                });
            }
		}
	}
}
