/*
 * Forwards an event user ID, a time value and a selector for one F390 controller to its device
 * handler, and answers the client with the result code alone. The three values go unchanged, in
 * that order, to Msg0x00000023Handler. This happens once the session is logged in and a connected
 * handler is found. Otherwise a DeviceOffline reply is sent, or no reply at all if the session is
 * not logged in.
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
	/// 下层控制机上传数据记录到管控终端
	/// </summary>
	/// <remarks>
	///  消息内容：
	///	 1	xs.dev_id  				Char[32] 		目标控制机编码
	/// </remarks>
	public class MsgHandler_F3900023 : BaseMessageBagProcessor
	{
		public override int MsgID => YKTMessageID.YKT_0x03900023;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2187);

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
				int rndMsgID = 0x490023;
				string machineNo = (string)messageBag.MessageData[0];
				string eventUserID = (string)messageBag.MessageData[1];
				int procTime = (int)messageBag.MessageData[2];
				// All four casts run before the login check, so a malformed bag throws even when
				// the session has not logged in.
				int selector = (int)messageBag.MessageData[3];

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
						serverHandler.Msg0x00000023Handler(eventUserID, procTime, selector, (resultCode) =>
						{
							// Success and failure both come back through this callback, and the
							// payload list is empty, so only resultCode tells the client the
							// outcome.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>());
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
