/*
 * Returns the stored attendance schedules for a list of PersonnelIDs sent by a logged-in client.
 * The IDs are joined into one IN clause and the query runs with a callback. Each row's Data blob
 * is read back into an AttendanceArrange, and the whole list is sent in the OK response. A query
 * failure yields DBError with no data.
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
	/// MsgHandler_0019.	 
	/// </summary>
	public class MsgHandler_0019 : BaseMessageBagProcessor
	{
		public override int MsgID
		{
			get { return 25; }
		}

		public override string Descript
		{
			get
			{   
				return LanguageManager.GetString(CommKey.Comm_Key2087);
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
			
			var rndMsgID = YKTMessageID.YKT_0x00010019;
			
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			
			// This list is the response payload on both the empty-request path and the query path,
			// so an OK response always carries a list, possibly empty.
			var M_AttendanceArrangeList = new List<AttendanceArrange>();
			
			var ids = string.Empty;
			var personnelIDList = (List<int>)messageBag.MessageData[0];
			
			// Each ID is appended with a trailing comma; for IDs 3 and 7 this builds "3,7,".
			personnelIDList.ForEach(delegate (int c)
			                        {
			                        	ids+=string.Format("{0},",c);
			                        });
			
			// An empty ID list skips the database and answers OK with the empty list, which also
			// avoids building an "in()" clause with nothing in it.
			if (ids.Length == 0)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
				                                       messageBag.Head.OrderID, operatorLog, new List<object>(){M_AttendanceArrangeList});
				return;
			}
			
			// Substring drops the last comma, so "3,7," becomes "in(3,7)"; a person with no stored
			// schedule simply adds no row.
			var sqlStr = string.Format("SELECT Data FROM AttendanceArrange where PersonnelID in({0})",ids.Substring(0,ids.Length-1));
			
			DBHandler.Single.DBService.ExcuteSqlQuery(sqlStr,  delegate(DataTable dataTable, Exception exception)
			                                         {
			                                         	if (exception == null)
			                                        {
				                                        foreach (DataRow dataRow in dataTable.Rows)
				                                        {
					                                        // offset restarts at 0 for every row because each
					                                        // row's blob is read on its own, from its first
					                                        // byte, into a new object.
					                                        var offset = 0;
					                                        var attendanceArrange = new AttendanceArrange();
					                                        var tempData = DBHelper.GetData<byte[]>(dataRow[0]);
					                                        attendanceArrange.Read(tempData, ref offset);
					                                        M_AttendanceArrangeList.Add(attendanceArrange);
				                                        }
				                                        yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK,
				                                                                               messageBag.Head.OrderID, operatorLog,new List<object>(){M_AttendanceArrangeList});
			                                        }
			                                        else
			                                        {
			                                        	// On a query error nothing collected so far is sent;
			                                        	// the response holds only the DBError code.
			                                        	yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DBError,
			                                                                       messageBag.Head.OrderID, operatorLog);
			                                        }
			                                        },false);
		}
	}
}
