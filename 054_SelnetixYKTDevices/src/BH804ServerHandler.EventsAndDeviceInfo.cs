/*
 * Handles a BM-protocol door controller in two ways. An incoming-message handler turns each pushed
 * record (card read, exit switch, door sensor, remote open, alarm, system) into a SwingCardInfo
 * and raises it through OnDeviceActualTimeState. The door-sensor record also updates the cached
 * StateInfo and raises OnDoorState. The numbered handlers each build a MessageBagBM from a command
 * number, SN and Password, send it, and pass a converted YKTResultCode plus any decoded payload to
 * the caller's resultAction. Every command first checks IsConnect and, when it is false, reports
 * DeviceOffline without sending; a successful password change updates the Password that later
 * commands are built with.
 */
using Selnetix.Communication;
using Selnetix.FC8800.Protocol;
using Selnetix.BM.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;

namespace Selnetix.YKT.Devices
{
	public partial class BH804ServerHandler : BaseDeviceServerHandler
	{
		/// <summary>
		/// Dispatches on the header message ID, reads only the first MessageData item, and builds a
		/// fresh SwingCardInfo stamped with this device's Identity and the record's time. A null
		/// bag, an ID not listed, or a record with no data items raises nothing.
		/// </summary>
		private void TcpClient_MessageBagReceived(object sender, MessageBagEventArgs<MessageHeadBM, MessageBagBM> e)
		{
			if (e.MessageBag != null)
			{
				Selnetix.DataStructure.SwingCardInfo scInfo = null;
				switch (e.MessageBag.Head.MsgID)
				{
				// Card-read record. The card number arrives as text and must parse as an unsigned
				// 64-bit value; a number that fails to parse only writes a warning log and raises
				// no event.
				case 61441:
					if (e.MessageBag.MessageData.Count > 0)
					{
						ulong SWINGCARD_DISPOSABLECARD_CODE = 0uL;
						RecordReadCardFormatInfoBM recordInfo = e.MessageBag.MessageData[0] as RecordReadCardFormatInfoBM;
						if (ulong.TryParse(recordInfo.CardNo, out SWINGCARD_DISPOSABLECARD_CODE))
						{
							// Four reserved card numbers are not treated as cards. They are
							// reported as Alarm events with no card number, the first two as
							// TamperAlarm and the other two as RelieveTamperAlarm; for example a
							// parsed 8947848 yields State = (int)TamperAlarm.
							if (SWINGCARD_DISPOSABLECARD_CODE == 2290649224uL || SWINGCARD_DISPOSABLECARD_CODE == 8947848 || SWINGCARD_DISPOSABLECARD_CODE == 2576980377uL || SWINGCARD_DISPOSABLECARD_CODE == 10066329)
							{
								RecordAlarmFormatType state;
								if (SWINGCARD_DISPOSABLECARD_CODE == 2290649224uL || SWINGCARD_DISPOSABLECARD_CODE == 8947848)
								{
									state = RecordAlarmFormatType.TamperAlarm;
								}
								else
								{
									state = RecordAlarmFormatType.RelieveTamperAlarm;
								}
								scInfo = new Selnetix.DataStructure.SwingCardInfo();
								scInfo.SDID = recordInfo.DoorNum;
								scInfo.CreateDateTime = recordInfo.DTime;
								scInfo.DeviceGuid = base.Device.Identity;
								scInfo.State = (int)state;
								scInfo.MonitorType = Selnetix.DataStructure.MonitorType.Alarm;
								this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
							}
							else
							{
								// Any other number is a normal swipe: the card text, the record's
								// own state and its access sign are copied, and the event is
								// marked as a Device record.
								scInfo = new Selnetix.DataStructure.SwingCardInfo();
								scInfo.CardNo = recordInfo.CardNo;
								scInfo.SDID = recordInfo.DoorNum;
								scInfo.CreateDateTime = recordInfo.DTime;
								scInfo.DeviceGuid = base.Device.Identity;
								scInfo.State = (int)recordInfo.State;
								scInfo.MonitorType = Selnetix.DataStructure.MonitorType.Device;
								scInfo.AccessSign = (int)recordInfo.AccessSign;
								this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
							}
						}
						else
						{
							Selnetix.Comm.Log.WriteLog("BLBH接收到刷卡通知转换卡号格式不对！", Selnetix.Comm.LogLevel.Warn);
						}
					}
					break;
				// Exit-switch record; AccessSign is set to the fixed value 2 for these events
				// instead of being read from the record.
				case 61442:
					if (e.MessageBag.MessageData.Count > 0)
					{
						RecordOutSwitchFormatInfo outSwitchInfo = e.MessageBag.MessageData[0] as RecordOutSwitchFormatInfo;
						scInfo = new Selnetix.DataStructure.SwingCardInfo();
						scInfo.SDID = outSwitchInfo.DoorNum;
						scInfo.CreateDateTime = outSwitchInfo.DTime;
						scInfo.DeviceGuid = base.Device.Identity;
						scInfo.State = (int)outSwitchInfo.State;
						scInfo.MonitorType = Selnetix.DataStructure.MonitorType.OutDoorSwitch;
						scInfo.AccessSign = 2;
						this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
					}
					break;
				case 61443:
					// Door-sensor record. Besides the event, it updates the cached sensor list,
					// marks the device Online, then raises OnDoorState so listeners read the
					// refreshed StateInfo.
					if (e.MessageBag.MessageData.Count > 0)
					{
						RecordDoorSensorFormatInfo doorSensorInfo = e.MessageBag.MessageData[0] as RecordDoorSensorFormatInfo;
						scInfo = new Selnetix.DataStructure.SwingCardInfo();
						scInfo.SDID = doorSensorInfo.DoorNum;
						scInfo.CreateDateTime = doorSensorInfo.DTime;
						scInfo.DeviceGuid = base.Device.Identity;
						scInfo.State = (int)doorSensorInfo.State;
						scInfo.MonitorType = Selnetix.DataStructure.MonitorType.DoorSensor;
						this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
						// DoorNum counts from 1 against the list, so door 2 writes index 1. A door
						// number larger than the list count leaves the list unchanged but still
						// raises both events.
						if (doorSensorInfo.DoorNum <= this.StateInfo.DoorSensorList.Count)
						{
							// Both closed states map to Close. Any other sensor state is reported
							// in the event but not written into the cached list.
							switch (doorSensorInfo.State)
							{
							case RecordDoorSensorType.CloseDoor:
							case RecordDoorSensorType.DoorIsNotProperlyClosed:
								this.StateInfo.DoorSensorList[doorSensorInfo.DoorNum - 1] = Selnetix.DataStructure.DoorSensorState.Close;
								break;
							case RecordDoorSensorType.OpenDoor:
								this.StateInfo.DoorSensorList[doorSensorInfo.DoorNum - 1] = Selnetix.DataStructure.DoorSensorState.Open;
								break;
							}
						}
						// Online is set for every door-sensor record, including one whose door
						// falls outside the list.
						this.StateInfo.State = Selnetix.DataStructure.DeviceState.Online;
						this.OnDoorState(new DeviceEventArgs(this));
					}
					break;
				// Remote-open record, reported with MonitorType Software and the record's own
				// state.
				case 61444:
					if (e.MessageBag.MessageData.Count > 0)
					{
						RecordRemoteOpenDoorFormatInfo remoteOpenInfo = e.MessageBag.MessageData[0] as RecordRemoteOpenDoorFormatInfo;
						scInfo = new Selnetix.DataStructure.SwingCardInfo();
						scInfo.SDID = remoteOpenInfo.DoorNum;
						scInfo.CreateDateTime = remoteOpenInfo.DTime;
						scInfo.DeviceGuid = base.Device.Identity;
						scInfo.State = (int)remoteOpenInfo.State;
						scInfo.MonitorType = Selnetix.DataStructure.MonitorType.Software;
						this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
					}
					break;
				// Alarm record; the alarm type from the device is passed through as State
				// unchanged.
				case 61445:
					if (e.MessageBag.MessageData.Count > 0)
					{
						RecordAlarmFormatInfo alarmInfo = e.MessageBag.MessageData[0] as RecordAlarmFormatInfo;
						scInfo = new Selnetix.DataStructure.SwingCardInfo();
						scInfo.SDID = alarmInfo.DoorNum;
						scInfo.CreateDateTime = alarmInfo.DTime;
						scInfo.DeviceGuid = base.Device.Identity;
						scInfo.State = (int)alarmInfo.State;
						scInfo.MonitorType = Selnetix.DataStructure.MonitorType.Alarm;
						this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
					}
					break;
				// System record carries no door, so SDID keeps its default and only time and state
				// are copied.
				case 61446:
					if (e.MessageBag.MessageData.Count > 0)
					{
						RecordSystemFormatInfo sysInfo = e.MessageBag.MessageData[0] as RecordSystemFormatInfo;
						scInfo = new Selnetix.DataStructure.SwingCardInfo();
						scInfo.CreateDateTime = sysInfo.DTime;
						scInfo.DeviceGuid = base.Device.Identity;
						scInfo.State = (int)sysInfo.State;
						scInfo.MonitorType = Selnetix.DataStructure.MonitorType.System;
						this.OnDeviceActualTimeState(new SwingCardEventArgs(this, scInfo.DoorGuid, scInfo));
					}
					break;
				}
			}
		}

