/*
 * Sends a list of personnel records to one F390 controller and streams results back to the client.
 * The controller code, the record list and a loop-upload flag are read, and after the login and
 * connection checks Msg0x00000027Handler is called. Its callback can fire more than once; each
 * time it sends a reply with machinePerID, the result code and a finished flag. A counter shared
 * by those callbacks numbers the replies.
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
	/// 客户端控制机上传人员模板到门禁控制机
	/// </summary>
	/// <remarks>
	///  消息内容：
	///	 1	xs.dev_id  				Char[32] 		目标控制机编码
	///  2	array of xsrecord		array of xsrecord	待设置到目标控制器的目标记录内容 (最大数据量: 5万 条左右) 
	///  3  int 循环上传标识         0 请求上传/根据响应码判断设备状态  1 人员模板数据未上传完成 ,2 人员模板数据已上传完成
	/// </remarks>
	public class MsgHandler_F3900027 : BaseMessageBagProcessor
	{
		public override int MsgID => YKTMessageID.YKT_0x03900027;

		public override string Descript => LanguageManager.GetString(CommKey.Comm_Key2191);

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
				int rndMsgID = 0x490027;
				string machineNo = (string)messageBag.MessageData[0];
                List<F370_390.SDK.DevToPersonnelRecord> list = (List<F370_390.SDK.DevToPersonnelRecord>)messageBag.MessageData[1];
                int humanLoopUpload = (int)messageBag.MessageData[2];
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
						// The counter is local to this call and captured by the callback, so each
						// request numbers its replies from its own zero.
						int orderID = 0;
						serverHandler.Msg0x00000027Handler(list, humanLoopUpload, (machinePerID, resultCode, isFinished) =>
						{
							orderID++;
							if (isFinished)
							{
								// The finished callback resets the counter, so the last reply
								// carries 0 and any later callback would start again at 1.
								orderID = 0;
							}
							// The envelope result is always OK, and the device's result code
							// travels in the payload. A positive counter gets its high bit set:
							// orderID 1 becomes 0x80000001 as a long (int | uint widens to long),
							// which the unchecked int cast turns into -2147483647.
							yktClientHandler.SendRespondMessageBag(communicator, rndMsgID, YKTResultCode.OK, messageBag.Head.OrderID, operatorLog, new List<object>() { machinePerID, resultCode, isFinished }, orderID > 0 ? (int)(orderID | 0x80000000) : orderID);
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
