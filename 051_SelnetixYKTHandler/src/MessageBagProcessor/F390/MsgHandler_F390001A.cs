/*
 * Handles a request that names one F390 controller and a set of integer user IDs. The session must
 * be logged in; the controller's server handler is then looked up, the operator log records the
 * device, and the ID set goes to Msg0x0000001AHandler. The client reply is sent from the handler's
 * callback and carries the result code plus one payload element, resultDic. When no connected
 * handler is found, a DeviceOffline reply is sent instead.
 */
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.F390
{
	/// <summary>
	/// 下位机控制机上传人员通行模式到管控终端
	/// </summary>
	/// <remarks>
	///  消息内容：
	///	 1	xs.dev_id  		Char[64] 		目标控制机编码
	///  2	HashSet&lt;int&gt;	HashSet&lt;int&gt;	用户ID集合 [人员记录ID]
	/// </remarks>
	public class MsgHandler_F390001A : BaseMessageBagProcessor
	{
		public override int MsgID => YKTMessageID.YKT_0x0390001A;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2178);

		/// <summary>
		/// 消息处理
		/// </summary>
		/// <param name="yktClientHandler">客户端处理对象</param>
		/// <param name="communicator">会话对象</param>
		/// <param name="messageBag">消息包</param>
		/// <param name="operatorLog">操作日志</param>
		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			if (communicator != null && messageBag != null)
			{
				int rndMsgID = 0x49001A;
				string machineNo = (string)messageBag.MessageData[0];
                // The cast requires a HashSet<int> at index 1; any other type throws
                // InvalidCastException before the login is checked.
                HashSet<int> userIDs = (HashSet<int>)messageBag.MessageData[1];
                // A session that has not logged in gets no reply of any kind.
                if (yktClientHandler.HasLogin)
				{
					F390ServerHandler serverHandler = DeviceServerManager.Single.GetServerHander<F390ServerHandler>(machineNo);

					if (serverHandler != null && serverHandler.Device != null)
					{
						operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHandler.Device.Name, serverHandler.Device.ObjectType, serverHandler.Device.ID);
					}

					//处理业务
					if (serverHandler != null && serverHandler.IsConnect)
					{
						serverHandler.Msg0x0000001AHandler(userIDs, (resultCode, resultDic) =>
						{
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { resultDic });
						});
					}
					else
					{
						//查找设备失败或者设备处于非连接状态
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
					}
				}
			}
		}
	}
}
