/*
 * Asks a CU5816A server handler to clear authorizations for one area type and then removes the
 * card authorizations stored for that device. The bag carries an MJNetDevice and an AreaType; the
 * device's IP finds the handler and its Identity keys the stored authorizations. After the device
 * succeeds, a second callback from CardAuthorize.RemoveCardAuthorize sends the reply. The client
 * is therefore only answered once both steps have ended, always under rndMsgID with the request's
 * OrderID.
 */
using Selnetix.Comm;
using Selnetix.Communication;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Devices;
using Selnetix.YKT.Protocol;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Handler.MessageBagProcessor.MBP0000_0001
{
	public class MsgHandler_5816A034 : BaseMessageBagProcessor
	{
		public override int MsgID => 92364852;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2034);

		public override void ProcessMessageBag(YKTClientHandler yktClientHandler, YKTCommunication communicator, YKTMessageBag messageBag, OperatorLog operatorLog)
		{
			// A null communicator or bag returns with no reply.
			if (communicator == null || messageBag == null)
			{
				return;
			}
			int rndMsgID = 109142068;
			// Both items are read before the login check. A non-MJNetDevice item gives null and
			// fails at devObj.IP, and a null second item makes the AreaType unboxing throw.
			MJNetDevice devObj = messageBag.MessageData[0] as MJNetDevice;
			AreaType areaType = (AreaType)messageBag.MessageData[1];
			// Clients that are not logged in get no answer.
			if (!yktClientHandler.HasLogin)
			{
				return;
			}
			CU5816AServerHandler serverHander = DeviceServerManager.Single.GetServerHander<CU5816AServerHandler>(devObj.IP);
			if (serverHander != null && serverHander.Device != null)
			{
				// Device details are logged before either outcome.
				operatorLog.DetailContent = string.Format(LanguageManager.GetString(CommKey.Comm_Key1989), serverHander.Device.Name, serverHander.Device.ObjectType, serverHander.Device.ID);
			}
			if (serverHander == null || !serverHander.IsConnect)
			{
				yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.DeviceOffline, messageBag.Head.OrderID, operatorLog);
			}
			else
			{
				serverHander.Msg0xCU5816033Handler(areaType, delegate (YKTResultCode resultCode)
				{
					if (YKTResultCodeHelper.IsOK(resultCode))
					{
						// The stored authorizations are removed only after the device reports OK;
						// a device failure skips this and returns the device's code.
						CardAuthorize.RemoveCardAuthorize(devObj.Identity, delegate (bool isOK, string result)
						{
							// A failed removal is only written as a warning with the device name,
							// identity and reason; the client is still sent OK, because the device
							// step already succeeded.
							if (!isOK)
							{
								Log.WriteLog($"移除设备：{devObj.Name} 标识：{devObj.Identity} 的授权时删除该设备的所有权限失败 原因：{result}", LogLevel.Warn);
							}
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>());
						});
					}
					else
					{
						yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, resultCode, messageBag.Head.OrderID, operatorLog);
					}
				});
			}
		}
	}
}
