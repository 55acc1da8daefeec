/*
 * Talks to access-control terminals through an HTTP API on the device's listen port, and for the
 * F395 and F397 models also through a raw TCP socket on a fixed port. Most public handlers follow
 * one shape: ping the device IP, build the address with JoinUrl, send the shared protocol key KEY
 * with the arguments, then turn the device's JSON status into a YKTResultCode through a callback.
 * Connect first asks the device for its time. Only after that succeeds does it make sure the
 * device pushes records to this host's HTTP server URL, then it sets the connected flag, raises
 * the connect event and starts the keep-alive timer. OnKeepAlive pings the device on each tick,
 * skips the ping while a long operation holds IsBusy, and drops to offline when the ping fails.
 * Bulk record download pages through GatherRecord, which calls itself with a growing offset until
 * the device returns nothing or the cap is reached.
 */
namespace Selnetix.YKT.Devices
{
	using Selnetix.Comm;
	using Selnetix.Config;
	using Selnetix.DataStructure;
	using Selnetix.F398.Struct;
	using Selnetix.Http;
	using Selnetix.Language;
	using Selnetix.YKT.Comm;
	using Newtonsoft.Json;
	using Newtonsoft.Json.Linq;
	using System;
	using System.Collections.Generic;
	using System.Net;
	using System.Net.Sockets;
	using System.Text;

	/// <summary>
	/// Holds per-terminal state: the protocol key, the connected flag, the HTTP helper and the TCP
	/// client. Each handler instance therefore serves exactly one terminal, and state changed by
	/// one call, such as a new KEY, affects every later call on the same instance.
	/// </summary>
	public class F398ServerHandler : BaseDeviceServerHandler
	{
		/// <summary>
		/// Fixed TCP port for the raw socket that Connect opens for F395 and F397 models. It is
		/// separate from the HTTP port, which JoinUrl takes from the device's TcpListenPort.
		/// </summary>
		private const int DEV_TCP_PORT = 13202;
		/// <summary>
		/// 协议秘钥。出厂默认为abc，Msg0x00000001Handler设置成功后为新秘钥
		/// </summary>
		private string KEY = "abc";
		/// <summary>
		/// Page size for GatherRecord: each listRecordByNumber request asks for 50 records, and the
		/// next request's offset is 50 higher.
		/// </summary>
		protected const int GET_COUNT = 50;
		/// <summary>
		/// Offset ceiling for GatherRecord. With pages of 50, the last page requested starts at
		/// offset 9950, so one run fetches at most 200 pages, or 10000 records.
		/// </summary>
		public const int MAX_COUNT = 10000;
		/// <summary>
		/// One HTTP helper per handler, shared by every GET and POST this instance sends to its
		/// terminal.
		/// </summary>
		private HttpHelper HttpHandler;
		/// <summary>
		/// Backing value of IsConnect and therefore of State. Connect and successful keep-alive
		/// pings set it. Failed connects, failed pings, failed person uploads on an unreachable
		/// device and the two TCP settings handlers clear it.
		/// </summary>
		private bool TmpIsConnect = false;

		public F398ServerHandler(MJNetDevice device)
			: base(device)
		{
			// The as cast yields null when the device is not an F398CommDevice. Connect reads
			// UseCaptureHead and UseOfflineRecord from this property on the F395/F397 path.
			CurrentDevice = device as F398CommDevice;
			HttpHandler = new HttpHelper();
		}
		public F398CommDevice CurrentDevice
		{
			get;
			protected set;
		}

		/// <summary>
		/// Raw TCP client to DEV_TCP_PORT. Only Connect creates it, and only for F395/F397.
		/// Msg0x00000018Handler and Msg0x00000019Handler write their settings through it.
		/// </summary>
		public TcpClient F395TcpClient
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns 30000, the product 30 × 1000. The base class uses this value to schedule
		/// OnKeepAlive.
		/// </summary>
		protected override int KeepAliveSec
		{
			get
			{
				return 30 * 1000;
			}
		}

		/// <summary>
		/// Returns 5000, that is 5 × 1000 milliseconds, and hands it to the base class.
		/// </summary>
		protected override int TimeOutMillSec
		{
			get
			{
				return 5 * 1000;
			}
		}

		public override ObjectType DeviceType
		{
            get { return ObjectType.F398; }
		}

		public override int ServerPort
		{
			get
			{
				// Prefers the listen port configured on the device itself. It falls back to the
				// per-type port in DeviceConfig when Device is missing or is not an
				// F398CommDevice.
				if (Device != null && Device is F398CommDevice)
				{
					return (Device as F398CommDevice).TcpListenPort;
				}
				return DeviceConfig.Single.GetServerPort((int)DeviceType);
			}
		}

