using System;
using System.Collections.Generic;
using Selnetix.Communication;
using Selnetix.Comm;
using Selnetix.YKT.Comm;
using Selnetix.BM.Protocol;
using Selnetix.DataStructure;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Devices
{
	public partial class BH804ServerHandler : BaseDeviceServerHandler
	{
		/// <summary>
		/// 自报消息0xBL804048
		/// </summary>
		/// <param name="doorObj"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804048Handler(BHCommDoor doorObj, Action<YKTResultCode, BHCommDoor> resultAction)
		{
			if (this.IsConnect)
			{
				var cmd = new MessageBagBM(139, SN, Password);
				cmd.MessageData.Add((byte)doorObj.Tag);
				// The door's Tag is sent as a single byte, so it has to fit in 0 to 255.
				this.CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (msgRnd != null && msgRnd.MessageData.Count > 3)
					{
						// Only bytes 1 to 3 are read; the length check above keeps this to replies
						// carrying at least four data items, and any shorter or missing reply is
						// reported as Timeout.
						doorObj.OpenDoorValidMode = (int)msgRnd.MessageData[1];//开门有效方式
						doorObj.BrushCardCountToA = Convert.ToUInt32(msgRnd.MessageData[2]);//刷卡次数转门A
						doorObj.BrushCardCountToB = Convert.ToUInt32(msgRnd.MessageData[3]);//刷卡次数转门B
						resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), doorObj);
					}
					else
						resultAction(YKTResultCode.Timeout, doorObj);
				}, TimeOutMillSec);
			}
			else
				resultAction(YKTResultCode.DeviceOffline, doorObj);
		}

		/// <summary>
		/// 更新分区门互相启用消息0xBL804049
		/// </summary>
		/// <param name="isAdd"></param>
		/// <param name="mainDev"></param>
		/// <param name="mainDoorIdentity"></param>
		/// <param name="doorList"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804049Handler(bool isAdd, BHCommDevice mainDev, IdentityGUID mainDoorIdentity, List<BHCommDoor> doorList, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				// Doors are sent one at a time: the next request starts only after the previous
				// one returns a success code, and the first failure ends the sequence by passing
				// its code to resultAction.
				doorList.AsynForeachList((item, nextAction) =>
				{
					AreaFQHFunctionInfo fh = new AreaFQHFunctionInfo();
					if (isAdd)
					{
						fh.Identity = (byte)item.Tag;
						fh.IsUse = isAdd;
						// The door whose identity matches mainDoorIdentity becomes the parent and
						// every other door in the list becomes a child of the main device.
						fh.Hypotaxis = (item.Identity == mainDoorIdentity) ? HypotaxisType.MainEngine : HypotaxisType.Slave;
						fh.SN = mainDev.SN;
						fh.IP = mainDev.IP;
						fh.Port = mainDev.UdpListenPort;
					}
					else
					{
						fh.Identity = (byte)item.Tag;
						fh.IsUse = isAdd;
						fh.Hypotaxis = HypotaxisType.Slave;
						fh.SN = "0000000000000000";
						fh.IP = "0.0.0.0";
						// The port still comes from the main device on removal, so mainDev must
						// not be null in either branch.
						fh.Port = mainDev.UdpListenPort;
					}
					var cmd = new MessageBagBM(142, SN, Password);
					cmd.MessageData.Add(fh);
					CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
					{
						YKTResultCode result = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
						if (result.IsOK())
							nextAction();
						else
							resultAction(result);
					}, TimeOutMillSec);
				}, () =>
				{
					// This runs only after every door has been accepted, so an empty doorList
					// reports Success without sending anything.
					resultAction(YKTResultCode.OK);
				});
			}
			else
				resultAction(YKTResultCode.DeviceOffline);
		}

		/// <summary>
		/// 域绑定门消息0xBL804050
		/// </summary>
		/// <param name="isAdd"></param>
		/// <param name="mainDev"></param>
		/// <param name="mainDoorIdentity"></param>
		/// <param name="doorList"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804050Handler(bool isAdd, BHCommDevice mainDev, IdentityGUID mainDoorIdentity, List<BHCommDoor> doorList, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				doorList.AsynForeachList((item, nextAction) =>
				{
					AreaFQHFunctionInfo fh = new AreaFQHFunctionInfo();
					fh.Identity = (byte)item.Tag;
					fh.IsUse = isAdd;
					fh.Hypotaxis = (item.Identity == mainDoorIdentity) ? HypotaxisType.MainEngine : HypotaxisType.Slave;
					fh.SN = mainDev.SN;
					fh.IP = mainDev.IP;
					fh.Port = mainDev.UdpListenPort;
					var cmd = new MessageBagBM(144, SN, Password);
					cmd.MessageData.Add(fh);
					CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
					{
						YKTResultCode result = ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode);
						if (result.IsOK())
							nextAction();
						else
							resultAction(result);
					}, TimeOutMillSec);
				}, () =>
				{
					resultAction(YKTResultCode.OK);
				});
			}
			else
				resultAction(YKTResultCode.DeviceOffline);
		}

		/// <summary>
		/// 维PC配置权限消息0xBL804051
		/// </summary>
		/// <param name="device"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804051Handler(BHCommDevice device, Action<YKTResultCode, BHCommDevice> resultAction)
		{
			if (this.IsConnect)
			{
				List<PwdInfo> pwdList = new List<PwdInfo>();
				var cmd = new MessageBagBM(113, SN, Password);
				CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					// Each 0x1071 part adds its passwords; the closing 0x1072 (a count) answers.
					if (msgRnd != null && msgRnd.Head.MsgID == 0x1071)
					{
						pwdList.AddRange(msgRnd.MessageData[0] as List<PwdInfo>);
					}
					else if (msgRnd != null && msgRnd.MessageData.Count > 0)
					{
						// The device's password list is replaced, not merged, in the order the
						// parts came.
						device.PasswordList = new List<PasswordInfo>();
						// Passwords arrive as numbers and are stored as decimal strings, the same
						// form the update handlers parse back with uint.Parse.
						pwdList.ForEach(c => device.PasswordList.Add(new PasswordInfo() { Authorize = (int)c.Authority, Password = c.Password.ToString() }));
						resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), device);
					}
					else
						resultAction(YKTResultCode.OperatorFaild, device);
				}, 12 * 1000);
			}
			else
				resultAction(YKTResultCode.DeviceOffline, device);
		}

		/// <summary>
		/// 更新维 PC 配置权限消息0xBL804052
		/// </summary>
		/// <param name="devObj"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804052Handler(BHCommDevice devObj, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				// Command 115 (027 Request_0x00000073) writes PwdInfoBM entries, as BM604 sends them.
				List<PwdInfoBM> pwdInfo = new List<PwdInfoBM>();
				// Each stored password must be a decimal string that fits in a uint, or uint.Parse
				// throws before anything is sent.
				devObj.PasswordList.ForEach(c => pwdInfo.Add(new PwdInfoBM() { Authority = (byte)c.Authorize, Password = uint.Parse(c.Password) }));
				var cmd = new MessageBagBM(112, SN, Password);
				var setCmd = new MessageBagBM(115, SN, Password);
				setCmd.MessageData.Add(pwdInfo);
				// Command 112 is sent and awaited first, for at most five seconds; the password
				// list in command 115 is sent only if the device reports success.
				var rstMsg = CmdHandler.SendMessageBagWait(cmd, 5 * 1000, true);

				if (rstMsg != null && rstMsg.Head.IsSucceeded)
				{
					CmdHandler.SendMessageBag(setCmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
					{
						if (!timeout)
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
						else
							resultAction(YKTResultCode.Timeout);
					}, TimeOutMillSec);
				}
				else
					resultAction(rstMsg == null ? YKTResultCode.Timeout : ResultCodeConverter.ToYKTResultCode(rstMsg.Head.ResultCode));
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline);
			}
		}

		/// <summary>
		/// 下发密码消息0xBL804054
		/// </summary>
		/// <param name="devObj"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804054Handler(BHCommDevice devObj, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				List<PwdInfo> pwdInfo = new List<PwdInfo>();
				// Each password string must parse as a uint; for example "123456" is sent as the
				// number 123456 with its authority byte.
				devObj.PasswordList.ForEach(c => pwdInfo.Add(new PwdInfo() { Authority = (byte)c.Authorize, Password = uint.Parse(c.Password) }));
				var cmd = new MessageBagBM(116, SN, Password);
				cmd.MessageData.Add(pwdInfo);
				CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					// A timeout is reported as Timeout, and only a reply received in time is
					// turned into a result code.
					if (!timeout)
						resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
					else
						resultAction(YKTResultCode.Timeout);
				}, TimeOutMillSec);
			}
			else
				resultAction(YKTResultCode.DeviceOffline);
		}

		/// <summary>
		/// 远程开关锁消息0xBL804055
		/// </summary>
		/// <param name="doorAction"></param>
		/// <param name="doorState"></param>
		/// <param name="devObj"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804055Handler(DoorAction doorAction, List<byte> doorState, BHCommDevice devObj, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				#region switch doorAction
				// Zero marks an action with no matching command, so any DoorAction not listed
				// below is answered with MsgUnsupported.
				int cmdTag = 0;
				switch (doorAction)
				{
					case DoorAction.OpenDoor:
						// Each door action maps to its own command number: OpenDoor is 62,
						// NormallyOpen 64, CloseDoor 65, and Lock and Unlock are 66 and 67.
						cmdTag = 62;
						break;
					case DoorAction.NormallyOpen:
						cmdTag = 64;
						break;
					case DoorAction.CloseDoor:
						cmdTag = 65;
						break;
					case DoorAction.Lock:
						cmdTag = 66;
						break;
					case DoorAction.Unlock:
						cmdTag = 67;
						break;
				}
				#endregion
				if (cmdTag != 0)
				{
					var cmd = new MessageBagBM((byte)cmdTag, SN, Password);
					// The door state bytes go out as given, so the caller decides which doors the
					// command applies to.
					cmd.MessageData.Add(doorState);
					CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
					{
						if (!timeout)
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
						else
							resultAction(YKTResultCode.Timeout);
					}, TimeOutMillSec);
				}
				else
					resultAction(YKTResultCode.MsgUnsupported);
			}
			else
				resultAction(YKTResultCode.DeviceOffline);
		}

		/// <summary>
		/// 门禁授权能力信息1消息0xBL804056
		/// </summary>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804056Handler(Action<YKTResultCode, AuthorizeCapacityInfo> resultAction)
		{
			if (this.IsConnect)
			{
				var cmd = new MessageBagBM(120, SN, Password);
				CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						if (msgRnd != null)
						{
							// The capacity record is the first data item of the reply; if the
							// reply holds no data or another type the callback receives null with
							// the device's result code.
							AuthorizeCapacityInfo item = msgRnd.MessageData.Count > 0 ? msgRnd.MessageData[0] as AuthorizeCapacityInfo : null;
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), item);
						}
						else
							resultAction(YKTResultCode.OperatorFaild, null);
					}
					else
						resultAction(YKTResultCode.Timeout, null);
				}, TimeOutMillSec);
			}
			else
				resultAction(YKTResultCode.DeviceOffline, null);
		}

		/// <summary>
		/// 读取授权总数0xBL804057
		/// </summary>
		/// <param name="areaType"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804057Handler(AreaType areaType, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				var cmd = new MessageBagBM(121, SN, Password);
				// The area type selects which authorization total the device counts; only the
				// result code comes back to the caller.
				cmd.MessageData.Add(areaType);
				CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
						resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
					else
						resultAction(YKTResultCode.Timeout);
				}, TimeOutMillSec);
			}
			else
				resultAction(YKTResultCode.DeviceOffline);
		}

		/// <summary>
		/// 读取授权019消息0xBL804058
		/// </summary>
		/// <param name="areaType"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804058Handler(AreaType areaType, Action<YKTResultCode, List<AuthorizeCardInfo>> resultAction)
		{
			if (this.IsConnect)
			{
				List<AuthorizeCardInfo> authorizeList = new List<AuthorizeCardInfo>();
				var cmd = new MessageBagBM(122, SN, Password);
				cmd.MessageData.Add(areaType);
				int index = 0;
				CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						if (msgRnd != null)
						{
							// Each 0x107A reply holds its count and then its cards (the closing 0x107B only
							// the count), and resultAction runs once, at the closing reply (the one with no
							// follow message), with every batch's cards.
							if (msgRnd.MessageData.Count > 1)
								authorizeList.AddRange(AuthorizeCardInfoBM.ConvertBHAuthorize(msgRnd.MessageData[1] as List<AuthorizeCardInfoBM>));
							if (!msgRnd.HasFollowMsg)
								resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), authorizeList);
						}
						else
							resultAction(YKTResultCode.OperatorFaild, null);
					}
					else
					{
						//超时未结束
						resultAction(YKTResultCode.Timeout, null);
					}
				}, TimeOutMillSec);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline, null);
			}
		}

		/// <summary>
		/// 读取授权 019 卡信息消息0xBL804059
		/// </summary>
		/// <param name="cardNo"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0xBL804059Handler(string cardNo, Action<YKTResultCode, AuthorizeCardInfo> resultAction)
		{
			if (this.IsConnect)
			{
				var cmd = new MessageBagBM(124, SN, Password);
				cmd.MessageData.Add(cardNo);
				CmdHandler.SendMessageBag(cmd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						// The card record is taken from the first data item of any reply received
						// in time; a reply of another type or with no data yields null with the
						// device's result code.
						AuthorizeCardInfo item = msgRnd.MessageData.Count > 0 ? (msgRnd.MessageData[0] as AuthorizeCardInfoBM)?.Copy() : null;
						resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), item);
					}
					else
						resultAction(YKTResultCode.Timeout, null);
				}, TimeOutMillSec);
			}
			else
				resultAction(YKTResultCode.DeviceOffline, null);
		}
	}
}
