/*
 * Requests the server address settings held by one F390 controller and returns them to the client.
 * Only the controller code is read from the message. After the login check, the matching handler
 * is looked up, the operator log names the device, and Msg0x00000022Handler is called. Its
 * callback receives the result code, the address, the port and the mode.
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
	/// 客户端控制机上传服务器IP地址
	/// </summary>
	/// <remarks>
	///  消息内容：
	///	 1	xs.dev_id  				Char[32] 		目标控制机编码
	/// </remarks>
	public class MsgHandler_F3900022 : BaseMessageBagProcessor
	{
		public override int MsgID => YKTMessageID.YKT_0x03900022;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2186);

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
				int rndMsgID = 0x490022;
				string machineNo = (string)messageBag.MessageData[0];
				// A session that has not logged in gets no reply at all.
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
						serverHandler.Msg0x00000022Handler((resultCode, ipaddress, port, mode) =>
						{
							// The payload is positional: ipaddress, port and mode, in that order,
							// after the result code.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog, new List<object>() { ipaddress, port, mode });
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