		public override DeviceState State
		{
			get
			{
				// Derived only from IsConnect, so any change to TmpIsConnect immediately changes
				// the reported state.
				if (!IsConnect) return DeviceState.Offline;
				else return DeviceState.Online;
			}
		}
		public override bool IsConnect
		{
			get
			{
				return TmpIsConnect;
			}
		}
		public override void Connect(Action<bool> resultAction = null)
		{
		    // Null when Device is not an MJNetDevice. Both the connect callback and the TCP step
		    // below read members of this cast.
		    var device = Device as MJNetDevice;
			try
			{
				// Runs when the getTime request completes. A successful time query is what counts
				// here as the device answering.
				Action<YKTResultCode, DateTime> callBack = (resultCode, dTime) =>
				{
					if (YKTResultCodeHelper.IsOK(resultCode))
					{
						// F395 and F397 always get the callback URL written, together with the
						// photo and offline-record flags. Other models first read the stored URL
						// and write it only when it differs.
						var type = device.ObjectType;
                        if (type == ObjectType.F395 || type == ObjectType.F397)
						{
						    string url = HttpServerHelper.Single.Url;
						    // The booleans become 0 or 1 for the device. For example,
						    // UseCaptureHead true gives photo = 1 and UseOfflineRecord false gives
						    // record = 0.
						    int photo = CurrentDevice.UseCaptureHead ? 1 : 0;
						    int record = CurrentDevice.UseOfflineRecord ? 1 : 0;
						    Msg0x0000000CHandlerF395(url, photo, record,
						        delegate(YKTResultCode resultCode3)
						        {
						            // A failure to set the URL is only logged. The connected flag,
						            // the connect event and the keep-alive timer below are still
						            // set up either way.
						            if (YKTResultCodeHelper.IsError(resultCode3))
						            {
						                Log.WriteLog(
						                    string.Format("设置自动上传Url失败 设备：{0}，IP：{1} 原因：{2}", Device.Name,
						                        (Device as MJNetDevice).IP, LanguageManager.GetString(resultCode3)),
						                    LogLevel.Error);
						            }
						            
						            // The connected state is raised from inside the URL callback,
						            // so it waits for the second request rather than the time
						            // query alone.
						            TmpIsConnect = true;
						            OnDeviceConnect(new DeviceEventArgs(this));
						            StartKeepAliveTime();
						        });
						}
						else
						{
						    // Reads the device's current push URL. If this query itself fails,
						    // neither the connected flag nor the connect event is raised on this
						    // path.
						    Msg0x0000000DHandler(delegate(YKTResultCode resultCode2, string resultUrl)
						    {
						        //URL地址。收到的推送事件，会发到该URL地址上。如果不是同一个URL地址，则需要更新
                                if (YKTResultCodeHelper.IsOK(resultCode2))
						        {
						            // Compares the URL stored on the device with this host's URL.
						            // Equal strings skip the write.
						            if (resultUrl != HttpServerHelper.Single.Url)
						            {
						                string url = HttpServerHelper.Single.Url;
						                Msg0x0000000CHandler(url,
                                            delegate (YKTResultCode resultCode3)
                                            {
                                                if (YKTResultCodeHelper.IsError(resultCode3))
                                                {
                                                    Log.WriteLog(
                                                        string.Format("设置自动上传Url失败 设备：{0}，IP：{1} 原因：{2}", Device.Name,
                                                            (Device as MJNetDevice).IP, LanguageManager.GetString(resultCode3)),
                                                        LogLevel.Error);
                                                }
                                                TmpIsConnect = true;
                                                OnDeviceConnect(new DeviceEventArgs(this));
                                                StartKeepAliveTime();
                                            });
						            }
						            else
						            {
						                // These are the same three steps that follow a successful
						                // write. They run directly here because nothing on the
						                // device needs to change.
						                TmpIsConnect = true;
						                OnDeviceConnect(new DeviceEventArgs(this));
						                StartKeepAliveTime();
						            }

						        }
						    });
						}
					}
					else
					{
						// A failed time query marks the handler offline and raises the disconnect
						// event. No URL request is made in that case.
						TmpIsConnect = false;
						OnDeviceDisConnect(new DeviceEventArgs(this));
					}
					// Reports only whether the time query succeeded. The outcome of the URL step
					// never changes the bool passed to resultAction.
					if (resultAction != null) resultAction(YKTResultCodeHelper.IsOK(resultCode));
				};
				// The time query is issued before the TCP socket below is opened. The two then
				// proceed independently of each other.
				Msg0x00000005Handler(callBack);
			    if (Device.ObjectType == ObjectType.F395 || Device.ObjectType == ObjectType.F397)
				{
                    // Any earlier client is closed first, so a reconnect does not leave an older
                    // socket open beside the new one.
                    if (F395TcpClient != null)
					{
						F395TcpClient.Close();
					}
					F395TcpClient = new TcpClient();
					// A newly built TcpClient is not yet connected, so BeginConnect runs every
					// time. Its completion callback is empty, so success or failure only shows up
					// later through F395TcpClient.Connected.
					if (!F395TcpClient.Connected)
					{
						// IPAddress.Parse throws for text that is not a numeric address. That
						// exception is caught below and logged.
						F395TcpClient.BeginConnect(IPAddress.Parse(device.IP),
						   DEV_TCP_PORT, (result) =>
						   {
						   }, F395TcpClient);
					}
				}
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("连接F395~398 设备异常 IP:{0} 端口：{1} 原因：{2}", device.IP, ServerPort, ex.Message), LogLevel.Error);
			}
		}
		public override void DisConnect(Action<bool> resultAction = null)
		{
			try
			{
				// Only raises the disconnect event and reports true. No socket or HTTP state is
				// torn down, and TmpIsConnect is left unchanged.
				OnDeviceDisConnect(new DeviceEventArgs(this));
				if (resultAction != null) resultAction(true);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("断开F398连接时异常 设备名：{0} ，标识：{1}，原因：{2}", Device.Name, Device.Identity, ex.Message), LogLevel.Error);
			}
		}
		protected override void OnKeepAlive()
		{
			// The timer is stopped first so a slow ping cannot overlap the next tick. Each branch
			// that wants further ticks restarts the timer itself.
			StopKeepAliveTime();
			try
			{
				// While a long operation holds IsBusy, the ping is skipped and the timer is simply
				// rescheduled, so a busy device is not judged offline.
				if (!IsBusy)
				{
					// A successful ping replaces StateInfo with a new Online object and raises
					// OnDoorState on every tick.
					if (NetHelper.Ping((Device as F398CommDevice).IP))
					{
						TmpIsConnect = true;
						StateInfo = new DeviceStateInfo() { State = DeviceState.Online };
						OnDoorState(new DeviceEventArgs(this));
						StartKeepAliveTime();
					}
					else
					{
						// On a failed ping the timer is not restarted, so ticks stop until
						// something calls StartKeepAliveTime again, as Connect does.
						TmpIsConnect = false;
						if (StateInfo != null) StateInfo.State = DeviceState.Offline;
						DisConnect((result) =>
						{
							// 增加连接断开事件
							OnDeviceDisConnect(new DeviceEventArgs(this));
						});
					}
				}
				else
				{
					StartKeepAliveTime();
				}
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设备型号：{0} 心跳包接收异常 原因:{1}", DeviceType.ToString(), ex.Message), LogLevel.Error);
				// An exception still restarts the timer, so one bad tick does not end monitoring.
				StartKeepAliveTime();
			}
		}
		#region F398 HTTP接口
		#region 基础通信
		/// <summary>
		/// 设置协议的秘钥
		/// </summary>
		/// <param name="oldKey">旧秘钥。出厂默认为:abc</param>
		/// <param name="newKey">新秘钥，新秘钥每次修改必须保证秘钥唯一</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000001Handler(string oldKey, string newKey, Action<YKTResultCode> resultAction)
		{
			// This shape is shared by the HTTP handlers. An unreachable IP gives DeviceOffline, an
			// empty URL gives URLFormatError, an unparsable reply gives MsgError and a web failure
			// gives RequestError. A thrown exception is logged and gives Exception.
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setDeviceKey");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							oldKey = oldKey,
							newKey = newKey
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							// KEY changes only when the device reports OK, after which every later
							// request sends the new key. On any other outcome the old key stays in
							// use.
							if (result != null && result.Status == ResultCodeF398.OK) KEY = newKey;
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设置协议的秘钥异常 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}
		/// <summary>
		/// 设置设备基础信息。
		/// </summary>
		/// <param name="devInfo">设备信息DeviceInfo</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000002Handler(DeviceInfo devInfo, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setDeviceInfo");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// The caller's DeviceInfo object is changed here: its key field is
						// overwritten with the current protocol key.
						devInfo.key = KEY;
						// Both durations are multiplied by 1000 before sending unless the numeric
						// ObjectType is 412; for example, 3 becomes 3000. Msg0x00000003Handler
						// divides by 1000 on the way back.
						var openDoorContinueTime = (int)Device.ObjectType == 412 ? devInfo.openDoorContinueTime : devInfo.openDoorContinueTime * 1000;
						var fsaceFeaturePairSuccessOrFailWaitTime = (int)Device.ObjectType == 412 ? devInfo.fsaceFeaturePairSuccessOrFailWaitTime : devInfo.fsaceFeaturePairSuccessOrFailWaitTime * 1000;
						// Enum fields are cast to int so the JSON carries numbers. The remaining
						// fields are copied unchanged from devInfo.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							cameraDetectType = (int)devInfo.cameraDetectType,
							faceFeaturePairNumber = devInfo.faceFeaturePairNumber,
							fsaceFeaturePairSuccessOrFailWaitTime = fsaceFeaturePairSuccessOrFailWaitTime,
							openDoorType = (int)devInfo.openDoorType,
							openDoorContinueTime = openDoorContinueTime,
							doorType = (int)devInfo.doorType,
							idCardFaceFeaturePairNumber = devInfo.idCardFaceFeaturePairNumber,
							appWelcomeMsg = devInfo.appWelcomeMsg,
							deviceSoundSize = devInfo.deviceSoundSize,
							deviceDefendTime = devInfo.deviceDefendTime,
							deviceName = devInfo.deviceName,
							tipsPairFail = devInfo.tipsPairFail,
							picQualityRate = devInfo.picQualityRate,
							beginRecoDistance=devInfo.beginRecoDistance,
							pairSuccessOpenDoor=devInfo.pairSuccessOpenDoor,
							fillLightTimes=devInfo.fillLightTimes,
							lowPowerTimes=devInfo.lowPowerTimes
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设置设备基础信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 获取设备基础信息
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数devInfo为获取到的设备信息DeviceInfo</param>
		public void Msg0x00000003Handler(Action<YKTResultCode, DeviceInfo> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("getDeviceInfo");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								// Data is serialized back to JSON text and reparsed into
								// DeviceInfo, so its field names must match the device's reply.
								DeviceInfo devInfo = JsonHelper.ToObject<DeviceInfo>(result.Data.ToString(), typeof(DeviceInfo));
								// This reverses the scaling done in Msg0x00000002Handler: 3000
								// read from the device becomes 3. For ObjectType 412 the value
								// passes through unchanged.
								double start = (int)Device.ObjectType == 412 ? devInfo.openDoorContinueTime : devInfo.openDoorContinueTime / 1000;
								double end = (int)Device.ObjectType == 412 ? devInfo.fsaceFeaturePairSuccessOrFailWaitTime : devInfo.fsaceFeaturePairSuccessOrFailWaitTime / 1000;
								devInfo.openDoorContinueTime = start;
								devInfo.fsaceFeaturePairSuccessOrFailWaitTime = end;
								resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), devInfo);
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("获取设备基础信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// 设置时间
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000004Handler(DateTime dateTime, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setTime");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// The time is converted by FormatConvertHelper.ConvertDateTimeZone before
						// sending. The listRecord and removeRecord handlers use the same
						// conversion for their ts.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							ts = FormatConvertHelper.ConvertDateTimeZone(dateTime)
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设置设备时间 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 获取设备时间
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数ts为设备当前时间，自unix epoch（time_t）开始的时间，单位：毫秒</param>
		public void Msg0x00000005Handler(Action<YKTResultCode, DateTime> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// The busy flag is raised before the request and cleared in the success and
					// failure callbacks. On the other paths it stays set.
					IsBusy = true;
					string targetUrl = JoinUrl("getTime");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY
						},
						(resultJson) =>
						{
							// IsBusy is cleared before parsing, so a parse failure in the lines
							// below does not keep the keep-alive ping suspended.
							IsBusy = false;
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								if (result.Data != null)
								{
									// There are three outcomes. If ts is present, the caller gets
									// the converted device time. If Data is present without ts,
									// the caller gets the local DateTime.Now. If Data is missing,
									// the caller gets DateTime.MinValue. The status code comes
									// from the device in all three.
									if (result.Data["ts"] != null)
									{
										var deviceDateTime = result.Data["ts"].ToString();
										resultAction(ResultCodeConverter.ToYKTResultCode(result.Status),
											FormatConvertHelper.ConvertDateTime(deviceDateTime));
									}
									else
									{
										resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), DateTime.Now);
									}
								}
								else
								{
									resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), DateTime.MinValue);
								}
							}
							else
								resultAction(YKTResultCode.MsgError, DateTime.MinValue);
						},
						(webException) =>
						{
							IsBusy = false;
							resultAction(YKTResultCode.RequestError, DateTime.MinValue);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, DateTime.MinValue);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, DateTime.MinValue);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("获取设备时间 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, DateTime.MinValue);
			}
		}
		#endregion

		/// <summary>
		/// 宿舍模式
		/// 创建或更新过闸人员。 有记录则更新，无记录则创建
		/// </summary>
		/// <param name="personnelInfo">人员信息PersonnelInfo</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000006Handler(PersonnelInfo personnelInfo, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// IsBusy is raised only after the ping succeeds and is cleared on every later
					// path, including the catch. Keep-alive therefore pauses only while this
					// upload is in flight.
					IsBusy = true;
					string targetUrl = JoinUrl("setPerson");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// weekly travels as a JSON string inside the body. A null serialization is
						// replaced by an empty string.
						var weekly = JsonHelper.ToJson(personnelInfo.weekly);
						if (weekly == null) weekly = "";
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							id = personnelInfo.id,
							name = personnelInfo.name,
							IC_NO = personnelInfo.IC_NO,
							ID_NO = personnelInfo.ID_NO,
							photo = personnelInfo.photo,
							passCount = personnelInfo.passCount,
							startTs = personnelInfo.startTs,
							endTs = personnelInfo.endTs,
							visitor = personnelInfo.visitor,
							weekly = weekly,
						},
						(resultJson) =>
						{
							IsBusy = false;
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							IsBusy = false;
							resultAction(YKTResultCode.RequestError);
							// A failed request triggers a second ping. Only if that ping also
							// fails is the handler marked offline and disconnected, so an HTTP
							// error on a reachable device leaves it online.
							if (!NetHelper.Ping((Device as MJNetDevice).IP))
							{
								TmpIsConnect = false;
								StateInfo.State = DeviceState.Offline;
								DisConnect((result) =>
								{
									// 增加连接断开事件
									OnDeviceDisConnect(new DeviceEventArgs(this));
								});
							}
						});
					}
					else
					{
						IsBusy = false;
						resultAction(YKTResultCode.URLFormatError);
					}
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
				IsBusy = false;
                Log.WriteLog(string.Format("创建过闸人员信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 根据id查询过闸人员信息
		/// </summary>
		/// <param name="personnelID">人员ID</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果；参数personnelInfo表示查询到的过闸人员信息</param>
		public void Msg0x00000007Handler(string personnelID, Action<YKTResultCode, PersonnelInfo> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("getPerson");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY,
							personid = personnelID
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								if (result.Data != null)
								{
									PersonnelInfo personInfo = JsonHelper.ToObject<PersonnelInfo>(result.Data.ToString(), typeof(PersonnelInfo));
									// Start and end stamps are multiplied by 1000 after reading,
									// so 60 becomes 60000, before the record reaches the caller.
									personInfo.startTs *= 1000;
									personInfo.endTs *= 1000;
									resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), personInfo);
								}
								else
									resultAction(YKTResultCode.MsgError, null);
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format(" 根据ID获取过闸人员信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// 列出所有过闸人员信息
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果；参数personnelInfo表示查询到的过闸人员信息集合</param>
		public void Msg0x00000008Handler(Action<YKTResultCode, List<PersonnelInfo>> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("listPerson");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								// A reply without Data is passed on as the device's status with an
								// empty list, not as an error.
								if (result.Data != null)
								{
									// Only the person array inside Data is read. Each entry's
									// startTs and endTs get the same ×1000 scaling as in
									// Msg0x00000007Handler.
									List<PersonnelInfo> personInfo = JsonConvert.DeserializeObject<List<PersonnelInfo>>(
										result.Data["person"].ToString());
									personInfo.ForEach((c) =>
									{
										c.startTs *= 1000;
										c.endTs *= 1000;
									});
									resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), personInfo);
								}
								else
									resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), new List<PersonnelInfo>());
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format(" 获取所有过闸人员信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

        /// <summary>
        /// 宿舍模式
        /// 列出查询间隔内过闸人员信息
        /// </summary>
        /// <param name="count">查询记录数</param>
        /// <param name="OffSet">偏移地址。返回数据最后的偏移地址，下次查询使用</param>
        /// <param name="resultAction">回调函数。参数resultCode表示调用结果；参数personnelInfo表示查询到的过闸人员信息集合</param>
        public void Msg0x0000001AHandler(int count, int OffSet, Action<YKTResultCode, int, int, int, List<PersonnelInfo>> resultAction)
        {
            try
            {
                if (NetHelper.Ping((Device as F398CommDevice).IP))
                {
                    // Pages through people. count and offset go out as request values, and the
                    // offset returned by the device is the one the caller sends on its next call.
                    string targetUrl = JoinUrl("listPersonByNumber");
                    if (!string.IsNullOrWhiteSpace(targetUrl))
                    {
                        HttpHandler.Get(targetUrl, new
                        {
                            key = KEY,
                            count = count,
                            offset = OffSet,
                        },
                        (resultJson) =>
                        {
                            ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
                            if (result != null)
                            {
                                // All four fields must be present. If any is missing, or any of
                                // the three numbers fails int.TryParse, the caller gets zeros and
                                // an empty list, still with the device's status code.
                                if (result.Data != null && result.Data["person"] != null
                                    && result.Data["total_number"] != null && result.Data["offset"] != null
                                    && result.Data["person_number"] != null)
                                {
                                    var total_number = result.Data["total_number"].ToString();
                                    var offset = result.Data["offset"].ToString();
                                    var person_number = result.Data["person_number"].ToString();
                                    List<PersonnelInfo> personInfo = JsonConvert.DeserializeObject<List<PersonnelInfo>>(
                                        result.Data["person"].ToString());
                                    int iTotal_number, iOffset, iPerson_number;
                                    if (int.TryParse(total_number, out iTotal_number) && int.TryParse(offset, out iOffset)
                                    && int.TryParse(person_number, out iPerson_number))
                                    {
                                        // The callback arguments come in this order: total, next
                                        // offset, number of people in this page, then the list.
                                        resultAction(ResultCodeConverter.ToYKTResultCode(result.Status),
                                          iTotal_number, iOffset, iPerson_number, personInfo);
                                    }
                                    else
                                        resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), 0, 0, 0, new List<PersonnelInfo>());
                                }
                                else
                                    resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), 0, 0, 0, new List<PersonnelInfo>());
                            }
                            else
                                resultAction(YKTResultCode.MsgError, 0, 0, 0, null);
                        },
                        (webException) =>
                        {
                            resultAction(YKTResultCode.RequestError, 0, 0, 0, null);
                        });
                    }
                    else
                        resultAction(YKTResultCode.URLFormatError, 0, 0, 0, null);
                }
                else
                    resultAction(YKTResultCode.DeviceOffline, 0, 0, 0, null);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format(" 获取所有过闸人员信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
                resultAction(YKTResultCode.Exception, 0, 0, 0,null);
            }
        }


		/// <summary>
		/// 根据id删除过闸人员信息
		/// </summary>
		/// <param name="personnelID">人员ID</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000009Handler(List<string> personnelID, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("removePerson");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// Builds the ids into a bracketed, comma-separated text without quotes.
						// For example, ids 7 and 9 give [7,9], and an empty list gives [].
						string sPersonID = string.Empty;
						sPersonID += "[";//json对象列表
						foreach (var item in personnelID)
						{
							sPersonID += item;
							sPersonID += ",";
						}
						if (personnelID.Count > 0)
						{
							// Trims the trailing comma. This step is skipped for an empty list,
							// where the last character is the opening bracket and must be kept.
							sPersonID = sPersonID.Substring(0, sPersonID.Length - 1);
						}
						sPersonID += "]";
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							personid = sPersonID
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("根据ID删除过闸人员信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

        /// <summary>
        /// 根据id逐条删除过闸人员信息
        /// </summary>
        /// <param name="personnelIDList">人员ID</param>
        /// <param name="resultAction">回调函数。参数resultCode表示调用结果，completed表示是否完成操作，personnelID表示本次处理的人员ID</param>
        public void Msg0x00000009V2Handler(List<string> personnelIDList, Action<YKTResultCode, bool, string> resultAction)
        {
            try
            {
                // Early failures are reported with completed set to true, since no per-id call
                // will follow them.
                if (NetHelper.Ping((Device as F398CommDevice).IP))
                {
                    string targetUrl = JoinUrl("removePerson");
                    if (!string.IsNullOrWhiteSpace(targetUrl))
                    {
                        // Each id is sent in its own removePerson request as [id]. The
                        // continuation nextAction is called after the per-id result on both
                        // success and failure, so one failed delete does not stop the remaining
                        // ones.
                        Action<string, Action> deleteAction = (personnelID, nextAction) =>
                            HttpHandler.Post(targetUrl,
                                new { key = KEY, personid = string.Format("[{0}]", personnelID) },
                                (resultJson) =>
                                {
                                    ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
                                    if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), false, personnelID);
                                    else
                                        resultAction(YKTResultCode.MsgError, false,
                                            personnelID);
                                    nextAction();
                                },
                                (webException) =>
                                {
                                    resultAction(YKTResultCode.RequestError, false, personnelID);
                                    nextAction();
                                });
                        // CommFunction.AsynForeachList receives the list, the per-item action and
                        // a final action. The final action reports OK with completed true even if
                        // individual deletes failed.
                        CommFunction.AsynForeachList(personnelIDList, deleteAction, () =>
                        {
                            resultAction(YKTResultCode.OK, true, string.Empty);
                        });
                    }
                    else
                        resultAction(YKTResultCode.URLFormatError, true, string.Empty);
                }
                else
                    resultAction(YKTResultCode.DeviceOffline, true, string.Empty);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("根据ID删除过闸人员信息 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
                resultAction(YKTResultCode.Exception, true, string.Empty);
            }
        }

		/// <summary>
		/// 获取指定日期后的过闸流水日志。
		/// 注意：一次仅获取最多1000条流水日志，如果过闸流水日志超过1000，请修改指定时间进行再次查询。
		/// </summary>
		/// <param name="queryTime">查询的日期</param>
        /// <param name="uploadPhoto">是否上传记录照片</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果；参数recordList表示查询到的过闸记录集合</param>
        public void Msg0x0000000AHandler(DateTime queryTime, bool uploadPhoto, Action<YKTResultCode, List<FaceRecord>> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("listRecord");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// uploadPhoto is passed through as a bool, and ts uses the same time
						// conversion as setTime.
						HttpHandler.Get(targetUrl, new
						{
							key = KEY,
							ts = FormatConvertHelper.ConvertDateTimeZone(queryTime),
                            uploadPhoto=uploadPhoto
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								if (result.Data != null)
								{
									// Only the record array inside Data is parsed. This call
									// requests a single batch and does no paging.
									List<FaceRecord> recordList = JsonConvert.DeserializeObject<List<FaceRecord>>(result.Data["record"].ToString());
									resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), recordList);
								}
								else resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), new List<FaceRecord>());
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("获取过闸流水日志 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

        /// <summary>
        /// 获取修改的索引至最新的过闸流水日志
        /// </summary>
        /// <param name="resultAction">回调函数。参数recordList表示查询到的过闸记录集合；参数completed表示是否已结束拉取</param>
        public void Msg0x0000000AHandlerV2(int dbType, Action<List<FaceRecord>, bool> resultAction)
        {
            try
            {
                // Every failure path here reports only (null, true). This callback carries no
                // result code, so an error looks the same to the caller as the end of the data.
                if (NetHelper.Ping((Device as F398CommDevice).IP))
                {
                    string targetUrl = JoinUrl("listRecordByNumber");
                    if (!string.IsNullOrWhiteSpace(targetUrl))
                    {
                        // Starts GatherRecord at offset 0. Each page reaches the caller with
                        // completed false, and the final call carries null with completed true.
                        GatherRecord(targetUrl, 0, dbType, (resultList) =>
                        {
                            resultAction(resultList, false);
                        }, () =>
                        {
                            resultAction(null, true);
                        });
                    }
                    else
                        resultAction(null, true);
                }
                else
                    resultAction(null, true);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("获取过闸流水日志 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
                resultAction(null, true);
            }
        }

		/// <summary>
		/// 删除指定日期前的流水日志(包括指定日期)。
		/// </summary>
		/// <param name="queryTime">查询的日期</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x0000000BHandler(DateTime queryTime, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("removeRecord");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// The cutoff time is converted the same way as for setTime and listRecord.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							ts = FormatConvertHelper.ConvertDateTimeZone(queryTime)
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("删除过闸流水日志 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 设置过闸数据自动上传的URL地址
		/// </summary>
		/// <param name="url">URL地址。收到的推送事件，会发到该URL地址上</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x0000000CHandler(string url, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setRecordCallback");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// Sends only key and url. The F395 variant below adds the photo and
						// retention flags to the same endpoint.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							url = url
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);

				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设置过闸数据自动上传的URL 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 获取过闸数据自动上传的URL地址
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数url表示URL地址。收到的推送事件，会发到该URL地址上</param>
		public void Msg0x0000000DHandler(Action<YKTResultCode, string> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("getRecordCallback");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								// The url field of Data is returned as text. Connect compares it
								// with HttpServerHelper.Single.Url to decide whether to write a
								// new one.
								var callback = result.Data["url"];
								resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), callback.ToString());
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("获取过闸数据自动上传的URL 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// F395~F398设备专用，F395设置过闸数据自动上传的URL地址
		/// </summary>
		/// <param name="url">URL地址。收到的推送事件，会发到该URL地址上</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x0000000CHandlerF395(string url, int upPhoto, int upRecord, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setRecordCallback");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// Uses the same setRecordCallback endpoint as Msg0x0000000CHandler, adding
						// uploadPhoto and retainUploaded as 0 or 1. Connect fills these from
						// UseCaptureHead and UseOfflineRecord.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							url = url,
							uploadPhoto = upPhoto,
							retainUploaded = upRecord
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);

				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设置过闸数据自动上传的URL 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// F395~F398设备专用，F395获取过闸数据自动上传的URL地址
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数url表示URL地址。收到的推送事件，会发到该URL地址上</param>
		public void Msg0x0000000DHandlerF395(Action<YKTResultCode, string, int, int> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("getRecordCallback");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								var callback = result.Data["url"];
								var upload = result.Data["uploadPhoto"];
								var retain = result.Data["retainUploaded"];
								// When neither flag is present, both come back as 0. When either
								// is present, both are read with int.Parse and returned with the
								// URL.
								if (upload == null && retain == null)
								{
									resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), callback.ToString(), 0, 0);
									return;
								}
								var intUpload = int.Parse(upload.ToString());
								var intRetain = int.Parse(retain.ToString());
								resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), callback.ToString(), intUpload, intRetain);
							}
							else
								resultAction(YKTResultCode.MsgError, null, 0, 0);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null, 0, 0);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null, 0, 0);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null, 0, 0);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("获取过闸数据自动上传的URL 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null, 0, 0);
			}
		}

		/// <summary>
		/// 重置终端设备
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x0000000EHandler(Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// Posts to reboot with only the key. The result reflects the device's reply,
					// not whether the device comes back up afterwards.
					string targetUrl = JoinUrl("reboot");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("重启终端设备 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 开闸
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x0000000FHandler(Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// Opens the gate once through the open endpoint, sending only the key.
					string targetUrl = JoinUrl("open");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("开闸 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 配置心跳URL
		/// </summary>
		/// <param name="keepalive">心跳包</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000010Handler(Keepalive keepalive, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setHeartBeat");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// Configures the device's own heartbeat to call the given url at the given
						// period. This is separate from the ping-based OnKeepAlive in this class.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							url = keepalive.url,
							period = keepalive.period
						},
						(resultJson) =>
						{

							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("配置心跳URL 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}
		/// <summary>
		/// 获取心跳URL
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数keepalive表示心跳包</param>
		public void Msg0x00000011Handler(Action<YKTResultCode, Keepalive> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("getHeartBeat");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								// Data is reparsed into Keepalive, so the device's url and period
								// fields map onto that object.
								Keepalive keepalive = JsonHelper.ToObject<Keepalive>(result.Data.ToString(), typeof(Keepalive));
								resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), keepalive);
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("获取心跳URL 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// 更新终端
		/// </summary>
		/// <param name="url">软件下载地址</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000012Handler(string url, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// Asks the device to update its software from url. Only the device's
					// acknowledgement is reported back.
					string targetUrl = JoinUrl("updateAPK");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							url = url,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("更新终端 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 检查照片是否可用、重复
		/// </summary>
		/// <param name="photo">照片。base64string格式，不允许超过640x480</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数photoCheck表示照片检查结果</param>
		public void Msg0x00000013Handler(string photo, Action<YKTResultCode, PhotoCheck> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// The photo string is posted as given, and the reply's Data is parsed into
					// PhotoCheck.
					string targetUrl = JoinUrl("check");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							photo = photo,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								PhotoCheck photoCheck = JsonHelper.ToObject<PhotoCheck>(result.Data.ToString(), typeof(PhotoCheck));
								resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), photoCheck);
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("检查照片是否可用、重复 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// 拍照
		/// </summary>
		/// <param name="tipsBefore">拍照前提示音</param>
		/// <param name="tipsAfter">拍照后提示音。重复照片或者保存失败，通过返回body中的payload.msg报告给用户</param>
		/// <param name="count">拍照次数</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果；参数photos表示拍照结果</param>
		public void Msg0x00000014Handler(string tipsBefore, string tipsAfter, int count, Action<YKTResultCode, string> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("photo");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							tipsBefore = tipsBefore,
							tipsAfter = tipsAfter,
							count = count,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							// The photos field is returned as raw JSON text. A reply without Data
							// counts as MsgError.
							if (result != null && result.Data != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), result.Data["photos"].ToString());
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("拍照 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// 恢复出厂设置（未启用）
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000015Handler(Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// Posts to reset with only the key, and the reply is mapped like the other
					// simple commands.
					string targetUrl = JoinUrl("reset");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("恢复出厂设置(未启用) 设备：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 设置访客模式
		/// </summary>
		/// <param name="visitorConfig">访客模式信息</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000016Handler(VisitorConfig visitorConfig, Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("setVisitorConfig");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						// passType is an enum cast to int, and passValue is sent unchanged.
						HttpHandler.Post(targetUrl, new
						{
							key = KEY,
							passValue = visitorConfig.passValue,
							passType = (int)visitorConfig.passType,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("设置访客模式：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}

		/// <summary>
		/// 获取访客模式配置信息
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果;参数visitorConfig表示访客模式信息</param>
		public void Msg0x00000017Handler(Action<YKTResultCode, VisitorConfig> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					string targetUrl = JoinUrl("getVisitorConfig");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY,
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null)
							{
								// Data is reparsed into VisitorConfig, so its field names must
								// match the device's reply.
								VisitorConfig visitorConfig = JsonHelper.ToObject<VisitorConfig>(result.Data.ToString(), typeof(VisitorConfig));
								resultAction(ResultCodeConverter.ToYKTResultCode(result.Status), visitorConfig);
							}
							else
								resultAction(YKTResultCode.MsgError, null);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError, null);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError, null);
				}
				else
					resultAction(YKTResultCode.DeviceOffline, null);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format(" 获取访客模式配置信息：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception, null);
			}
		}

		/// <summary>
		/// 临时测试用
		/// </summary>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000099Handler(Action<YKTResultCode> resultAction)
		{
			try
			{
				if (NetHelper.Ping((Device as F398CommDevice).IP))
				{
					// Sends a GET to updateAPK with a fixed download url in the query.
					// Msg0x00000012Handler, by contrast, posts the caller's url.
					string targetUrl = JoinUrl("updateAPK");
					if (!string.IsNullOrWhiteSpace(targetUrl))
					{
						HttpHandler.Get(targetUrl, new
						{
							key = KEY,
							url = "http://203.0.113.10:8080/update_signed.zip",
						},
						(resultJson) =>
						{
							ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
							if (result != null) resultAction(ResultCodeConverter.ToYKTResultCode(result.Status));
							else
								resultAction(YKTResultCode.MsgError);
						},
						(webException) =>
						{
							resultAction(YKTResultCode.RequestError);
						});
					}
					else
						resultAction(YKTResultCode.URLFormatError);
				}
				else
					resultAction(YKTResultCode.DeviceOffline);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format(" 获取访客模式配置信息：{0} 原因：{1}", (Device as MJNetDevice).IP, ex.Message), LogLevel.Error);
				resultAction(YKTResultCode.Exception);
			}
		}
		/// <summary>
		/// 设置网络参数
		/// </summary>
		/// <param name="setNetInfo">网络参数集合</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000018Handler(SetNetInfo setNetInfo, Action<YKTResultCode> resultAction)
		{
			// Uses the raw TCP client instead of HTTP and does no ping. It needs Connect to have
			// created F395TcpClient and for that client to be connected by now.
			if (F395TcpClient.Connected)
			{
				string jsonSetNetInfo = JsonHelper.ToJson(setNetInfo);
				NetworkStream networkStreamsetNetInfo = F395TcpClient.GetStream();
				if (networkStreamsetNetInfo.CanWrite)
				{
					byte[] sendBytes = Encoding.UTF8.GetBytes(jsonSetNetInfo);
					// Each message is the UTF-8 JSON followed by two zero bytes, since a new byte
					// array starts zeroed. A 10-byte JSON is therefore written as 12 bytes.
					byte[] sendBytesAll = new byte[sendBytes.Length + 2];
					Array.Copy(sendBytes, sendBytesAll, sendBytes.Length);
					networkStreamsetNetInfo.Write(sendBytesAll, 0, sendBytesAll.Length);
				}
				// The second message is a protocol setting built by SetProtocolInfo.CreateHttp. It
				// is serialized with the same framing as the first.
				SetProtocolInfo setProtocolInfo = SetProtocolInfo.CreateHttp();
				string jsonSet_Protocol_Port = JsonHelper.ToJson(setProtocolInfo);
				// Every occurrence of rd_name in the serialized text becomes 3rd_name, so the
				// device receives that key name.
				jsonSet_Protocol_Port = jsonSet_Protocol_Port.Replace("rd_name", "3rd_name");
				NetworkStream networkStreamjsonSet_Protocol_Port = F395TcpClient.GetStream();
				if (networkStreamjsonSet_Protocol_Port.CanWrite)
				{
					byte[] sendBytes = Encoding.UTF8.GetBytes(jsonSet_Protocol_Port);
					byte[] sendBytesAll = new byte[sendBytes.Length + 2];
					Array.Copy(sendBytes, sendBytesAll, sendBytes.Length);
					networkStreamjsonSet_Protocol_Port.Write(sendBytesAll, 0, sendBytesAll.Length);
				}
				// The third message asks for a reboot. The stream is flushed and closed right
				// after it is written.
				SetReboot setReboot = new SetReboot();
				string jsonSetReboot = JsonHelper.ToJson(setReboot);
				NetworkStream networkStreamjsonSetReboot = F395TcpClient.GetStream();
				if (networkStreamjsonSetReboot.CanWrite)
				{
					byte[] sendBytes = Encoding.UTF8.GetBytes(jsonSetReboot);
					byte[] sendBytesAll = new byte[sendBytes.Length + 2];
					Array.Copy(sendBytes, sendBytesAll, sendBytes.Length);
					networkStreamjsonSetReboot.Write(sendBytesAll, 0, sendBytesAll.Length);
					networkStreamjsonSetReboot.Flush();
					networkStreamjsonSetReboot.Close();
				}
				// OK means only that the bytes were handed to the stream. No reply from the device
				// is read.
				resultAction(YKTResultCode.OK);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline);
			}
			// The handler is marked disconnected on both branches. It stays that way until Connect
			// or a successful keep-alive ping sets the flag again.
			TmpIsConnect = false;
		}

		/// <summary>
		/// 设置语言
		/// </summary>
		/// <param name="setLanguageInfo">设置语言</param>
		/// <param name="resultAction">回调函数。参数resultCode表示调用结果</param>
		public void Msg0x00000019Handler(SetLanguageInfo setLanguageInfo, Action<YKTResultCode> resultAction)
		{
			// Uses the same framing, reboot message and disconnect step as Msg0x00000018Handler,
			// with one settings message instead of two.
			if (F395TcpClient.Connected)
			{
				string jsonSetLanguage = JsonHelper.ToJson(setLanguageInfo);
				// Applies the same rd_name to 3rd_name rename as the protocol message in
				// Msg0x00000018Handler.
				jsonSetLanguage = jsonSetLanguage.Replace("rd_name", "3rd_name");
				NetworkStream networkStreamSetNetTyonSetLanguageInfope = F395TcpClient.GetStream();
				if (networkStreamSetNetTyonSetLanguageInfope.CanWrite)
				{
					byte[] sendBytes = Encoding.UTF8.GetBytes(jsonSetLanguage);
					byte[] sendBytesAll = new byte[sendBytes.Length + 2];
					Array.Copy(sendBytes, sendBytesAll, sendBytes.Length);
					networkStreamSetNetTyonSetLanguageInfope.Write(sendBytesAll, 0, sendBytesAll.Length);
				}
				SetReboot setReboot = new SetReboot();
				string jsonSetReboot = JsonHelper.ToJson(setReboot);
				NetworkStream networkStreamjsonSetReboot = F395TcpClient.GetStream();
				if (networkStreamjsonSetReboot.CanWrite)
				{
					byte[] sendBytes = Encoding.UTF8.GetBytes(jsonSetReboot);
					byte[] sendBytesAll = new byte[sendBytes.Length + 2];
					Array.Copy(sendBytes, sendBytesAll, sendBytes.Length);
					networkStreamjsonSetReboot.Write(sendBytesAll, 0, sendBytesAll.Length);
					networkStreamjsonSetReboot.Flush();
					networkStreamjsonSetReboot.Close();
				}
				resultAction(YKTResultCode.OK);
			}
			else
			{
				resultAction(YKTResultCode.DeviceOffline);
			}
			TmpIsConnect = false;
		}
		#endregion
		private string JoinUrl(string method)
		{
			// Joins the device's IP, its TcpListenPort and the method name into an HTTP address.
			// For an F398CommDevice, that is the same port ServerPort returns.
			try
			{
				//格式http://{IP}:{端口}/{方法}
				return string.Format("http://{0}:{1}/{2}", (Device as MJNetDevice).IP, (Device as MJNetDevice).TcpListenPort, method);
			}
			catch (Exception ex)
			{
                Log.WriteLog(string.Format("F395~398拼接Url地址异常 原因：{0}", ex.Message), LogLevel.Error);
				// An empty string is the failure signal. Each caller checks it with
				// IsNullOrWhiteSpace and turns it into URLFormatError.
				return string.Empty;
			}
		}
        /// <summary>
        /// 递归拉取指定编号后的记录
        /// </summary>
        private void GatherRecord(string targetUrl, int index,int m_dbType, Action<List<FaceRecord>> processAction, Action callBack)
        {
            // Each page request carries the key, a count of 50, the current offset and dbType.
            HttpHandler.Get(targetUrl, new
            {
                key = KEY,
                count = GET_COUNT,
                offset = index,
                dbType = m_dbType
            },
            (resultJson) =>
            {
                ResultJson result = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
                if (result != null)
                {
                    // A missing Data, a parse failure and a web error all end the run through
                    // callBack, with no error code passed on.
                    if (result.Data != null)
                    {
                        List<FaceRecord> recordList = JsonConvert.DeserializeObject<List<FaceRecord>>(result.Data["record"].ToString());
                        // An empty or missing list ends the run without calling processAction for
                        // it.
                        if (recordList == null || recordList.Count <= 0)
                        {
                            //返回的数量为0；停止拉取
                            callBack();
                            return;
                        }
                        // Each page is handed on before the cap check, so the page that reaches
                        // the cap is still delivered.
                        processAction(recordList);
                        // The cap is checked on the page just fetched. Offset 9950 plus 50 reaches
                        // 10000 and stops the run, while offset 9900 continues to 9950.
                        if (index + GET_COUNT >= MAX_COUNT)
                        {
                            //已拉取到最大数量；停止拉取
                            callBack();
                            return;
                        }
                        //继续拉取后续记录
                        GatherRecord(targetUrl, index + GET_COUNT, m_dbType, processAction, callBack);
                    }
                    else
                    {
                        //没有返回数据；停止拉取
                        callBack();
                    }
                }
                else
                {
                    //返回的数据解析失败；停止拉取
                    callBack();
                }
            },
            (webException) =>
            {
                //数据拉取失败；停止拉取
                callBack();
            });
        }
	}
}
