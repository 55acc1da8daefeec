/*
 * Deletes the attendance schedules of the PersonnelIDs sent by a logged-in client with a single
 * DELETE over an IN clause. On success, or when the list is empty, the same ID list is sent back
 * in the OK response. A database error yields DBError with no data.
 */
using System;
using System.Collections.Generic;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Protocol;

using Selnetix.Language;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	/// <summary>
	/// MsgHandler_001A.	 
	/// </summary>
	public class MsgHandler_001A : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 26; }
		}

		public override string Descript
		{
			get
			{   
				return LanguageManager.GetString(CommKey.Comm_Key2088);
			}
		}

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator,
		                                       YKTMessageBag messageBag,
		                                       OperatorLog operatorLog)
		{
			if ((communicator == null) || (messageBag == null))
			{
				return;
			}
			
			var rndMsgID = YKTMessageID.YKT_0x0001001A;

			
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			
			var ids = string.Empty;
			// This list is both the input to the DELETE and the payload echoed back on OK.
			var personnelIDList = messageBag.MessageData[0] as List<int>;
			personnelIDList.ForEach(delegate (int c)
			                        {
			                        	ids+=string.Format("{0},",c);
			                        });
			// An empty list sends OK with that empty list and runs no SQL, since trimming the
			// trailing comma needs at least one ID.
			if (ids.Length == 0)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
				                                       messageBag.Head.OrderID, operatorLog, new List<object>(){personnelIDList});
				return;
			}
			// For IDs 4 and 8 this runs the DELETE with "in(4,8)"; an ID with no stored schedule
			// is simply not matched and does not cause an error.
			var sqlStr = string.Format("DELETE FROM AttendanceArrange where PersonnelID in({0})",ids.Substring(0,ids.Length-1));
			
			DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlStr, delegate(int dataTable, Exception exception)
			                                           {
			                                             	if (exception == null)
			                                           	{
			                                           		// The affected-row count passed to the callback is
			                                           		// not checked, so OK is sent even when no row was
			                                           		// deleted.
			                                           		yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
		                                                       messageBag.Head.OrderID, operatorLog,new List<object>(){personnelIDList});
			                                           	}
			                                           	else
			                                           	{
			                                           		yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
			                                                                       messageBag.Head.OrderID, operatorLog);
			                                           	}
			                                           },false);
		}
	}
}
