/*
 * Stores a batch of attendance schedules from a logged-in client, one schedule per person. For
 * each item it looks up any stored schedule for that PersonnelID, then asks the client handler for
 * the personnel object, and then inserts a new schedule or updates the stored one. Each database
 * step reports back through a callback, and the next item starts only from inside the last
 * successful callback. The client gets one response: OK once the list is done, or the first
 * DBError or PersonnelNoExist that stops the walk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;

using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	/// <summary>
	/// MsgHandler_0018.
	/// </summary>
	public class MsgHandler_0018 : BaseMessageBagProcessor
	{
		/// <summary>
		/// 24 is 0x18, the same value as the low part of the response ID chosen below.
		/// </summary>
		public override int MsgID
		{
			get { return 24; }
		}

		public override string Descript
		{
			get
			{
				    
				return LanguageManager.GetString(CommKey.Comm_Key2086);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
		                                       YKTMessageBag messageBag,
		                                       OperatorLog operatorLog)
		{
			// Without a communicator or a message there is nowhere to reply and nothing to read,
			// so the handler exits without sending any response.
			if ((communicator == null) || (messageBag == null))
			{
				return;
			}
			
			// Every response from this handler, success or failure, is sent under this ID together
			// with the request's OrderID, so the client can match it to its request.
			var rndMsgID = YKTMessageID.YKT_0x00010018;
			
			// A client that has not logged in gets no reply, and no database work is started.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			
			
			// The first element is expected to be a List<AttendanceArrange>; the as cast turns any
			// other type into null instead of throwing here.
			var dataList = messageBag.MessageData[0] as List<AttendanceArrange>;
			
				
			// 遍历更新对象列表
			CommFunction.AsynForeachList(dataList, delegate(AttendanceArrange item, Action nextAction)
			                             {
			                             // This lookup by PersonnelID decides between Insert and
			                             // Update further down: a null schedule means nothing is
			                             // stored yet for that person.
			                             AttendanceArrange.GetAttendanceArrange(item.PersonnelID, delegate(bool result, AttendanceArrange attendanceArrange)
                                        {
                                        	if(result)
                                        	{
                                        		// The personnel record must exist before a schedule
                                        		// can be stored for it. If it does not,
                                        		// PersonnelNoExist is sent.
                                        		yktClientHandler.GetObject(new IdentityGUID(ObjectType.Personnel,item.PersonnelID),delegate(YKTResultCode getResult,BaseObject getPersonnel)
											                	    {
											                	    	if(getPersonnel!=null)
											                	    	{		                	    	
                                                                            // Example: for items for persons 5 and 9, where only
                                                                            // 5 already has a schedule, this gives an Update for
                                                                            // 5 and an Insert for 9; sending the same list again
                                                                            // takes the Update branch for both.
                                                                            if(attendanceArrange == null)
                                                                            {
                                                                                item.Insert(delegate(bool resultInset, string errorStr)
                                                                                {
                                                                                    if (resultInset)
                                                                                    {
                                                                                        // Only a successful write calls nextAction, which
                                                                                        // moves the walk to the next item or, after the
                                                                                        // last, to the OK delegate.
                                                                                        nextAction.Invoke();
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // On a failed insert the walk stops here: DBError is
                                                                                        // sent and nextAction is not called, so earlier
                                                                                        // items stay written and later ones are never tried.
                                                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                                            YKTResultCode.DBError,
                                                                                            messageBag.Head.OrderID, operatorLog);
                                                                                    }
                                                                                }); 
                                                                            }else
                                                                            {
                                                                                item.Update(delegate(bool resultInset, string errorStr)
                                                                                {
                                                                                    if (resultInset)
                                                                                    {
                                                                                        nextAction.Invoke();
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                                                            YKTResultCode.DBError,
                                                                                            messageBag.Head.OrderID, operatorLog);
                                                                                    }
                                                                                });
                                                                            }                                     	    		
											                	    		
											                	    	}
											                	    	else
											                	    	{
											                	    		yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
											                		                                               YKTResultCode.PersonnelNoExist,
											                		                                               messageBag.Head.OrderID, operatorLog);
											                	    	}
											                	    });
                                        	}else
                                        	{
                                        		// A false result means the schedule lookup itself
                                        		// failed, so it is reported as DBError and is not
                                        		// treated as a missing schedule.
                                        		yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                        YKTResultCode.DBError,
                                                        messageBag.Head.OrderID, operatorLog);
                                        	}
                                        });                                 
			                             },
			                             delegate
			                             {
			                             	// Reached when the walk finishes; this OK response
			                             	// carries only the result code and no data.
			                             	yktClientHandler.SendRespondMessageBag(communicator, rndMsgID,
                                                               YKTResultCode.OK, messageBag.Head.OrderID,
                                                               operatorLog);
			                             });
		}
	}
}