		/// <summary>
		/// Reads the serial number. The reply's first data item is passed on as a string. A timeout
		/// reports the converted 无应答 code, and no connection reports DeviceOffline without sending.
		/// </summary>
		public virtual void Msg0xBL804001Handler(Action<YKTResultCode, string> resultAction, int timeOutMillSec = 5000)
		{
			if (this.IsConnect)
			{
				MessageBagBM msgSnd = new MessageBagBM(1, this.SN, this.Password);
				this.CmdHandler.SendMessageBag(msgSnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						if (msgRnd.MessageData.Count > 0)
						{
							// The first data item is cast directly to string, so it has to be a
							// string or null.
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), (string)msgRnd.MessageData[0]);
						}
						else
						{
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
						}
					}
					else
					{
						resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), null);
					}
				}, timeOutMillSec);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline, null);
			}
		}

		/// <summary>
		/// Sets a new device password with a 12-second timeout. The message itself is still built
		/// with the current Password, and Password is replaced only after a reply whose result code
		/// passes IsOK, so a failed or timed-out change keeps the old value for later commands.
		/// </summary>
		public virtual void Msg0xBL804002Handler(string pwd, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				MessageBagBM msgSnd = new MessageBagBM(2, this.SN, this.Password);
				msgSnd.MessageData.Add(pwd);
				this.CmdHandler.SendMessageBag(msgSnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						if (SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
						{
							this.Password = pwd;
						}
						resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode));
					}
					else
					{
						resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答));
					}
				}, 12000);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline);
			}
		}

		/// <summary>
		/// Reads IP settings with a 12-second timeout. On an OK reply the first data item is passed
		/// through an as-cast, giving null if it is not an IPInfo; a non-OK result or a timeout
		/// passes null with the converted code.
		/// </summary>
		public virtual void Msg0xBL804003Handler(Action<YKTResultCode, IPInfo> resultAction)
		{
			if (this.IsConnect)
			{
				MessageBagBM msgSnd = new MessageBagBM(3, this.SN, this.Password);
				this.CmdHandler.SendMessageBag(msgSnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						if (SUResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
						{
							if (msgRnd.MessageData.Count > 0)
							{
								resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), msgRnd.MessageData[0] as IPInfo);
							}
						}
						else
						{
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
						}
					}
					else
					{
						resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), null);
					}
				}, 12000);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline, null);
			}
		}

		/// <summary>
		/// Writes IP settings. The packet is serialized with ToBytes and handed to
		/// SearchToBL.Single.Send rather than CmdHandler, so no reply is awaited and OK is reported
		/// as soon as Send returns.
		/// </summary>
		public virtual void Msg0xBL804004Handler(IPInfo info, Action<YKTResultCode> resultAction)
		{
			if (this.IsConnect)
			{
				MessageBagBM msgSnd = new MessageBagBM(4, this.SN, this.Password);
				msgSnd.MessageData.Add(info);
				byte[] data = msgSnd.ToBytes();
				Selnetix.Search.SearchToBL.Single.Send(data);
				resultAction(YKTResultCode.OK);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline);
			}
		}

		/// <summary>
		/// Reads RunInfo with a 12-second timeout. The result code comes from the reply even when
		/// it carries no data, in which case null is passed in place of the info.
		/// </summary>
		public virtual void Msg0xBL804006Handler(Action<YKTResultCode, RunInfo> resultAction)
		{
			if (this.IsConnect)
			{
				MessageBagBM msgSnd = new MessageBagBM(6, this.SN, this.Password);
				this.CmdHandler.SendMessageBag(msgSnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst, bool timeout, object data)
				{
					if (!timeout)
					{
						if (msgRnd.MessageData.Count > 0)
						{
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), msgRnd.MessageData[0] as RunInfo);
						}
						else
						{
							resultAction(ResultCodeConverter.ToYKTResultCode(msgRnd.Head.ResultCode), null);
						}
					}
					else
					{
						resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), null);
					}
				}, 12000);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline, null);
			}
		}

		/// <summary>
		/// Gathers the full configuration in two phases. First nine queries run one after another
		/// on the calling thread, each with a 5000 ms wait, so an unresponsive device can hold the
		/// caller about 45 seconds. Then the time-interval query runs asynchronously and the caller
		/// is answered only from its callback.
		/// </summary>
		public virtual void Msg0xBL804007Handler(Action<YKTResultCode, AllFunctionInfo, bool, bool, bool, bool, bool, bool, bool, Dictionary<int, List<TimeIntervalInfoV2>>, List<HolidayInfo>> resultAction)
		{
			if (this.IsConnect)
			{
				string subServerIP = string.Empty;
				bool isCardExpire = false;
				bool isMonitor = false;
				bool blacklistAlarm = false;
				bool isSurvey = false;
				bool is485 = false;
				bool fireState = false;
				bool smogState = false;
				AllFunctionInfo m_AllFunctionInfo = null;
				MessageBagBM msgSnd = new MessageBagBM(7, this.SN, this.Password);
				MessageBagBM subServerMsgSnd = new MessageBagBM(5, this.SN, this.Password);
				MessageBagBM isCardExpireMsgSnd = new MessageBagBM(35, this.SN, this.Password);
				MessageBagBM isMonitorMsgSnd = new MessageBagBM(42, this.SN, this.Password);
				MessageBagBM blacklistAlarmMsgSnd = new MessageBagBM(149, this.SN, this.Password);
				MessageBagBM isSurveyMsgSnd = new MessageBagBM(151, this.SN, this.Password);
				MessageBagBM is485MsgSnd = new MessageBagBM(153, this.SN, this.Password);
				MessageBagBM fireStateMsgSnd = new MessageBagBM(45, this.SN, this.Password);
				MessageBagBM smogStateMsgSnd = new MessageBagBM(48, this.SN, this.Password);
				MessageBagBM smogTimeIntervalMsgSnd = new MessageBagBM(118, this.SN, this.Password);
				// These blocking waits run in this fixed order, and each returns before the next
				// request is sent.
				MessageBagBM msgRst = this.CmdHandler.SendMessageBagWait(msgSnd, 5000, true);
				MessageBagBM subServerMsgRst = this.CmdHandler.SendMessageBagWait(subServerMsgSnd, 5000, true);
				MessageBagBM isCardExpireMsgRst = this.CmdHandler.SendMessageBagWait(isCardExpireMsgSnd, 5000, true);
				MessageBagBM isMonitorMsgRst = this.CmdHandler.SendMessageBagWait(isMonitorMsgSnd, 5000, true);
				MessageBagBM blacklistAlarmMsgRst = this.CmdHandler.SendMessageBagWait(blacklistAlarmMsgSnd, 5000, true);
				MessageBagBM isSurveyMsgRst = this.CmdHandler.SendMessageBagWait(isSurveyMsgSnd, 5000, true);
				MessageBagBM is485MsgRst = this.CmdHandler.SendMessageBagWait(is485MsgSnd, 5000, true);
				MessageBagBM fireStateMsgRst = this.CmdHandler.SendMessageBagWait(fireStateMsgSnd, 5000, true);
				MessageBagBM smogStateMsgRst = this.CmdHandler.SendMessageBagWait(smogStateMsgSnd, 5000, true);
				List<HolidayInfo> holidayInfoList = new List<HolidayInfo>();
				Dictionary<int, List<TimeIntervalInfoV2>> openDoorTimeIntervalDic = new Dictionary<int, List<TimeIntervalInfoV2>>();
				// A null or empty reply leaves its value at the false or null default rather than
				// failing the whole call. The direct string and bool casts below require the first
				// item to be exactly that type.
				if (msgRst != null && msgRst.MessageData.Count > 0)
				{
					m_AllFunctionInfo = (msgRst.MessageData[0] as AllFunctionInfo);
				}
				if (subServerMsgRst != null && subServerMsgRst.MessageData.Count > 0)
				{
					subServerIP = (string)subServerMsgRst.MessageData[0];
				}
				if (isCardExpireMsgRst != null && isCardExpireMsgRst.MessageData.Count > 0)
				{
					isCardExpire = (bool)isCardExpireMsgRst.MessageData[0];
				}
				if (isMonitorMsgRst != null && isMonitorMsgRst.MessageData.Count > 0)
				{
					isMonitor = (bool)isMonitorMsgRst.MessageData[0];
				}
				if (blacklistAlarmMsgRst != null && blacklistAlarmMsgRst.MessageData.Count > 0)
				{
					blacklistAlarm = (bool)blacklistAlarmMsgRst.MessageData[0];
				}
				if (isSurveyMsgRst != null && isSurveyMsgRst.MessageData.Count > 0)
				{
					isSurvey = (bool)isSurveyMsgRst.MessageData[0];
				}
				if (is485MsgRst != null && is485MsgRst.MessageData.Count > 0)
				{
					is485 = (bool)is485MsgRst.MessageData[0];
				}
				if (fireStateMsgRst != null && fireStateMsgRst.MessageData.Count > 0)
				{
					fireState = (bool)fireStateMsgRst.MessageData[0];
				}
				if (smogStateMsgRst != null && smogStateMsgRst.MessageData.Count > 0)
				{
					smogState = (bool)smogStateMsgRst.MessageData[0];
				}
				this.CmdHandler.SendMessageBag(smogTimeIntervalMsgSnd, delegate(Communicator<MessageHeadBM, MessageBagBM> comm, MessageBagBM msgRnd, MessageBagBM msgRst2, bool timeout, object data)
				{
					// This callback may run more than once for one request. Reply 4213 adds one
					// door's time intervals, keeping only the first list seen for a door, and
					// reply 4214 delivers the collected result. An empty or null reply reports
					// MsgError.
					if (msgRnd != null && msgRnd.MessageData.Count > 0)
					{
						switch (msgRnd.Head.MsgID)
						{
						case 4213:
						{
							// The door number arrives boxed as a ushort, so it is unboxed as
							// ushort before widening to int; unboxing straight to int would throw.
							int doorID = (ushort)msgRnd.MessageData[0];
							List<TimeIntervalInfoV2> infoList = msgRnd.MessageData[1] as List<TimeIntervalInfoV2>;
							if (!openDoorTimeIntervalDic.ContainsKey(doorID))
							{
								openDoorTimeIntervalDic.Add(doorID, infoList);
							}
							break;
						}
						case 4214:
							// The flags, function info and dictionary are captured by the closure,
							// so this reply hands the caller the values from the blocking phase
							// together with every door added by earlier 4213 replies.
							resultAction(YKTResultCode.OK, m_AllFunctionInfo, isCardExpire, isMonitor, blacklistAlarm, isSurvey, is485, fireState, smogState, openDoorTimeIntervalDic, holidayInfoList);
							break;
						}
					}
					else
					{
						resultAction(YKTResultCode.MsgError, null, false, false, false, false, false, false, false, null, null);
					}
				}, 10000);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline, null, false, false, false, false, false, false, false, null, null);
			}
		}

		/// <summary>
		/// Blocking single-query form of command 7 that returns only the function info, read with a
		/// 5000 ms wait on the calling thread.
		/// </summary>
		public virtual void Msg0xBL804007Handler(Action<YKTResultCode, AllFunctionInfo> resultAction)
		{
			if (this.IsConnect)
			{
				AllFunctionInfo m_AllFunctionInfo = null;
				MessageBagBM msgSnd = new MessageBagBM(7, this.SN, this.Password);
				MessageBagBM msgRst = this.CmdHandler.SendMessageBagWait(msgSnd, 5000, true);
				// A reply with no data items, or whose first item is not an AllFunctionInfo,
				// leaves the info null while its result code is still reported.
				if (msgRst != null && msgRst.MessageData.Count > 0)
				{
					m_AllFunctionInfo = (msgRst.MessageData[0] as AllFunctionInfo);
				}
				// A null reply means the blocking wait produced nothing, and it is reported as
				// the converted 无应答 code. A reply that arrives carries its own result code even when it holds
				// no function info.
				if (msgRst != null)
				{
					resultAction(ResultCodeConverter.ToYKTResultCode(msgRst.Head.ResultCode), m_AllFunctionInfo);
				}
				else
				{
					resultAction(ResultCodeConverter.ToYKTResultCode(ResultCodeFC8800.无应答), m_AllFunctionInfo);
				}
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline, null);
			}
		}
	}
}
