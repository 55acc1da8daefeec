/*
 * Applies a client's add, modify or delete command to a batch of leave records. The command picks
 * one of three branches that walk the records in the same pattern: call Insert, Update or Delete
 * on the item, and on success go on with the next one. Every branch ends in one response under the
 * same ID and OrderID: OK with an empty payload, or DBError after the reason is logged.
 */
using System;
using System.Collections.Generic;
using Selnetix.DataStructure;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;

using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	/// <summary>
	/// MsgHandler_001B.
	/// </summary>
	public class MsgHandler_001B : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			// 27 is 0x1B, the same value as the low part of the response ID used below.
			get { return 27; }
		}

		public override string Descript
		{
			get
			{
				    
				return LanguageManager.GetString(CommKey.Comm_Key2089);
			}
		}

		/// <summary>
		/// Creates, modifies or deletes leave records according to the command in the first element
		/// of MessageData. The second element holds the records. Items are processed one at a time,
		/// and the first failure ends processing with DBError.
		/// </summary>
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
		                                       YKTMessageBag messageBag,
		                                       OperatorLog operatorLog)
		{
			if ((communicator == null) || (messageBag == null))
			{
				return;
			}
			
			var rndMsgID = YKTMessageID.YKT_0x0001001B;
			
			if (!yktClientHandler.HasLogin)
			{
				// A client that has not logged in gets no reply, and no record is touched.
				return;
			}
			
			
			var messageData = messageBag.MessageData;
			// The first element is cast to CmdType, and the switch below picks the branch from it.
			var cmd = (CmdType)messageData[0];
			// Every branch uses this list; the as cast gives null if the second element is not a
			// List<AskForLeaveRecord>.
			var records = messageData[1] as List<AskForLeaveRecord>;
			//添加
			switch (cmd)
			{
				case CmdType.Add:
					{
						CommFunction.AsynForeachList(records, delegate(AskForLeaveRecord item, Action nextAction)
	                  {	                  	
	                  	item.Insert(delegate(bool isOK, string errorStr)
	                  	            {
	                  	            	if (!isOK)
				                        {
					                        // errorStr is kept only in the server log as a
					                        // warning; the client receives just the DBError code.
					                        Log.WriteLog(string.Format("添加 请假记录失败 原因：{0}", errorStr), LogLevel.Warn);
					                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
					                                                               YKTResultCode.DBError,
					                                                               messageBag.Head.OrderID, operatorLog);
					                        // Returning without nextAction ends the walk, so
					                        // records before this one stay inserted and the OK
					                        // from the final delegate is not sent.
					                        return;
				                        }
				
				                        nextAction();
	                  	            });                  	                  	
	                  
	                  	                  
	                  }, delegate
							           {
							              // OK carries an empty list rather than no payload, as in
							              // the other two branches.
							              yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
							                                                             YKTResultCode.OK,
							                                                             messageBag.Head.OrderID, operatorLog,new List<object>());
							           });	
					}
					return;
				//修改
				case CmdType.Modify:
					{
						// 遍历修改对象列表
	              	CommFunction.AsynForeachList(records, delegate(AskForLeaveRecord item, Action nextAction)
	              	                             {
	              	                             	item.Update(delegate(bool isOK, string errorStr)
				               	          {
				               	          	if (!isOK)
				               	          	{
				               	          		Log.WriteLog(string.Format("修改 请假记录失败 原因：{0}", errorStr), LogLevel.Warn);
						                        // Failure handling matches Create: the error is
						                        // logged, DBError is sent, and later records
						                        // are left unprocessed.
						                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
						                                                               YKTResultCode.DBError,
						                                                               messageBag.Head.OrderID, operatorLog);
						                        return;
				               	          	}
				
						                        // Reached only when Update succeeded; it continues
						                        // to the next record or, after the last one, to the
						                        // OK delegate.
						                        nextAction();
				               	          });
	              	                             	
	              	                             }, delegate
							              {
							              	yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
							                                                             YKTResultCode.OK,
							                                                             messageBag.Head.OrderID, operatorLog,new List<object>());
							              });
					}
					return;
				//删除
				case CmdType.Delete:
					{
						// 遍历删除对象列表
	              	CommFunction.AsynForeachList(records, delegate(AskForLeaveRecord item, Action nextAction)
	              	                             {
	              	                             	// This is the same walk as in the other branches,
	              	                             	// but each step removes the record; a failure leaves
	              	                             	// the earlier records already deleted.
	              	                             	item.Delete(delegate(bool isOK, string errorStr)
				               	          	{
				               	          		if (!isOK)
				               	          		{
				               	          			Log.WriteLog(string.Format("删除 请假记录失败 原因：{0}", errorStr), LogLevel.Warn);
						                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
						                                                               YKTResultCode.DBError,
						                                                               messageBag.Head.OrderID, operatorLog);
						                        		return;
				               	          		}
				
						                        nextAction();
				               	          	});
	              	                             }, delegate
							              {
							              	yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
							                                                             YKTResultCode.OK,
							                                                             messageBag.Head.OrderID, operatorLog,new List<object>());
							              });
					}
					return;
				// Any command other than Add, Modify or Delete returns without a response, so the
				// client receives nothing for it.
				default:
					return;
			}
		}
	}
}
