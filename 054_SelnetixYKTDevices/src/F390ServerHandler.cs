/*
 * Drives an F370/F390 terminal through the F370_390_SDK functions, using a connection handle that
 * Connect obtains on a background task and that DisConnect or Close release. Most command handlers
 * check IsConnect and report DeviceOffline through their callback when it is false. Most also wrap
 * their SDK calls between Msg0x00000001Handler and Msg0x00000002Handler, which set and clear the
 * inherited IsBusy flag around FK_EnableDevice calls. The keep-alive routine reads that flag and
 * skips its probe while a command runs; otherwise it pings the device and reads its clock to
 * decide whether to stay online or disconnect. Results reach callers only through callbacks, some
 * streamed in batches with a final flag, and multi-step work is chained through
 * CommFunction.AsynForeachList continuations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net;
using Selnetix.F370_390.SDK;
using System.IO;
using Selnetix.YKT.Comm;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Config;
using Selnetix.Comm;

namespace Selnetix.YKT.Devices
{
	/// <summary>
	/// F390服务端
	/// </summary>
	public class F390ServerHandler : BaseDeviceServerHandler
	{
		#region 字段
		/// <summary>
		/// Size of one fingerprint template buffer: Msg0x00000018Handler reads each finger slot
		/// into an array of this length, and the file import copies this many bytes out of its
		/// larger read buffer for each finger entry.
		/// </summary>
		protected const int FP_DATA_SIZE = 1680;
		/// <summary>
		/// Size of a face template buffer. It is also the size of the scratch buffer the file
		/// import reads every entry into, and of the padded copy inside showCardorPasswd, so an
		/// input longer than this makes Array.Copy throw there.
		/// </summary>
		protected const int FACE_DATA_SIZE = 20080;
		/// <summary>
		/// Length of a password or card block; used both for device reads in Msg0x0000000EHandler
		/// and for the bytes copied out of an imported file entry.
		/// </summary>
		protected const int PWD_DATA_SIZE = 40;
		/// <summary>
		/// Byte length of one access time interval, passed as the length argument to FK_SetPassTime
		/// and FK_GetPassTime.
		/// </summary>
		protected const int PASSTIME_SIZE = 28;
		protected const int PALMVEIN_DATA_SIZE = 20080;
		/// <summary>
		/// Batch size for Msg0x00000010Handler: once this many log records are collected, the batch
		/// goes to the caller and the dictionary is cleared.
		/// </summary>
		protected const int GET_COUNT = 50;

		/// <summary>
		/// 设备连接句柄
		/// </summary>
		protected int AnHandleIndex;

		/// <summary>
		/// 是否正在连接
		/// </summary>
		private bool isConnectBusy;
		#endregion

		#region 构造
		/// <summary>
		/// 初始化新实例
		/// </summary>
		/// <param name="device"></param>
		public F390ServerHandler( MJNetDevice device )
			: base( device )
		{
			// The constructor requires an F390CommDevice: the as-cast yields null for any other
			// MJNetDevice, and the serial-number check that follows dereferences CurrentDevice.
			CurrentDevice = device as F390CommDevice;
			byte _machineNum = 0;
			// The machine number comes from the serial number only when it parses as a byte: "12"
			// gives 12, while "300", "A1" or a blank value leave MachineNum at its default 0.
			if ( !string.IsNullOrWhiteSpace( CurrentDevice.SerialNumber )
				&& byte.TryParse( CurrentDevice.SerialNumber, out _machineNum ) )
			{
				MachineNum = _machineNum;
			}
		}

		#endregion

		#region 属性
		/// <summary>
		/// 当前设备
		/// </summary>
		public F390CommDevice CurrentDevice
		{
			get;
			protected set;
		}

		/// <summary>
		/// 心跳检查时间：m_nInterval 30000
		/// </summary>
		protected override int KeepAliveSec
		{
			get
			{
				return 30000;
			}
		}

		/// <summary>
		/// 接收数据超时时间 5000
		/// </summary>
		protected override int TimeOutMillSec
		{
			get
			{
				// Passed as the timeout argument of FK_ConnectNet in Connect.
				return 5000;
			}
		}

		/// <summary>
		/// 设备序列号或者设备机号
		/// </summary>
		public byte MachineNum
		{
			// Passed to FK_ConnectNet as the machine number, and to FK_GetEnrollData by
			// Msg0x00000008Handler.
			get;
			set;
		}

		public ulong Password
		{
			get;
			set;
		}
		#endregion

		#region 重写父类属性和方法
		public override ObjectType DeviceType
		{
			get
			{
				// ServerPort uses the int value of this type as the key for its configured-port
				// fallback.
				return ObjectType.F390;
			}
		}

		/// <summary>
		/// 是否已连接
		/// </summary>
		public override bool IsConnect
		{
			get
			{
				// The handle encodes the connection state: 0 before the first Connect, -2 after
				// DisConnect or Close, and whatever FK_ConnectNet returned otherwise. A zero or
				// negative return from the SDK therefore also reads as disconnected.
				return AnHandleIndex > 0;
			}
		}

		/// <summary>
		/// 设备监听端口:如果设备没有配置则使用配置中的端口
		/// </summary>
		public override int ServerPort
		{
			get
			{
				// The is-check also excludes a null Device, so the configuration lookup runs both
				// when Device is null and when it is some other device type.
				if ( Device != null
					&& Device is F390CommDevice )
				{
					return ( Device as F390CommDevice ).TcpListenPort;
				}
				return DeviceConfig.Single.GetServerPort( ( int ) DeviceType );
			}
		}

		public override DeviceState State
		{
			get
			{
				// State is derived only from the handle; StateInfo, which the keep-alive routine
				// updates, does not affect it.
				if ( !IsConnect )
				{
					return DeviceState.Offline;
				}
				else
				{
					return DeviceState.Online;
				}
			}
		}

		/// <summary>
		/// 连接设备
		/// </summary>
		public override void Connect( Action<bool> resultAction = null )
		{
			// Only one connection attempt runs at a time: a call made while another is in flight
			// reports false at once and starts nothing. The task clears the flag when it finishes.
			if ( isConnectBusy )
			{
				if ( null != resultAction )
				{
					resultAction( false );
				}
				return;
			}
			else
			{
				isConnectBusy = true;
			}
			MJNetDevice m_MJNetDevice = Device as MJNetDevice;
			try
			{
				// The connection work runs on a thread-pool task, so Connect returns before the
				// result is known and resultAction is invoked from that task. The catch below
				// covers starting the task; an exception thrown inside the task body does not
				// reach it.
				Task.Factory.StartNew( ( ) =>
				{
					IPEndPoint anIPEndPoint = new IPEndPoint( IPAddress.Parse( m_MJNetDevice.IP ), ServerPort );
					Socket asyncSocket = new Socket( AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp );
					// A plain TCP connect to the same endpoint is started alongside the SDK
					// connection. Its completion callback only closes the socket, the socket is
					// also closed once FK_ConnectNet succeeds, and nothing else reads its outcome.
					asyncSocket.BeginConnect( anIPEndPoint, ( result ) =>
					{
						asyncSocket.Close();
						return;
					}, asyncSocket );
					int ConnMode = 0;
					//防止重复断开，在没有成功连接上断开 AnHandleIndex=0 时，连接中连接继续去成功连上
					if ( AnHandleIndex != 0 )
					{
						// Any nonzero handle, including the -2 that DisConnect leaves behind, is
						// handed to FK_DisConnect before the new connection is opened.
						F370_390_SDK.FK_DisConnect( AnHandleIndex );
					}

					int ConnPassword = 5912;
					// FK_ConnectNet gets the machine number, IP, listen port and TimeOutMillSec; a
					// positive return is stored as the handle used by every later SDK call.
					AnHandleIndex = F370_390_SDK.FK_ConnectNet( ( int ) MachineNum, m_MJNetDevice.IP, ServerPort, TimeOutMillSec, 0, ConnMode, ConnPassword );
					// On success the connect event fires and the keep-alive timer starts; a failed
					// attempt raises the disconnect event instead and does not start the timer.
					if ( AnHandleIndex > 0 )
					{
						asyncSocket.Close();
						OnDeviceConnect( new DeviceEventArgs( this ) );
						StartKeepAliveTime();
					}
					else
					{
						OnDeviceDisConnect( new DeviceEventArgs( this ) );
					}
					if ( resultAction != null )
					{
						resultAction( AnHandleIndex > 0 );
					}
					// The busy flag is cleared only after resultAction returns, so a Connect
					// issued from inside that callback is refused with false.
					isConnectBusy = false;
					return;
				} );
			}
			catch ( Exception ex )
			{
				isConnectBusy = false;
				Log.WriteLog( string.Format( "连接F370~390设备异常 IP:{0} 端口：{1} 原因：{2}", m_MJNetDevice.IP, ServerPort, ex.Message ) );
				if ( resultAction != null )
				{
					resultAction( AnHandleIndex > 0 );
				}
			}
		}

		/// <summary>
		/// 断开设备
		/// </summary>
		public override void DisConnect( Action<bool> resultAction = null )
		{
			// Releases the SDK handle only when one is held, then sets it to -2. resultAction gets
			// true whether or not anything was connected. When an exception is thrown, the
			// callback is not invoked and only a log line is written.
			try
			{
				if ( IsConnect )
				{
					if ( AnHandleIndex > 0 )
					{
						Log.WriteLog( string.Format( "准备断开指纹机连接 设备名：{0} ，时间：{1}", Device.Name, DateTime.Now.ToString() ) );
						F370_390_SDK.FK_DisConnect( AnHandleIndex );
						Log.WriteLog( string.Format( "断开指纹机连接完成 设备名：{0}，时间：{1}", Device.Name, DateTime.Now.ToString() ) );
					}
					AnHandleIndex = -2;
				}
				if ( resultAction != null )
				{
					resultAction( true );
				}
			}
			catch ( Exception ex )
			{
				Log.WriteLog( string.Format( "断开指纹机连接时异常 设备名：{0} ，标识：{1}，原因：{2}", Device.Name, Device.Identity, ex.Message ) );
			}
		}

		//断开连接
		public override void Close()
		{
			// Same release steps as DisConnect, without a callback.
			try
			{
				if ( IsConnect )
				{
					if ( AnHandleIndex > 0 )
					{
						Log.WriteLog( string.Format( "准备断开指纹机连接 设备名：{0} ，时间：{1}", Device.Name, DateTime.Now.ToString() ) );
						F370_390_SDK.FK_DisConnect( AnHandleIndex );
						Log.WriteLog( string.Format( "断开指纹机连接完成 设备名：{0}，时间：{1}", Device.Name, DateTime.Now.ToString() ) );
					}
					AnHandleIndex = -2;
				}
			}
			catch ( Exception ex )
			{
				Log.WriteLog( string.Format( "断开指纹机连接时异常 设备名：{0} ，标识：{1}，原因：{2}", Device.Name, Device.Identity, ex.Message ) );
			}
		}
		#region 心跳包
		/// <summary>
		/// 心跳包执行方法
		/// </summary>
		protected override void OnKeepAlive()
		{
			//强制关闭心跳包 定时器
			StopKeepAliveTime();
			// Each branch below decides whether the timer is re-armed. The busy, healthy,
			// not-connected and exception paths restart it. The two paths that call DisConnect
			// leave it stopped, so polling resumes only after a later Connect starts it again.
			try
			{
				if ( IsConnect )
				{
					// Msg0x00000001Handler sets IsBusy and Msg0x00000002Handler clears it, so
					// while a command holds the device the probe is skipped and the timer is
					// simply re-armed.
					if ( IsBusy )
					{
						StartKeepAliveTime();
						return;
					}

					// Health is checked in two stages: a ping to the device IP, then a clock read
					// through Msg0x00000003Handler, which does not toggle IsBusy.
					if ( NetHelper.Ping( ( Device as MJNetDevice ).IP ) )
					{
						Msg0x00000003Handler( ( dateTime, resultCode ) =>
						{

							if ( resultCode.IsOK() )
							{
								// A good clock read passes the device time to CheckValidTime,
								// replaces StateInfo with a fresh Online state and raises the
								// door-state event before re-arming.
								CheckValidTime( dateTime );
								DeviceStateInfo state = new DeviceStateInfo();
								state.State = DeviceState.Online;
								StateInfo = state;
								OnDoorState( new DeviceEventArgs( this ) );
								StartKeepAliveTime();
							}
							else
							{
								// A failed clock read marks any existing StateInfo offline and
								// disconnects; the disconnect event is raised from the DisConnect
								// callback.
								if ( StateInfo != null )
								{
									StateInfo.State = DeviceState.Offline;
								}
								DisConnect( ( result ) =>
								{
									OnDeviceDisConnect( new DeviceEventArgs( this ) );
									return;
								} );
							}
						} );
					}
					else
					{
						// A failed ping skips the clock read and disconnects directly, raising the
						// same disconnect event.
						DisConnect( ( result ) =>
						{
							OnDeviceDisConnect( new DeviceEventArgs( this ) );
							return;
						} );
					}
				}
				else
				{
					// When not connected, this routine only marks StateInfo offline and re-arms
					// the timer; it makes no Connect call itself.
					try
					{
						if ( !IsConnect )
						{
							if ( StateInfo != null )
							{
								StateInfo.State = DeviceState.Offline;
							}
						}
						StartKeepAliveTime();
					}
					catch ( Exception ex )
					{
						Log.WriteLog( string.Format( "设备名称：{0} 心跳包重连异常 原因:{1}", Device.Name, ex.Message ) );
					}
				}

			}
			catch ( Exception ex )
			{
				// Exceptions are logged and the timer re-armed, so one failing probe does not end
				// polling.
				Log.WriteLog( string.Format( "设备型号：{0} 心跳包接收异常 原因:{1}", this.DeviceType.ToString(), ex.Message ) );
				StartKeepAliveTime();
			}
		}
		#endregion

		#region 协议处理
		/// <summary>
		/// Opens a command: IsBusy is set even when not connected, and the device is sent
		/// FK_EnableDevice with 0. Every handler that calls this has to reach Msg0x00000002Handler
		/// on all its paths, because a lingering IsBusy makes the keep-alive routine skip its probe
		/// each time.
		/// </summary>
		public virtual void Msg0x00000001Handler()
		{
			IsBusy = true;
			if ( IsConnect )
			{
				var result = F370_390_SDK.FK_EnableDevice( AnHandleIndex, 0 );
			}
		}

		/// <summary>
		/// Closes a command opened by Msg0x00000001Handler. FK_EnableDevice with 1 is sent only
		/// when connected, but IsBusy is cleared either way. The SDK results of both bracket calls
		/// are not checked.
		/// </summary>
		public virtual void Msg0x00000002Handler()
		{
			if ( IsConnect )
			{
				var result = F370_390_SDK.FK_EnableDevice( AnHandleIndex, 1 );
			}
			IsBusy = false;
		}

		/// <summary>
		/// Reads the device clock without the busy bracket, which lets the keep-alive routine call
		/// it. When offline the callback gets DateTime.MinValue with DeviceOffline; otherwise the
		/// date is what FK_GetDeviceTime wrote into the ref argument, starting from MinValue.
		/// </summary>
		public virtual void Msg0x00000003Handler( Action<DateTime, YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				DateTime getDt = DateTime.MinValue;
				int result = F370_390_SDK.FK_GetDeviceTime( AnHandleIndex, ref getDt );
				resultAction( getDt, ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( DateTime.MinValue, YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Writes the device clock inside the busy bracket and reports the SDK result mapped
		/// through ToYKTResultCode.
		/// </summary>
		public virtual void Msg0x00000004Handler( DateTime dTime, Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_SetDeviceTime( AnHandleIndex, dTime );
				Msg0x00000002Handler();
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Reads the bell table into a 72-byte buffer. The buffer is returned on every path, all
		/// zeros when offline, and the privilege value the SDK writes back is discarded.
		/// </summary>
		public virtual void Msg0x00000005Handler( Action<YKTResultCode, byte[]> resultAction )
		{
			byte[] getBuffer = new byte[72];
			if ( IsConnect )
			{
				int machinePrivilege = 0;
				Msg0x00000001Handler();

				int result = F370_390_SDK.FK_GetBellTime( AnHandleIndex, ref machinePrivilege, getBuffer );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "下载闹钟失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				Msg0x00000002Handler();

				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode(), getBuffer );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, getBuffer );
			}
		}

		/// <summary>
		/// Sends the caller's bell buffer unchanged to FK_SetBellTime inside the busy bracket. Its
		/// length is not checked here, and the outcome is reported as the mapped result code.
		/// </summary>
		public virtual void Msg0x00000006Handler( byte[] buffer, Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				int machinePrivilege = 24;
				Msg0x00000001Handler();

				int result = F370_390_SDK.FK_SetBellTime( AnHandleIndex, machinePrivilege, buffer );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "下载闹钟失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}

				Msg0x00000002Handler();

				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Collects device counters selected by the flag mask. An enum value is queried only when
		/// all its bits are set in the mask: for example, Admin|Finger queries FK_GetDeviceStatus
		/// with status indexes 1 and 3. Only counts whose mapped code passes IsOK are stored, so a
		/// type missing from the inner dictionary means its query failed. Offline returns an empty
		/// dictionary.
		/// </summary>
		public virtual void Msg0x00000007Handler( GetAmountType m_GetAmountType, Action<Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>> resultAction )
		{
			Dictionary<YKTResultCode, Dictionary<GetAmountType, int>> resultDic = new Dictionary<YKTResultCode, Dictionary<GetAmountType, int>>();
			if ( IsConnect )
			{
				Action<GetAmountType, Action> getCountAction = ( tmpGetAmountType, callback ) =>
				{
					if ( ( m_GetAmountType & tmpGetAmountType ) == tmpGetAmountType )
					{
						int result = 0;
						int count = 0;
						// The status index for each counter type is fixed here and does not follow
						// enum order; UnreadNormalRecord asks for 7 and AllNormalRecord for 6.
						switch ( tmpGetAmountType )
						{
							case GetAmountType.Admin:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 1, ref count );
								break;
							case GetAmountType.Personnel:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 2, ref count );
								break;
							case GetAmountType.Finger:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 3, ref count );
								break;
							case GetAmountType.Password:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 4, ref count );
								break;
							case GetAmountType.RegisterCard:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 5, ref count );
								break;
							case GetAmountType.UnreadNormalRecord:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 7, ref count );
								break;
							case GetAmountType.AllNormalRecord:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 6, ref count );
								break;
							case GetAmountType.Face:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 8, ref count );
								break;
							case GetAmountType.UnreadAdminRecord:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 9, ref count );
								break;
							case GetAmountType.AllAdminRecord:
								result = F370_390_SDK.FK_GetDeviceStatus( AnHandleIndex, 10, ref count );
								break;
							default:
								break;
						}
						var code = ( ( ErrorCode ) result ).ToYKTResultCode();
						if ( code.IsOK() )
						{
							// The two-level dictionary keeps only the first count seen for a given
							// type under a given code.
							if ( !resultDic.ContainsKey( code ) )
							{
								resultDic.Add( code, new Dictionary<GetAmountType, int>() { { tmpGetAmountType, count } } );
							}
							else
							{
								if ( !resultDic[code].ContainsKey( tmpGetAmountType ) )
								{
									resultDic[code].Add( tmpGetAmountType, count );
								}
							}
						}
					}
					callback();
				};

				List<GetAmountType> amountTypeList = new List<GetAmountType>();
				foreach ( GetAmountType amountType in Enum.GetValues( typeof( GetAmountType ) ) )
				{
					if ( ( m_GetAmountType & amountType ) == amountType )
					{
						amountTypeList.Add( amountType );
					}
				}
				Msg0x00000001Handler();
				// The chosen types are walked through CommFunction.AsynForeachList. Each step
				// calls the continuation it receives, and the final action closes the busy bracket
				// and hands the whole dictionary to the caller.
				CommFunction.AsynForeachList( amountTypeList,
					( item, nextAction ) => { getCountAction( item, nextAction ); }
				, ( ) =>
				{
					Msg0x00000002Handler();
					resultAction( resultDic );
				}
					);
			}
			else
			{
				resultAction( resultDic );
			}
		}

		public virtual void Msg0x00000008Handler( int personnelID, int type, Action<YKTResultCode, byte[]> resultAction )
		{
			byte[] passwordBuffer = null;
			if ( IsConnect )
			{
				int machinePrivilege = 0;
				byte[] pwdBuff = null;
				int tmpValue = 0;
				BackupNumber backupIndex = BackupNumber.BACKUP_PSW;
				// Type 0 selects the password slot; any other value selects the card slot.
				if ( type != 0 )
				{
					backupIndex = BackupNumber.BACKUP_CARD;
				}
				var result = F370_390_SDK.FK_GetEnrollData( AnHandleIndex, ( int ) MachineNum, ( int ) backupIndex, ref machinePrivilege, pwdBuff, ref tmpValue );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, passwordBuffer );
			}
		}

		public virtual void Msg0x00000009Handler( int personnelID, int type, byte[] pwdOrCardBuff, Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		public virtual void Msg0x0000000AHandler( int personnelID, int index, Action<YKTResultCode, byte[]> resultAction )
		{
			byte[] fingerBuff = null;
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, fingerBuff );
			}
		}

		public virtual void Msg0x0000000BHandler( int personnelID, Dictionary<int, byte[]> fingerBufferDic,
			Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		public virtual void Msg0x0000000CHandler( int personnelID, Action<YKTResultCode, Dictionary<int, byte[]>> resultAction )
		{
			Dictionary<int, byte[]> fingerBuffer = null;
			fingerBuffer = new Dictionary<int, byte[]>();
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, fingerBuffer );
			}
		}

		public virtual void Msg0x0000000DHandler( int personnelID, Dictionary<int, byte[]> faceBufferDic,
			Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Streams every enrolled user: one callback per user with the record and false, then a
		/// closing callback with null and true. If FK_ReadAllUserID does not return 1, no user
		/// callbacks are made and the closing one still carries OK.
		/// </summary>
		public virtual void Msg0x0000000EHandler( Action<YKTResultCode,
			DevToPersonnelRecord, bool> resultAction )
		{
			Dictionary<int, DevToPersonnelRecord> personnelDic = null;
			personnelDic = new Dictionary<int, DevToPersonnelRecord>();
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				int personnelId = 0;
				int readMark = 0;
				int privilege = 0;
				int isUse = 0;
				int tmpValue = 0;
				var result = F370_390_SDK.FK_ReadAllUserID( AnHandleIndex );
				if ( result == 1 )
				{
					int getCode = 1;
					// FK_GetAllUserID yields one entry per call, one for each enrolled slot, and
					// any return other than 1 ends the scan. A user with several slots appears
					// several times: the first entry creates the record, and later ones only add
					// feature flags and counts.
					while ( getCode == 1 )
					{
						getCode = F370_390_SDK.FK_GetAllUserID( AnHandleIndex, ref personnelId, ref readMark, ref privilege, ref isUse );
						if ( getCode != 1 )
						{
							break;
						}
						if ( !personnelDic.ContainsKey( personnelId ) )
						{
							var personnel = new DevToPersonnelRecord();
							personnel.MachinePrivilege = ( MachinePrivilege ) privilege;
							personnel.PersonnelID = personnelId;
							personnel.IsUse = ( isUse == 1 ? true : false );
							personnelDic.Add( personnelId, personnel );
						}

						// The slot number decides the feature: password, card and face slots set
						// their own flags, and any other slot counts as a fingerprint. For
						// example, a user with slots 0, 1 and the card slot ends with FingerCount
						// 2 and both the Fingerprint and IDCard flags.
						switch ( ( BackupNumber ) readMark )
						{
							case BackupNumber.BACKUP_PSW:
								personnelDic[personnelId].Feature |= FeatureType.Pwd;
								break;
							case BackupNumber.BACKUP_CARD:
								personnelDic[personnelId].Feature |= FeatureType.IDCard;
								break;
							case BackupNumber.BACKUP_Face:
								personnelDic[personnelId].Feature |= FeatureType.Face;
								personnelDic[personnelId].FaceCount += 1;
								break;
							default:
								personnelDic[personnelId].Feature |= FeatureType.Fingerprint;
								personnelDic[personnelId].FingerCount += 1;
								break;
						}
					}

					string name = string.Empty;
					byte[] pwdBuff = null;
					byte[] cardBuff = null;
					// A second pass fills each record's name and, where its flags call for it, its
					// password and card data. Each read failure is logged, and the rest of the
					// record is still sent.
					foreach ( var item in personnelDic )
					{
						name = string.Empty;
						result = F370_390_SDK.FK_GetUserName( AnHandleIndex, item.Key, ref name );
						if ( result == 1 )
						{
							item.Value.Name = name;
						}
						else
						{
							Log.WriteLog( string.Format( "获取人员姓名失败 ID：{0} 原因：{1}", item.Key, LanguageManager.GetString( ( ErrorCode ) result ) ) );
						}
						// The lowest bit of Feature triggers the password read and the next bit
						// the card read. The numeric value comes back through tmpValue, and the
						// raw block fills a PWD_DATA_SIZE buffer.
						if ( ( ( int ) item.Value.Feature & 1 ) == 1 )
						{
							pwdBuff = new byte[PWD_DATA_SIZE];
							result = F370_390_SDK.FK_GetEnrollData( AnHandleIndex, item.Value.PersonnelID, ( int ) BackupNumber.BACKUP_PSW, ref privilege, pwdBuff, ref tmpValue );
							if ( result == 1 )
							{
								item.Value.Password = ( uint ) tmpValue;
								item.Value.PasswordData = pwdBuff;
							}
							else
							{
								Log.WriteLog( string.Format( "获取人员密码失败 ID：{0} 原因：{1}", item.Key, LanguageManager.GetString( ( ErrorCode ) result ) ) );
							}
						}
						if ( ( ( int ) item.Value.Feature & 2 ) == 2 )
						{
							cardBuff = new byte[PWD_DATA_SIZE];
							result = F370_390_SDK.FK_GetEnrollData( AnHandleIndex, item.Value.PersonnelID, ( int ) BackupNumber.BACKUP_CARD, ref privilege, cardBuff, ref tmpValue );
							if ( result == 1 )
							{
								item.Value.CardNo = ( uint ) tmpValue;
								item.Value.CardNoData = cardBuff;
							}
							else
							{
								Log.WriteLog( string.Format( "获取人员卡号失败 ID：{0} 原因：{1}", item.Key, LanguageManager.GetString( ( ErrorCode ) result ) ) );
							}
						}

						// Each record is sent as soon as its details are read, before the next
						// user is processed.
						resultAction( YKTResultCode.OK, item.Value, false );
					}
				}
				// The bracket closes before the final callback, whether or not the user list could
				// be read.
				Msg0x00000002Handler();
				resultAction( YKTResultCode.OK, null, true );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, null, true );
			}
		}

		public virtual void Msg0x0000000FHandler( int personnelID, Action<YKTResultCode, string> resultAction )
		{
			string personnelName = string.Empty;
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, personnelName );
			}
		}

		/// <summary>
		/// Streams attendance log records loaded with the caller's readMark, grouped by personnel
		/// ID. Records arrive in batches of GET_COUNT with false, then a final call with true: for
		/// 120 records the caller gets 50, 50 and then 20 with true.
		/// </summary>
		public virtual void Msg0x00000010Handler( int readMark, Action<YKTResultCode,
			Dictionary<int, List<CardRecord>>, bool> resultAction )
		{
			Dictionary<int, List<CardRecord>> recordDic = new Dictionary<int, List<CardRecord>>();
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				int count = 0;
				int personnelId = 0;
				int mode = 0;
				int inOutMode = 0;
				DateTime dTime = DateTime.MinValue;

				var result = F370_390_SDK.FK_LoadGeneralLogData( AnHandleIndex, readMark );
				if ( result == 1 )
				{
					int getCode = 1;
					while ( getCode == 1 )
					{
						getCode = F370_390_SDK.FK_GetGeneralLogData( AnHandleIndex, ref personnelId, ref mode, ref inOutMode, ref dTime );
						if ( getCode == 1 )
						{
							count++;
							CardRecord card = new CardRecord();
							card.PersonnelID = personnelId;
							card.VerifyMode = ( VerifyMode ) mode;
							card.IOMode = ( InOutMode ) inOutMode;
							card.CreateTime = dTime;

							if ( !recordDic.ContainsKey( card.PersonnelID ) )
							{
								recordDic.Add( card.PersonnelID, new List<CardRecord>() { card } );
							}
							else
							{
								recordDic[card.PersonnelID].Add( card );
							}
							// The same dictionary instance is cleared after each batch callback,
							// so a caller that keeps the records has to copy them before
							// returning.
							if ( count == GET_COUNT )
							{
								resultAction( YKTResultCode.OK, recordDic, false );
								recordDic.Clear();
								count = 0;
							}
						}
					}
					Msg0x00000002Handler();
					resultAction( YKTResultCode.OK, recordDic, true );
				}
				else
				{
					// A failed load closes the bracket and reports the mapped error with an empty
					// dictionary and true.
					Msg0x00000002Handler();
					resultAction( ( ( ErrorCode ) result ).ToYKTResultCode(), recordDic, true );
				}
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, recordDic, true );
			}
		}

		public virtual void Msg0x00000011Handler( Action<YKTResultCode, List<CardRecord>> resultAction )
		{
			List<CardRecord> recordList = new List<Selnetix.F370_390.SDK.CardRecord>();
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, recordList );
			}
		}

		public virtual void Msg0x00000012Handler( Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{

			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Clears enrolled user data inside the busy bracket. A failure is logged after the bracket
		/// closes and reported as the mapped code.
		/// </summary>
		public virtual void Msg0x00000013Handler( Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_EmptyEnrollData( AnHandleIndex );
				Msg0x00000002Handler();
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "清除所有用户失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Clears the general log data with the same bracket, logging and reporting as the user
		/// clear above.
		/// </summary>
		public virtual void Msg0x00000014Handler( Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_EmptyGeneralLogData( AnHandleIndex );
				Msg0x00000002Handler();
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "清除所有记录失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Sends the requested door state, closes the busy bracket, then sends state 0 without
		/// checking its result; the caller receives only the first call's result.
		/// </summary>
		public virtual void Msg0x00000015Handler( DoorState state, Action<YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_SetDoorStatus( AnHandleIndex, ( int ) state );
				Msg0x00000002Handler();
				F370_390_SDK.FK_SetDoorStatus( AnHandleIndex, 0 );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "执行门指令失败 动作：{0} 原因：{1}", state, LanguageManager.GetString( code ) ) );
				}
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// Writes one time interval per key, serialised by NoEntryTimeInterval.Write and passed
		/// with the fixed PASSTIME_SIZE length. Every key gets its own mapped result, failures
		/// included. Offline or a null dictionary yields an empty result dictionary with no overall
		/// code.
		/// </summary>
		public virtual void Msg0x00000016Handler( Dictionary<int, NoEntryTimeInterval> timeInterValDic,
			Action<Dictionary<int, YKTResultCode>> resultAction )
		{
			Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
			if ( IsConnect && timeInterValDic != null )
			{
				int result = 0;
				Msg0x00000001Handler();
				byte[] setBuffer;
				ErrorCode code;
				List<int> indexList = timeInterValDic.Keys.ToList();
				foreach ( var index in indexList )
				{
					var value = timeInterValDic[index];
					setBuffer = value.Write();
					result = F370_390_SDK.FK_SetPassTime( AnHandleIndex, index, setBuffer, PASSTIME_SIZE );
					code = ( ErrorCode ) result;
					if ( code != ErrorCode.OK )
					{
						Log.WriteLog( string.Format( "上传门禁时段失败 原因：{0}", LanguageManager.GetString( code ) ) );
					}
					resultDic.Add( index, ( ( ErrorCode ) result ).ToYKTResultCode() );
				}
				Msg0x00000002Handler();
				resultAction( resultDic );
			}
			else
			{
				resultAction( resultDic );
			}
		}

		public virtual void Msg0x00000017Handler( HashSet<int> indexList,
			Action<YKTResultCode, Dictionary<int, NoEntryTimeInterval>> resultAction )
		{
			// Offline or a null index set gives DeviceOffline with an empty dictionary.
			Dictionary<int, NoEntryTimeInterval> timeInterValDic = new Dictionary<int, NoEntryTimeInterval>();
			if ( IsConnect && indexList != null )
			{
				int result = 0;
				Msg0x00000001Handler();
				int dataLen;
				byte[] buffer;
				ErrorCode code;
				NoEntryTimeInterval timeInterVal;
				// Each index is read into a fresh zeroed buffer and parsed even when the read
				// failed. A failed index therefore still gets an entry, parsed from zeros rather
				// than from the previous index's data, and the overall code is OK whenever
				// connected.
				foreach ( int timeInterValIndex in indexList )
				{
					dataLen = 0;
					buffer = new byte[PASSTIME_SIZE];
					result = F370_390_SDK.FK_GetPassTime( AnHandleIndex, timeInterValIndex, buffer, PASSTIME_SIZE );
					code = ( ErrorCode ) result;
					if ( code != ErrorCode.OK )
					{
						Log.WriteLog( string.Format( "下载门禁时段失败 原因：{0}", LanguageManager.GetString( code ) ) );
					}
					timeInterVal = null;
					timeInterVal = new NoEntryTimeInterval();
					timeInterVal.Read( buffer, ref dataLen );
					timeInterValDic.Add( timeInterValIndex, timeInterVal );

				}
				Msg0x00000002Handler();
				resultAction( YKTResultCode.OK, timeInterValDic );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, timeInterValDic );
			}
		}

		/// <summary>
		/// Downloads fingerprint and face templates into the given record. Finger slots 0 to
		/// FingerCount-1 are requested, so FingerCount, as filled by Msg0x0000000EHandler, has to
		/// be set first: FingerCount 2 reads slots 0 and 1. Per-feature codes are not passed on; a
		/// connected call with a non-null record always reports OK with the record.
		/// </summary>
		public virtual void Msg0x00000018Handler( DevToPersonnelRecord personnelObj,
			FeatureType m_FeatureType, Action<YKTResultCode, DevToPersonnelRecord> resultAction )
		{
			if ( IsConnect )
			{
				Action<DevToPersonnelRecord, Action<YKTResultCode>> getFingerAction = null;
				Action<DevToPersonnelRecord, Action<YKTResultCode>> getFaceAction = null;

				int result = 0;
				int apnMachinePrivilege = 0;
				int tmpValue = 0;

				if ( null != personnelObj )
				{
					getFingerAction = ( record, callback ) =>
					{
						int fingerFrequencyCount = record.FingerCount;
						List<int> fingerList = new List<int>();
						for ( int i = 0; i < fingerFrequencyCount; i++ )
						{
							fingerList.Add( i );
						}

						CommFunction.AsynForeachList( fingerList,
							( fingerFrequency, nextAction ) =>
							{
								byte[] fingerBuffer = new byte[FP_DATA_SIZE];
								result = F370_390_SDK.FK_GetEnrollData( AnHandleIndex, record.PersonnelID, fingerFrequency, ref apnMachinePrivilege, fingerBuffer, ref tmpValue );
								ErrorCode code = ( ErrorCode ) result;
								// A failed slot is logged and handed to callback instead of
								// nextAction, so the remaining slots are not requested. A slot
								// already present in FingerBuffer keeps its existing data.
								if ( code == ErrorCode.OK )
								{
									if ( !record.FingerBuffer.ContainsKey( fingerFrequency ) )
									{
										record.FingerBuffer.Add( fingerFrequency, fingerBuffer );
									}
									nextAction();
								}
								else
								{
									Log.WriteLog( string.Format( "F370~390 获取人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}"
										, record.PersonnelID, fingerFrequency, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
									callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
								}
							}, ( ) => { callback( YKTResultCode.OK ); } );
					};

					getFaceAction = ( record, callback ) =>
					{
						byte[] faceBuffer = new byte[FACE_DATA_SIZE];
						result = F370_390_SDK.FK_GetEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face, ref apnMachinePrivilege, faceBuffer, ref tmpValue );
						ErrorCode code = ( ErrorCode ) result;
						if ( code == ErrorCode.OK )
						{
							record.FaceBuffer = faceBuffer;
						}
						else
						{
							Log.WriteLog( string.Format( "F370~390 获取人员登记ID：{0} 的人脸数据失败 原因：{1}"
										, record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
						}
						callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
					};

					Msg0x00000001Handler();
					List<FeatureType> featureTypeList = new List<FeatureType>();
					// Requested features are queued as Fingerprint then Face; other flags in the
					// mask are ignored here.
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Fingerprint ) == ( int ) FeatureType.Fingerprint )
					{
						featureTypeList.Add( FeatureType.Fingerprint );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Face ) == ( int ) FeatureType.Face )
					{
						featureTypeList.Add( FeatureType.Face );
					}
					CommFunction.AsynForeachList( featureTypeList,
						( type, nextAction2 ) =>
						{
							switch ( type )
							{
								case FeatureType.Fingerprint:
									getFingerAction( personnelObj, ( resultCode ) => { nextAction2(); } );
									break;
								case FeatureType.Face:
									// Face data is fetched only when the device object is an F370;
									// otherwise the step is skipped.
									if ( Device.ObjectType == ObjectType.F370 )
									{
										getFaceAction( personnelObj, ( resultCode ) => { nextAction2(); } );
									}
									else
									{
										nextAction2();
									}
									break;
								default:
									break;
							}
						}
						, ( ) =>
						{
							Msg0x00000002Handler();
							resultAction( YKTResultCode.OK, personnelObj );
						} );
				}
				else
				{
					resultAction( YKTResultCode.ParamsError, personnelObj );
				}
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, personnelObj );
			}
		}

		//上传人员信息至门禁机
		public virtual void Msg0x00000019Handler( List<DevToPersonnelRecord> personnelList,
			FeatureType m_FeatureType, Action<int, YKTResultCode, bool> resultAction )
		{
			// Uploads each person's selected features, name and privilege. For each person, each
			// feature slot is deleted and then written, and the last failing feature's code is
			// kept. FK_SetUserName then runs and the caller gets (ID, code, false). After all
			// people, FK_SaveEnrollData runs once, the bracket closes and (0, OK, true) follows. A
			// null or empty list gives ParamsError.
			if ( IsConnect )
			{
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
				Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = null;

				int result = 0;
				int tmpValue = 0;

				if ( personnelList != null && personnelList.Count > 0 )
				{
					setFingerAction = ( record, callback ) =>
					{
						// Every FingerBuffer entry is written to the slot named by its key after
						// that slot is deleted. A failed write stops the remaining fingers and
						// passes the error on.
						CommFunction.AsynForeachList( record.FingerBuffer.ToList(), ( keyPair, nextAction ) =>
						{
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, keyPair.Key );
							result = F370_390_SDK.FK_PutEnrollData( AnHandleIndex, record.PersonnelID, keyPair.Key, ( int ) record.MachinePrivilege, keyPair.Value, tmpValue );
							ErrorCode code = ( ErrorCode ) result;
							if ( code == ErrorCode.OK )
							{
								nextAction();
							}
							else
							{
								Log.WriteLog( string.Format( "F370~390 上传人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}"
									, record.PersonnelID, keyPair.Key, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
								callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
							}
						}, ( ) => { callback( YKTResultCode.OK ); } );
					};

					setFaceAction = ( record, callback ) =>
					{
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face );
						// The face slot is always deleted, but only a buffer longer than one byte
						// is written back, so an empty or one-byte FaceBuffer just clears the
						// slot. A null FaceBuffer throws on the Length read.
						if ( record.FaceBuffer.Length > 1 )
						{
							result = F370_390_SDK.FK_PutEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face, ( int ) record.MachinePrivilege,
								record.FaceBuffer, tmpValue );
							ErrorCode code = ( ErrorCode ) result;
							if ( code != ErrorCode.OK )
							{
								Log.WriteLog( string.Format( "F370~390 上传人脸数据失败 人员登记ID：{0}  原因：{1}"
									, record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
							}
							callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
						}
						else
						{
							callback( YKTResultCode.OK );
						}
					};

					setPwdorCardAction = ( record, type, callback ) =>
					{
						// Type 0 uses the password slot and data, and any other value uses the
						// card slot and data. As with faces, a block of one byte or less only
						// deletes.
						BackupNumber backupIndex = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
						byte[] buff = type == 0 ? record.PasswordData : record.CardNoData;

						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) backupIndex );
						if ( buff.Length > 1 )
						{
							result = F370_390_SDK.FK_PutEnrollData( AnHandleIndex, record.PersonnelID, ( int ) backupIndex, ( int ) record.MachinePrivilege,
								buff, tmpValue );
							ErrorCode code = ( ErrorCode ) result;
							if ( code != ErrorCode.OK )
							{
								Log.WriteLog( string.Format( "F370~390 上传人员密码或卡号失败 登记ID：{0}  原因：{1}"
									, record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
							}
							callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
						}
						else
						{
							callback( YKTResultCode.OK );
						}
					};

					Msg0x00000001Handler();
					List<FeatureType> featureTypeList = new List<FeatureType>();
					// Feature order is fixed: Fingerprint, Face, Pwd, IDCard. For
					// Fingerprint|IDCard the list is Fingerprint then IDCard.
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Fingerprint ) == ( int ) FeatureType.Fingerprint )
					{
						featureTypeList.Add( FeatureType.Fingerprint );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Face ) == ( int ) FeatureType.Face )
					{
						featureTypeList.Add( FeatureType.Face );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Pwd ) == ( int ) FeatureType.Pwd )
					{
						featureTypeList.Add( FeatureType.Pwd );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.IDCard ) == ( int ) FeatureType.IDCard )
					{
						featureTypeList.Add( FeatureType.IDCard );
					}
					CommFunction.AsynForeachList( personnelList, ( record, nextAction ) =>
					{
						// Reset for every person, so one person's failure does not carry into the
						// next person's reported code.
						YKTResultCode resultCode2 = YKTResultCode.OK;

						CommFunction.AsynForeachList( featureTypeList,
							( featureType, nextAction2 ) =>
							{
								switch ( featureType )
								{
									case FeatureType.Fingerprint:
										setFingerAction( record, resultCode =>
										{
											if ( resultCode.IsError() )
											{
												resultCode2 = resultCode;
											}
											nextAction2();
										} );
										break;
									case FeatureType.Face:
										// Face upload is skipped unless the device object is an
										// F370.
										if ( Device.ObjectType == ObjectType.F370 )
										{
											setFaceAction( record, resultCode =>
											{
												if ( resultCode.IsError() )
												{
													resultCode2 = resultCode;
												}
												nextAction2();
											} );
										}
										else
										{
											nextAction2();
										}
										break;
									case FeatureType.IDCard:
										setPwdorCardAction( record, 1, resultCode =>
										{
											if ( resultCode.IsError() )
											{
												resultCode2 = resultCode;
											}
											nextAction2();
										} );
										break;
									case FeatureType.Pwd:
										setPwdorCardAction( record, 0, resultCode =>
										{
											if ( resultCode.IsError() )
											{
												resultCode2 = resultCode;
											}
											nextAction2();
										} );
										break;
									default:
										break;
								}

							}, ( ) =>
							{
								result = F370_390_SDK.FK_SetUserName( AnHandleIndex, record.PersonnelID, record.Name );
								resultAction( record.PersonnelID, resultCode2, false );
								nextAction();
							}
							);

					}, ( ) =>
					{
						// Enrollment changes are committed once, after all people, before the
						// device is re-enabled.
						result = F370_390_SDK.FK_SaveEnrollData( AnHandleIndex );
						Msg0x00000002Handler();
						resultAction( 0, YKTResultCode.OK, true );
					} );
				}
				else
				{
					resultAction( 0, YKTResultCode.ParamsError, true );
				}
			}
			else
			{
				resultAction( 0, YKTResultCode.DeviceOffline, true );
			}
		}

		/// <summary>
		/// 上传单个人员信息至设备
		/// </summary>
		/// <param name="personnel"></param>
		/// <param name="m_FeatureType"></param>
		/// <param name="resultAction"></param>
		public virtual void Msg0x00000019HandlerV2( DevToPersonnelRecord personnel, FeatureType m_FeatureType, Action<int, YKTResultCode> resultAction )
		{
			// Single-person form of the batch upload, using the same delete-then-write steps for
			// each selected feature. FK_SetUserName and FK_SaveEnrollData then run for this person
			// alone, the bracket closes, and the caller gets the ID with the last failing
			// feature's code. A null record gives (0, ParamsError).
			if ( IsConnect )
			{
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
				Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = null;

				int result = 0;
				int tmpValue = 0;

				if ( personnel != null )
				{
					setFingerAction = ( record, callback ) =>
					{
						CommFunction.AsynForeachList( record.FingerBuffer.ToList(), ( keyPair, nextAction ) =>
						{
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, keyPair.Key );
							result = F370_390_SDK.FK_PutEnrollData( AnHandleIndex, record.PersonnelID, keyPair.Key, ( int ) record.MachinePrivilege, keyPair.Value, tmpValue );
							ErrorCode code = ( ErrorCode ) result;
							if ( code == ErrorCode.OK )
							{
								nextAction();
							}
							else
							{
								Log.WriteLog( string.Format( "F370~390 上传人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}"
									, record.PersonnelID, keyPair.Key, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
								callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
							}
						}, ( ) => { callback( YKTResultCode.OK ); } );
					};

					setFaceAction = ( record, callback ) =>
					{
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face );
						if ( record.FaceBuffer.Length > 1 )
						{
							result = F370_390_SDK.FK_PutEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face, ( int ) record.MachinePrivilege,
								record.FaceBuffer, tmpValue );
							ErrorCode code = ( ErrorCode ) result;
							if ( code != ErrorCode.OK )
							{
								Log.WriteLog( string.Format( "F370~390 上传人脸数据失败 人员登记ID：{0}  原因：{1}"
									, record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
							}
							callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
						}
						else
						{
							callback( YKTResultCode.OK );
						}
					};

					setPwdorCardAction = ( record, type, callback ) =>
					{
						BackupNumber backupIndex = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
						byte[] buff = type == 0 ? record.PasswordData : record.CardNoData;

						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) backupIndex );
						if ( buff.Length > 1 )
						{
							result = F370_390_SDK.FK_PutEnrollData( AnHandleIndex, record.PersonnelID, ( int ) backupIndex, ( int ) record.MachinePrivilege,
									buff, tmpValue );
							ErrorCode code = ( ErrorCode ) result;
							if ( code != ErrorCode.OK )
							{
								Log.WriteLog( string.Format( "F370~390 上传人员密码或卡号失败 登记ID：{0}  原因：{1}"
									, record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
							}
							callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
						}
						else
						{
							callback( YKTResultCode.OK );
						}
					};

					#region 上传设置
					Msg0x00000001Handler();
					YKTResultCode resultCode2 = YKTResultCode.OK;
					List<FeatureType> featureTypeList = new List<FeatureType>();
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Fingerprint ) == ( int ) FeatureType.Fingerprint )
					{
						featureTypeList.Add( FeatureType.Fingerprint );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Face ) == ( int ) FeatureType.Face )
					{
						featureTypeList.Add( FeatureType.Face );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.Pwd ) == ( int ) FeatureType.Pwd )
					{
						featureTypeList.Add( FeatureType.Pwd );
					}
					if ( ( ( int ) m_FeatureType & ( int ) FeatureType.IDCard ) == ( int ) FeatureType.IDCard )
					{
						featureTypeList.Add( FeatureType.IDCard );
					}
					resultCode2 = YKTResultCode.OK;
					CommFunction.AsynForeachList( featureTypeList,
						( featureType, nextAction2 ) =>
						{
							switch ( featureType )
							{
								case FeatureType.Fingerprint:
									setFingerAction( personnel, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								case FeatureType.Face:
									if ( Device.ObjectType == ObjectType.F370 )
									{
										setFaceAction( personnel, resultCode =>
										{
											if ( resultCode.IsError() )
											{
												resultCode2 = resultCode;
											}
											nextAction2();
										} );
									}
									else
									{
										nextAction2();
									}
									break;
								case FeatureType.IDCard:
									setPwdorCardAction( personnel, 1, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								case FeatureType.Pwd:
									setPwdorCardAction( personnel, 0, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								default:
									break;
							}

						}, ( ) =>
						{
							// The name write and the save both follow the feature steps, so the
							// save includes them; their return values are not checked.
							result = F370_390_SDK.FK_SetUserName( AnHandleIndex, personnel.PersonnelID, personnel.Name );
							result = F370_390_SDK.FK_SaveEnrollData( AnHandleIndex );
							Msg0x00000002Handler();
							resultAction( personnel.PersonnelID, resultCode2 );
						} );
					#endregion
				}
				else
				{
					resultAction( 0, YKTResultCode.ParamsError );
				}
			}
			else
			{
				resultAction( 0, YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// 获取时间组信息
		/// </summary>
		public virtual void Msg0x0000001AHandler( HashSet<int> groupList,
			Action<YKTResultCode, Dictionary<int, TimeIntervalF390GroupRecord>> resultAction )
		{
			// For each group ID, the SDK fills a three-byte buffer that is shared across the loop,
			// and its bytes are copied at once into the record's three interval fields. Failed
			// groups are logged and left out of the dictionary while the overall code stays OK. A
			// null or empty set gives ParamsError without touching the device.
			Dictionary<int, TimeIntervalF390GroupRecord> groupRecordDic = new Dictionary<int, TimeIntervalF390GroupRecord>();
			if ( IsConnect )
			{
				int result = 0;
				int bufferSize = 3;
				byte[] buffer = new byte[bufferSize];
				if ( groupList != null
					&& groupList.Count > 0 )
				{
					Msg0x00000001Handler();
					foreach ( int timeIntervalGroupId in groupList )
					{
						result = F370_390_SDK.FK_GetGroupPassTime( AnHandleIndex, timeIntervalGroupId, buffer, bufferSize );
						ErrorCode code = ( ErrorCode ) result;
						if ( code != ErrorCode.OK )
						{
							Log.WriteLog( string.Format( "下载时间组失败 原因：{0}", LanguageManager.GetString( code ) ) );
						}
						else
						{
							TimeIntervalF390GroupRecord record = null;
							record = new TimeIntervalF390GroupRecord();
							record.SelectedTimeInterval1 = buffer[0];
							record.SelectedTimeInterval2 = buffer[1];
							record.SelectedTimeInterval3 = buffer[2];
							groupRecordDic.Add( timeIntervalGroupId, record );
						}

					}
					Msg0x00000002Handler();
					resultAction( YKTResultCode.OK, groupRecordDic );
				}
				else
				{
					resultAction( YKTResultCode.ParamsError, groupRecordDic );
				}
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, groupRecordDic );
			}
		}

		/// <summary>
		/// 将所选中的时间组信息发送至指定的时间组ID
		/// </summary>
		public virtual void Msg0x0000001BHandler( Dictionary<int, TimeIntervalF390GroupRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction )
		{
			// Writes three interval numbers per group through one reused buffer. The byte casts
			// keep only the low eight bits, so 260 is sent as 4. Each group gets its own mapped
			// code while the overall code is OK.
			Dictionary<int, YKTResultCode> groupRecordDic = new Dictionary<int, YKTResultCode>();
			if ( IsConnect )
			{
				int result = 0;
				int bufferSize = 3;
				byte[] buffer = new byte[bufferSize];
				if ( groupList != null
					&& groupList.Count > 0 )
				{
					Msg0x00000001Handler();
					foreach ( var item in groupList )
					{
						buffer[0] = ( byte ) item.Value.SelectedTimeInterval1;
						buffer[1] = ( byte ) item.Value.SelectedTimeInterval2;
						buffer[2] = ( byte ) item.Value.SelectedTimeInterval3;

						result = F370_390_SDK.FK_SetGroupPassTime( AnHandleIndex, item.Key, buffer, bufferSize );
						ErrorCode code = ( ErrorCode ) result;
						if ( code != ErrorCode.OK )
						{
							Log.WriteLog( string.Format( "上传时间组失败 原因：{0}", LanguageManager.GetString( code ) ) );
						}
						groupRecordDic.Add( item.Key, ( ( ErrorCode ) result ).ToYKTResultCode() );
					}
					Msg0x00000002Handler();
					resultAction( YKTResultCode.OK, groupRecordDic );
				}
				else
				{
					resultAction( YKTResultCode.ParamsError, groupRecordDic );
				}
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, groupRecordDic );
			}
		}

		/// <summary>
		/// 获取时间段信息
		/// </summary>
		public virtual void Msg0x0000001CHandler( HashSet<int> personnelIDList, Action<YKTResultCode, Dictionary<int, TimeIntervalF390UserRecord>> resultAction )
		{
			// Each ID in personnelIDList is passed to FK_GetUserPassTime as the user, which
			// returns a group through groupID and three intervals through the buffer. These are
			// copied only on success; failed users are logged and omitted.
			Dictionary<int, TimeIntervalF390UserRecord> groupRecordDic = new Dictionary<int, TimeIntervalF390UserRecord>();
			if ( IsConnect )
			{
				int result = 0;
				int groupID = 0;
				int bufferSize = 3;
				byte[] buffer = new byte[bufferSize];
				if ( personnelIDList != null
					&& personnelIDList.Count > 0 )
				{
					Msg0x00000001Handler();
					foreach ( int timeIntervalGroupId in personnelIDList )
					{
						result = F370_390_SDK.FK_GetUserPassTime( AnHandleIndex, timeIntervalGroupId, ref groupID, buffer, bufferSize );
						ErrorCode code = ( ErrorCode ) result;
						if ( code != ErrorCode.OK )
						{
							Log.WriteLog( string.Format( "下载用户时间段失败 原因：{0}", LanguageManager.GetString( code ) ) );
						}
						else
						{
							TimeIntervalF390UserRecord record = null;
							record = new TimeIntervalF390UserRecord();
							record.SelectedTimeIntervalGroup = groupID;
							record.SelectedTimeInterval1 = buffer[0];
							record.SelectedTimeInterval2 = buffer[1];
							record.SelectedTimeInterval3 = buffer[2];
							groupRecordDic.Add( timeIntervalGroupId, record );
						}

					}
					Msg0x00000002Handler();
					resultAction( YKTResultCode.OK, groupRecordDic );
				}
				else
				{
					resultAction( YKTResultCode.ParamsError, groupRecordDic );
				}
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, groupRecordDic );
			}
		}

		/// <summary>
		/// 设置用户时间段
		/// </summary>
		public virtual void Msg0x0000001DHandler( Dictionary<int, TimeIntervalF390UserRecord> groupList, Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction )
		{
			// Sets each user's group and three intervals, with the same low-byte truncation as the
			// group upload and one mapped code per user.
			Dictionary<int, YKTResultCode> groupRecordDic = new Dictionary<int, YKTResultCode>();
			if ( IsConnect )
			{
				int result = 0;
				int bufferSize = 3;
				byte[] buffer = new byte[bufferSize];
				if ( groupList != null
					&& groupList.Count > 0 )
				{
					Msg0x00000001Handler();
					foreach ( var item in groupList )
					{
						buffer[0] = ( byte ) item.Value.SelectedTimeInterval1;
						buffer[1] = ( byte ) item.Value.SelectedTimeInterval2;
						buffer[2] = ( byte ) item.Value.SelectedTimeInterval3;

						result = F370_390_SDK.FK_SetUserPassTime( AnHandleIndex, item.Key, item.Value.SelectedTimeIntervalGroup, buffer, bufferSize );
						ErrorCode code = ( ErrorCode ) result;
						if ( code != ErrorCode.OK )
						{
							Log.WriteLog( string.Format( "上传用户时间段失败 原因：{0}", LanguageManager.GetString( code ) ) );
						}
						groupRecordDic.Add( item.Key, ( ( ErrorCode ) result ).ToYKTResultCode() );
					}
					Msg0x00000002Handler();
					resultAction( YKTResultCode.OK, groupRecordDic );
				}
				else
				{
					resultAction( YKTResultCode.ParamsError, groupRecordDic );
				}
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, groupRecordDic );
			}
		}

		/// <summary>
		/// 读取组合开门值
		/// </summary>
		/// <param name="resultAction"></param>
		public virtual void Msg0x0000001EHandler( Action<YKTResultCode, Dictionary<int, TimeIntervalF390AssembleRecord>> resultAction )
		{
			// Reads the combination settings as 20 bytes, split into ten two-byte values keyed 0
			// to 9 and decoded by BitConverter in the machine's byte order. An item is checked
			// when a value's decimal text contains the item's Tag text: on a little-endian
			// machine, bytes 0x7B 0x00 give 123, checking tags 1, 2, 3, 12, 23 or 123. A failed
			// read is logged, and the caller still gets OK with an empty dictionary.
			Dictionary<int, TimeIntervalF390AssembleRecord> groupRecordDic = new Dictionary<int, TimeIntervalF390AssembleRecord>();
			if ( IsConnect )
			{
				int result = 0;
				int bufferSize = 20;
				byte[] buffer = new byte[bufferSize];

				Msg0x00000001Handler();
				result = F370_390_SDK.FK_GetGroupMatch( AnHandleIndex, buffer, bufferSize );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "下载组合开门失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				else
				{
					byte[] groupBuffer = new byte[2];
					int index = 0;
					int writeIndex = 0;
					for ( ; index < buffer.Length; )
					{
						groupBuffer[0] = buffer[index];
						groupBuffer[1] = buffer[index + 1];
						short dd = BitConverter.ToInt16( groupBuffer, 0 );
						TimeIntervalF390AssembleRecord record = new TimeIntervalF390AssembleRecord();
						foreach ( var _item in record.AssembleList )
						{
							_item.IsChecked = dd.ToString().Contains( _item.Tag.ToString() );
						}
						groupRecordDic.Add( writeIndex, record );
						index += 2;
						writeIndex++;
					}
				}

				Msg0x00000002Handler();
				resultAction( YKTResultCode.OK, groupRecordDic );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, groupRecordDic );
			}
		}

		/// <summary>
		/// 将组合值发送至一体机(主要是闸机,读头)
		/// </summary>
		/// <param name="resultAction"></param>
		public virtual void Msg0x0000001FHandler( List<TimeIntervalF390AssembleRecord> assembleList, Action<YKTResultCode> resultAction )
		{
			Dictionary<int, TimeIntervalF390AssembleRecord> groupRecordDic = new Dictionary<int, TimeIntervalF390AssembleRecord>();
			if ( IsConnect )
			{
				int result = 0;
				int bufferSize = 20;
				byte[] buffer = new byte[bufferSize];
				// The array from GetByte replaces the allocated one, but the length passed to
				// FK_SetGroupMatch stays the fixed 20. The caller receives only the mapped SDK
				// code.
				buffer = TimeIntervalF390AssembleRecord.GetByte( assembleList ).ToArray();
				Msg0x00000001Handler();
				result = F370_390_SDK.FK_SetGroupMatch( AnHandleIndex, buffer, bufferSize );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "上传组合开门失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				else
				{
					byte[] groupBuffer = new byte[2];
					int index = 0;
					int writeIndex = 0;
					for ( ; index < buffer.Length; )
					{
						groupBuffer[0] = buffer[index];
						groupBuffer[1] = buffer[index + 1];
						short dd = BitConverter.ToInt16( groupBuffer, 0 );
						TimeIntervalF390AssembleRecord record = new TimeIntervalF390AssembleRecord();
						foreach ( var _item in record.AssembleList )
						{
							_item.IsChecked = dd.ToString().Contains( ( char ) _item.Tag );
						}
						groupRecordDic.Add( writeIndex, record );
						index += 2;
						writeIndex++;
					}
				}

				Msg0x00000002Handler();
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}
		/// <summary>
		/// 读取设备系统参数
		/// </summary>
		/// <param name="m_DeviceInfoIndex">可选择的机器参数的索引值</param>
		/// <param name="resultAction"></param>
		public virtual void Msg0x00000020Handler( DeviceInfoIndex m_DeviceInfoIndex, Action<YKTResultCode, int> resultAction )
		{
			// Reads one device setting chosen by the index. The value is 0 when offline and
			// otherwise whatever FK_GetDeviceInfo wrote.
			if ( IsConnect )
			{
				int result = 0;
				int tmpValue = 0;
				Msg0x00000001Handler();
				result = F370_390_SDK.FK_GetDeviceInfo( AnHandleIndex, ( int ) m_DeviceInfoIndex, ref tmpValue );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "获取系统参数失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				Msg0x00000002Handler();
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode(), tmpValue );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, 0 );
			}
		}

		/// <summary>
		/// 设置设备系统参数
		/// </summary>
		public virtual void Msg0x00000021Handler( DeviceInfoIndex m_DeviceInfoIndex, int tmpValue, Action<YKTResultCode> resultAction )
		{
			// Writes one device setting inside the busy bracket, logging a failure before
			// reporting it.
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_SetDeviceInfo( AnHandleIndex, ( int ) m_DeviceInfoIndex, tmpValue );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "设置系统参数失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				Msg0x00000002Handler();
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		/// <summary>
		/// 读取服务器IP、端口、服务器模式
		/// </summary>
		public virtual void Msg0x00000022Handler( Action<YKTResultCode, string, int, int> resultAction )
		{
			// Reads server IP, port and mode by reference; offline reports an empty IP and zeros.
			if ( IsConnect )
			{
				int result = 0;

				string ip = string.Empty;
				int port = 0;
				int serverMode = 0;

				Msg0x00000001Handler();
				result = F370_390_SDK.FK_GetServerNetInfo( AnHandleIndex, ref ip, ref port, ref serverMode );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "获取服务器信息失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				Msg0x00000002Handler();
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode(), ip, port, serverMode );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline, string.Empty, 0, 0 );
			}
		}

		/// <summary>
		/// 设置服务器IP、端口、服务器模式
		/// </summary>
		public virtual void Msg0x00000023Handler( string ip, int port, int serverMode, Action<YKTResultCode> resultAction )
		{
			// Writes the server address settings inside the busy bracket, logging and reporting a
			// failure like the read above.
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_SetServerNetInfo( AnHandleIndex, ip, port, serverMode );
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "设置服务器信息失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				Msg0x00000002Handler();
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		#region 导入用户 
		/// <summary>
		/// 从文件导入人员 *.fp7
		/// </summary>
		public virtual void Msg0x00000024Handler( string path, Action<YKTResultCode, Dictionary<int, DevToPersonnelRecord>> resultAction )
		{
			// Imports enrolled users from a file through the SDK's USB routines. The busy bracket
			// opens without an IsConnect check and always closes at the end. Entries are
			// accumulated by personnel ID until FK_USBGetOneEnrollData returns anything other than
			// 1.
			Msg0x00000001Handler();
			int result = 0;
			Dictionary<int, DevToPersonnelRecord> personnelDic = new Dictionary<int, DevToPersonnelRecord>();
			result = F370_390_SDK.FK_SetUDiskFileFKModel( AnHandleIndex, "FOW638FFi3" );
			// This read's result replaces the previous one, so it alone decides whether the entry
			// loop runs and which code the caller finally receives.
			result = F370_390_SDK.FK_USBReadAllEnrollDataFromFile( AnHandleIndex, path );

			ErrorCode code = ( ErrorCode ) result;
			if ( code != ErrorCode.OK )
			{
				Log.WriteLog( string.Format( "导入文件失败 原因：{0}", LanguageManager.GetString( code ) ) );
			}
			while ( result == 1 )
			{
				int personnelID = 0;
				int backupIndex = 0;
				int privilege = 0;
				int isUse = 0;
				// A fresh buffer is allocated for every entry, so a face record can keep it
				// without later entries overwriting it. The name is passed in as 256 spaces.
				byte[] buffer = new byte[FACE_DATA_SIZE];
				uint moorSwitchTime = 0;
				string personnelName = new string( ' ', 256 );
				result = F370_390_SDK.FK_USBGetOneEnrollData( AnHandleIndex, ref personnelID, ref backupIndex, ref privilege, buffer, ref moorSwitchTime, ref isUse, ref personnelName );
				if ( result == 1 )
				{
					// The first entry for an ID creates the record and takes its name, privilege
					// and enabled flag. Later entries for the same ID only add slot data and
					// feature flags.
					if ( !personnelDic.ContainsKey( personnelID ) )
					{
						var personnel = new DevToPersonnelRecord();
						personnel.MachinePrivilege = ( MachinePrivilege ) privilege;
						personnel.PersonnelID = personnelID;
						personnel.IsUse = ( isUse == 1 ? true : false );
						personnel.Name = personnelName;
						switch ( ( BackupNumber ) backupIndex )
						{
							case BackupNumber.BACKUP_PSW:
								byte[] pwdBuff = new byte[PWD_DATA_SIZE];
								// Password entries copy the first PWD_DATA_SIZE bytes and take the
								// numeric value from the SDK. When that value is 0, the text
								// decoded by showCardorPasswd is parsed up to its first NUL, so
								// "1234" followed by NULs gives 1234; text that does not parse
								// leaves Password at 0.
								Array.Copy( buffer, pwdBuff, PWD_DATA_SIZE );
								personnel.Password = moorSwitchTime;
								personnel.PasswordData = pwdBuff;

								uint moorSwitchTimepwd = 0;
								if ( personnel.Password == 0 )
								{
									string result12 = showCardorPasswd( pwdBuff );
									if ( !string.IsNullOrWhiteSpace( result12 ) )
									{
										if ( result12.Contains( '\0' ) )
										{
											if ( uint.TryParse( result12.Substring( 0, result12.IndexOf( '\0' ) ), out moorSwitchTimepwd ) )
											{
												personnel.Password = moorSwitchTimepwd;
											}
										}
										else
										{
											if ( uint.TryParse( result12, out moorSwitchTimepwd ) )
											{
												personnel.Password = moorSwitchTimepwd;
											}
										}
									}
								}
								personnel.Feature |= FeatureType.Pwd;
								break;
							case BackupNumber.BACKUP_CARD:
								byte[] cardBuff = new byte[PWD_DATA_SIZE];
								// Card entries follow the same rule, parsing the decoded text
								// before its first NUL when the numeric card value is 0.
								Array.Copy( buffer, cardBuff, PWD_DATA_SIZE );
								personnel.CardNo = moorSwitchTime;
								personnel.CardNoData = cardBuff;
								if ( personnel.CardNo == 0 )
								{
									string result12 = showCardorPasswd( cardBuff );
									if ( !string.IsNullOrWhiteSpace( result12 ) )
									{
										uint cardNo;
										if ( uint.TryParse( result12.Split( '\0' )[0], out cardNo ) )
										{
											personnel.CardNo = cardNo;
										}
									}
								}
								personnel.Feature |= FeatureType.IDCard;
								break;
							case BackupNumber.BACKUP_Face:
								// Face entries keep the whole FACE_DATA_SIZE read buffer.
								personnel.FaceBuffer = buffer;
								personnel.Feature |= FeatureType.Face;
								break;
							default:
								// Fingerprint entries go to the lowest free key: with keys 0 and 1
								// already present, the new template gets key 2. FingerCount grows
								// by one for each.
								byte[] fingerBuff = new byte[FP_DATA_SIZE];
								Array.Copy( buffer, fingerBuff, FP_DATA_SIZE );
								int i = 0;
								for ( ; ; i++ )
								{
									if ( !personnel.FingerBuffer.ContainsKey( i ) )
									{
										break;
									}
								}
								personnel.FingerCount += 1;
								personnel.FingerBuffer.Add( i, fingerBuff );
								personnel.Feature += ( int ) FeatureType.Fingerprint;
								break;
						}
						personnelDic.Add( personnelID, personnel );
					}
					else
					{
						// Same slot handling for a person already seen; the name, privilege and
						// enabled flag from the first entry are kept.
						var personnel = personnelDic[personnelID];
						switch ( ( BackupNumber ) backupIndex )
						{
							case BackupNumber.BACKUP_PSW:
								byte[] pwdBuff = new byte[PWD_DATA_SIZE];
								Array.Copy( buffer, pwdBuff, PWD_DATA_SIZE );
								personnel.Password = moorSwitchTime;
								uint moorSwitchTimepwd = 0;
								if ( personnel.Password == 0 )
								{
									string result12 = showCardorPasswd( pwdBuff );
									if ( !string.IsNullOrWhiteSpace( result12 ) )
									{
										if ( result12.Contains( '\0' ) )
										{
											if ( uint.TryParse( result12.Substring( 0, result12.IndexOf( '\0' ) ), out moorSwitchTimepwd ) )
											{
												personnel.Password = moorSwitchTimepwd;
											}
										}
										else
										{
											if ( uint.TryParse( result12, out moorSwitchTimepwd ) )
											{
												personnel.Password = moorSwitchTimepwd;
											}
										}
									}
								}
								personnel.PasswordData = pwdBuff;
								personnel.Feature |= FeatureType.Pwd;
								break;
							case BackupNumber.BACKUP_CARD:
								byte[] cardBuff = new byte[PWD_DATA_SIZE];
								Array.Copy( buffer, cardBuff, PWD_DATA_SIZE );
								personnel.CardNo = moorSwitchTime;
								personnel.CardNoData = cardBuff;
								if ( personnel.CardNo == 0 )
								{
									string result12 = showCardorPasswd( cardBuff );
									if ( !string.IsNullOrWhiteSpace( result12 ) )
									{
										uint cardNo;
										if ( uint.TryParse( result12.Split( '\0' )[0], out cardNo ) )
										{
											personnel.CardNo = cardNo;
										}
									}
								}
								personnel.Feature |= FeatureType.IDCard;
								break;
							case BackupNumber.BACKUP_Face:
								personnel.FaceBuffer = buffer;
								personnel.Feature |= FeatureType.Face;
								break;
							default:
								byte[] fingerBuff = new byte[FP_DATA_SIZE];
								Array.Copy( buffer, fingerBuff, FP_DATA_SIZE );
								int i = 0;
								for ( ; ; i++ )
								{
									if ( !personnel.FingerBuffer.ContainsKey( i ) )
									{
										break;
									}
								}
								personnel.FingerCount += 1;
								personnel.FingerBuffer.Add( i, fingerBuff );
								personnel.Feature |= FeatureType.Fingerprint;
								break;
						}
					}
				}
			}
			Msg0x00000002Handler();
			// The code from the file read is reported, even if it was an error, together with
			// whatever records were collected.
			resultAction( code.ToYKTResultCode(), personnelDic );

		}

		/// <summary>
		/// 导出人员至指定路径文件 *.fp7
		/// </summary>
		public virtual void Msg0x00000025Handler( string path, List<DevToPersonnelRecord> recordList,
			Action<YKTResultCode, Dictionary<int, YKTResultCode>> resultAction )
		{
			// Exports records to a file by staging each slot with FK_USBSetOneEnrollData, then
			// calling FK_USBWriteAllEnrollDataToFile. Each record's own Feature flags pick what is
			// staged, including faces on any device type. The bracket opens before the connection
			// check, so the offline branch closes it too.
			int result = 0;
			Dictionary<int, YKTResultCode> resultDic = new Dictionary<int, YKTResultCode>();
			Msg0x00000001Handler();
			if ( IsConnect )
			{
				result = F370_390_SDK.FK_SetUDiskFileFKModel( AnHandleIndex, "FOW638FFi3" );

				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = ( record, callback ) =>
				 {
					 // A blank name is replaced with 256 spaces on the caller's record itself
					 // before any data is staged.
					 if ( string.IsNullOrWhiteSpace( record.Name ) )
					 {
						 record.Name = new string( ' ', 256 );
					 }
					 CommFunction.AsynForeachList( record.FingerBuffer.ToList(), ( keyPair, nextAction ) =>
					 {
						 // Every staged slot carries the record's password value and enabled flag
						 // along with the slot data.
						 result = F370_390_SDK.FK_USBSetOneEnrollData( AnHandleIndex, record.PersonnelID, keyPair.Key, ( int ) record.MachinePrivilege, keyPair.Value, ( int ) record.Password, record.IsUse ? 1 : 0, record.Name );
						 ErrorCode code = ( ErrorCode ) result;
						 if ( code == ErrorCode.OK )
						 {
							 nextAction();
						 }
						 else
						 {
							 Log.WriteLog( string.Format( "F370~390 上传人员登记ID：{0} 的第{1}个指纹数据失败 原因：{2}"
								 , record.PersonnelID, keyPair.Key, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
							 callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
						 }
					 }, ( ) => { callback( YKTResultCode.OK ); } );
				 };

				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = ( record, callback ) =>
				 {
					 if ( string.IsNullOrWhiteSpace( record.Name ) )
					 {
						 record.Name = new string( ' ', 256 );
					 }
					 if ( record.FaceBuffer.Length > 1 )
					 {
						 result = F370_390_SDK.FK_USBSetOneEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face, ( int ) record.MachinePrivilege,
							 record.FaceBuffer, ( int ) record.Password, record.IsUse ? 1 : 0, record.Name );
						 ErrorCode code = ( ErrorCode ) result;
						 if ( code != ErrorCode.OK )
						 {
							 Log.WriteLog( string.Format( "F370~390 上传人脸数据失败 人员登记ID：{0}  原因：{1}"
								 , record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
						 }
						 callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
					 }
					 else
					 {
						 callback( YKTResultCode.OK );
					 }
				 };

				Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = ( record, type, callback ) =>
				 {
					 if ( string.IsNullOrWhiteSpace( record.Name ) )
					 {
						 record.Name = new string( ' ', 256 );
					 }
					 BackupNumber backupIndex = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
					 byte[] buff = type == 0 ? record.PasswordData : record.CardNoData;

					 if ( buff.Length > 1 )
					 {
						 result = F370_390_SDK.FK_USBSetOneEnrollData( AnHandleIndex, record.PersonnelID, ( int ) backupIndex, ( int ) record.MachinePrivilege,
							   buff, ( int ) record.Password, record.IsUse ? 1 : 0, record.Name );
						 ErrorCode code = ( ErrorCode ) result;
						 if ( code != ErrorCode.OK )
						 {
							 Log.WriteLog( string.Format( "F370~390 上传人员密码或卡号失败 登记ID：{0}  原因：{1}"
								 , record.PersonnelID, LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
						 }
						 callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
					 }
					 else
					 {
						 callback( YKTResultCode.OK );
					 }
				 };

				// Each person's code is the last failing feature's code; a personnel ID seen twice
				// keeps its first result.
				CommFunction.AsynForeachList( recordList, ( record, nextAction ) =>
				{
					YKTResultCode resultCode2 = YKTResultCode.OK;

					List<FeatureType> featureTypeList = new List<FeatureType>();
					if ( ( ( int ) record.Feature & ( int ) FeatureType.Fingerprint ) == ( int ) FeatureType.Fingerprint )
					{
						featureTypeList.Add( FeatureType.Fingerprint );
					}
					if ( ( ( int ) record.Feature & ( int ) FeatureType.Face ) == ( int ) FeatureType.Face )
					{
						featureTypeList.Add( FeatureType.Face );
					}
					if ( ( ( int ) record.Feature & ( int ) FeatureType.Pwd ) == ( int ) FeatureType.Pwd )
					{
						featureTypeList.Add( FeatureType.Pwd );
					}
					if ( ( ( int ) record.Feature & ( int ) FeatureType.IDCard ) == ( int ) FeatureType.IDCard )
					{
						featureTypeList.Add( FeatureType.IDCard );
					}
					CommFunction.AsynForeachList( featureTypeList,
						( featureType, nextAction2 ) =>
						{
							switch ( featureType )
							{
								case FeatureType.Fingerprint:
									setFingerAction( record, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								case FeatureType.Face:
									setFaceAction( record, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								case FeatureType.IDCard:
									setPwdorCardAction( record, 1, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								case FeatureType.Pwd:
									setPwdorCardAction( record, 0, resultCode =>
									{
										if ( resultCode.IsError() )
										{
											resultCode2 = resultCode;
										}
										nextAction2();
									} );
									break;
								default:
									break;
							}
						}, ( ) =>
						{
							if ( !resultDic.ContainsKey( record.PersonnelID ) )
							{
								resultDic.Add( record.PersonnelID, resultCode2 );
							}
							nextAction();
						} );
				}, ( ) =>
				{
					// A failed file write is only logged; the caller still receives OK with the
					// per-person codes.
					result = F370_390_SDK.FK_USBWriteAllEnrollDataToFile( AnHandleIndex, path );
					ErrorCode code1 = ( ErrorCode ) result;
					if ( code1 != ErrorCode.OK )
					{
						Log.WriteLog( string.Format( "F370~390 导出人员信息文件失败  原因：{0}"
								   , LanguageManager.GetString( ( ( ErrorCode ) result ).ToYKTResultCode() ) ) );
					}

					Msg0x00000002Handler();
					resultAction( YKTResultCode.OK, resultDic );
				} );

			}
			else
			{
				Msg0x00000002Handler();
				resultAction( YKTResultCode.DeviceOffline, resultDic );
			}

		}
		#endregion

		/// <summary>
		/// 清除用户及记录
		/// </summary>
		public virtual void Msg0x00000026Handler( Action<YKTResultCode> resultAction )
		{
			// Clears users and access records together with FK_ClearKeeperData inside the busy
			// bracket.
			if ( IsConnect )
			{
				Msg0x00000001Handler();
				var result = F370_390_SDK.FK_ClearKeeperData( AnHandleIndex );
				Msg0x00000002Handler();
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "清除所有用户与出入记录失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				resultAction( ( ( ErrorCode ) result ).ToYKTResultCode() );
			}
			else
			{
				resultAction( YKTResultCode.DeviceOffline );
			}
		}

		#region 删除用户
		/// <summary>
		/// 删除用户
		/// </summary>
		public virtual void Msg0x00000027Handler( List<DevToPersonnelRecord> personnelList, int m_RemoveBackupNumber,
			 Action<int, YKTResultCode, bool> resultAction )
		{

			// Deletes enrolled data per person according to m_RemoveBackupNumber. Mode 0 removes
			// finger slots 0 to 2 plus password, card and, on an F370, face; 1 removes finger
			// slots 0 to 2; 2 the card; 3 the password; 4 the face on an F370. Each person gets
			// (ID, code, false), and the end brings (0, OK, true).
			if ( IsConnect )
			{
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setAllAction = null;
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFingerAction = null;
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setFaceAction = null;
				Action<DevToPersonnelRecord, int, Action<YKTResultCode>> setPwdorCardAction = null;

				int result = 0;

				if ( personnelList != null && personnelList.Count > 0 )
				{
					// The all and finger deletes ignore the SDK results and always report OK; only
					// the single-slot deletes pass on a mapped code.
					setAllAction = ( record, callback ) =>
					{
						List<int> list = new List<int>();
						list.Add( 0 );
						list.Add( 1 );
						list.Add( 2 );
						CommFunction.AsynForeachList( list, ( index, nextAction ) =>
						{
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, index );
							nextAction();
						}, ( ) =>
						{
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_PSW );
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_CARD );
							if ( Device.ObjectType == ObjectType.F370 )
							{
								result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face );
							}
							callback( ErrorCode.OK.ToYKTResultCode() );
						} );
					};

					setFingerAction = ( record, callback ) =>
					{
						List<int> list = new List<int>();
						list.Add( 0 );
						list.Add( 1 );
						list.Add( 2 );
						CommFunction.AsynForeachList( list, ( index, nextAction ) =>
						{
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, index );
							nextAction();
						}, ( ) =>
						{
							callback( ErrorCode.OK.ToYKTResultCode() );
						} );
					};

					setFaceAction = ( record, callback ) =>
					{
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) BackupNumber.BACKUP_Face );
						callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
					};

					setPwdorCardAction = ( record, type, callback ) =>
					{
						BackupNumber backupIndex = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, record.PersonnelID, ( int ) backupIndex );
						callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
					};

					Msg0x00000001Handler();
					// People are handled one after another; each person's callback fires before
					// the next person's deletes start.
					CommFunction.AsynForeachList( personnelList, ( record, callback ) =>
					{
						YKTResultCode resultCode2 = YKTResultCode.OK;

						switch ( m_RemoveBackupNumber )
						{
							case 0:
								setAllAction( record, resultCode =>
								{
									if ( resultCode.IsError() )
									{
										resultCode2 = resultCode;
									}
									resultAction( record.PersonnelID, resultCode2, false );
									callback();
								} );
								break;
							case 1:

								setFingerAction( record, resultCode =>
								{
									if ( resultCode.IsError() )
									{
										resultCode2 = resultCode;
									}
									resultAction( record.PersonnelID, resultCode2, false );
									callback();
								} );
								break;
							case 2:
								setPwdorCardAction( record, 1, resultCode =>
								{
									if ( resultCode.IsError() )
									{
										resultCode2 = resultCode;
									}
									resultAction( record.PersonnelID, resultCode2, false );
									callback();
								} );
								break;
							case 3:
								setPwdorCardAction( record, 0, resultCode =>
								{
									if ( resultCode.IsError() )
									{
										resultCode2 = resultCode;
									}
									resultAction( record.PersonnelID, resultCode2, false );
									callback();
								} );
								break;
							case 4:
								if ( Device.ObjectType == ObjectType.F370 )
								{
									setFaceAction( record,
										resultCode =>
										{
											if ( resultCode.IsError() )
											{
												resultCode2 = resultCode;
											}
											resultAction( record.PersonnelID, resultCode2, false );
											callback();
										}
									);
								}
								else
								{
									// On devices other than F370, mode 4 moves to the next person
									// without a per-person callback.
									callback();
								}
								break;
						}

					}, ( ) =>
					{
						Msg0x00000002Handler();
						resultAction( 0, YKTResultCode.OK, true );
					} );
				}
				else
				{
					resultAction( 0, YKTResultCode.ParamsError, true );
				}
			}
			else
			{
				resultAction( 0, YKTResultCode.DeviceOffline, true );
			}
		}


		/// <summary>
		/// Single-person delete using the same mode numbers; here mode 0 also removes the face slot
		/// on an F390. The caller is notified before the busy bracket closes.
		/// </summary>
		public virtual void Msg0x00000027HandlerV2( int machinePersonnelID, int m_RemoveBackupNumber, Action<int, YKTResultCode> resultAction )
		{
			if ( IsConnect )
			{
				Action<Action<YKTResultCode>> setAllAction = ( callback ) =>
				{
					int result;
					List<int> list = new List<int>();
					list.Add( 0 );
					list.Add( 1 );
					list.Add( 2 );
					CommFunction.AsynForeachList( list, ( index, nextAction ) =>
					{
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, index );
						nextAction();
					}, ( ) =>
					{
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, ( int ) BackupNumber.BACKUP_PSW );
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, ( int ) BackupNumber.BACKUP_CARD );
						if ( Device.ObjectType == ObjectType.F370
							|| Device.ObjectType == ObjectType.F390 )
						{
							result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, ( int ) BackupNumber.BACKUP_Face );
						}
						callback( ErrorCode.OK.ToYKTResultCode() );
					} );
				};

				Action<Action<YKTResultCode>> setFingerAction = ( callback ) =>
				{
					int result;
					List<int> list = new List<int>();
					list.Add( 0 );
					list.Add( 1 );
					list.Add( 2 );
					CommFunction.AsynForeachList( list, ( index, nextAction ) =>
					{
						result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, index );
						nextAction();
					}, ( ) =>
					{
						callback( ErrorCode.OK.ToYKTResultCode() );
					} );
				};

				Action<Action<YKTResultCode>> setFaceAction = ( callback ) =>
				{
					int result;
					result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, ( int ) BackupNumber.BACKUP_Face );
					ErrorCode code = ( ErrorCode ) result;
					callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
				};

				Action<int, Action<YKTResultCode>> setPwdorCardAction = ( type, callback ) =>
				{
					int result;
					BackupNumber backupIndex = type == 0 ? BackupNumber.BACKUP_PSW : BackupNumber.BACKUP_CARD;
					result = F370_390_SDK.FK_DeleteEnrollData( AnHandleIndex, machinePersonnelID, ( int ) backupIndex );
					ErrorCode code = ( ErrorCode ) result;
					callback( ( ( ErrorCode ) result ).ToYKTResultCode() );
				};

				#region 按类型删除

				Msg0x00000001Handler();

				YKTResultCode resultCode2 = YKTResultCode.OK;

				switch ( m_RemoveBackupNumber )
				{
					case 0:
						setAllAction( ( resultCode ) =>
						{
							if ( resultCode.IsError() )
							{
								resultCode2 = resultCode;
							}

							resultAction( machinePersonnelID, resultCode2 );

							Msg0x00000002Handler();

						} );
						break;
					case 1:

						setFingerAction( ( resultCode ) =>
						{
							if ( resultCode.IsError() )
							{
								resultCode2 = resultCode;
							}

							resultAction( machinePersonnelID, resultCode2 );

							Msg0x00000002Handler();
						} );
						break;
					case 2:
						setPwdorCardAction( 1, ( resultCode ) =>
						{
							if ( resultCode.IsError() )
							{
								resultCode2 = resultCode;
							}

							resultAction( machinePersonnelID, resultCode2 );

							Msg0x00000002Handler();
						} );

						break;
					case 3:
						setPwdorCardAction( 0, ( resultCode ) =>
						{
							if ( resultCode.IsError() )
							{
								resultCode2 = resultCode;
							}

							resultAction( machinePersonnelID, resultCode2 );

							Msg0x00000002Handler();
						} );
						break;
					case 4:
						if ( Device.ObjectType == ObjectType.F370 )
						{
							setFaceAction( ( resultCode ) =>
							{
								if ( resultCode.IsError() )
								{
									resultCode2 = resultCode;
								}

								resultAction( machinePersonnelID, resultCode2 );

								Msg0x00000002Handler();
							} );
						}
						else
						{
							// Without face support, mode 4 re-enables the device and reports OK
							// with ID 0 rather than the personnel ID.
							Msg0x00000002Handler();

							//直接返回成功
							resultAction( 0, YKTResultCode.OK );
						}

						break;
				}
				#endregion
			}
			else
			{
				resultAction( 0, YKTResultCode.DeviceOffline );
			}
		}
		#endregion

		#region 设置用户权限
		/// <summary>
		/// 设置用户权限
		/// </summary>
		public virtual void Msg0x00000028Handler( List<DevToPersonnelRecord> personnelList, int m_PersonnelNumber,
			Action<int, YKTResultCode, bool> resultAction )
		{
			// Applies FK_ModifyPrivilege with 0 and m_PersonnelNumber to each person in turn. Each
			// person gets (ID, mapped code, false), and the end brings (0, OK, true).
			int result = 0;

			if ( IsConnect )
			{
				Action<DevToPersonnelRecord, Action<YKTResultCode>> setPrivilegeAction = null;

				if ( personnelList != null && personnelList.Count > 0 )
				{
					setPrivilegeAction = ( record, callback ) =>
					{
						result = F370_390_SDK.FK_ModifyPrivilege( AnHandleIndex, record.PersonnelID, 0, m_PersonnelNumber );
						ErrorCode code = ( ErrorCode ) result;
						callback( code.ToYKTResultCode() );
					};

					Msg0x00000001Handler();
					CommFunction.AsynForeachList( personnelList, ( record, nextAction ) =>
					{
						YKTResultCode resultCode2 = YKTResultCode.OK;

						setPrivilegeAction( record, resultCode =>
						{
							if ( resultCode.IsError() )
							{
								resultCode2 = resultCode;
							}
							resultAction( record.PersonnelID, resultCode2, false );
							nextAction();
						} );
					}, ( ) =>
					{
						Msg0x00000002Handler();
						resultAction( 0, YKTResultCode.OK, true );
					} );
				}
				else
				{
					resultAction( 0, YKTResultCode.ParamsError, true );
				}
			}
			else
			{
				resultAction( 0, YKTResultCode.DeviceOffline, true );
			}
		}

		#endregion
		/// <summary>
		/// 从文件导入出入记录
		/// </summary>
		/// <param name="path">文件完整路径</param>
		/// <param name="resultAction">文件操作</param>
		public virtual void Msg0x00000029Handler( string path, Action<YKTResultCode, List<SwingRecord>> resultAction )
		{
			// Loads an access-log file and returns all its records at once, without an IsConnect
			// check or busy bracket. The machine ID is taken from the file name between the last
			// '_' and the last '.': "log_12.dat" gives 12.
			int personnelId = 0;
			int mode = 0;
			int inOutMode = 0;
			DateTime dTime = DateTime.MinValue;
			int result = 0;
			List<SwingRecord> records = new List<SwingRecord>();
			result = F370_390_SDK.FK_USBLoadGeneralLogDataFromFile( AnHandleIndex, path );
			// With no '_' the whole path is used, so "C:\logs\7.dat" becomes "C:\logs\7", fails to
			// parse, and the caller gets INVALID_PARAM with no records. A path without '.' throws
			// from Substring.
			var firstOne = path.Substring( path.LastIndexOf( "_" ) + 1 );
			var firstTwo = firstOne.Substring( 0, firstOne.LastIndexOf( "." ) );
			int machineID = 0;
			if ( int.TryParse( firstTwo, out machineID ) )
			{
				ErrorCode code = ( ErrorCode ) result;
				if ( code != ErrorCode.OK )
				{
					Log.WriteLog( string.Format( "导入通行记录文件失败 原因：{0}", LanguageManager.GetString( code ) ) );
				}
				else
				{
					// Records are read until FK_GetGeneralLogData stops returning OK; the code
					// reported is the file-load result.
					while ( true )
					{
						result = F370_390_SDK.FK_GetGeneralLogData( AnHandleIndex, ref personnelId, ref mode, ref inOutMode, ref dTime );
						if ( result != ( int ) ErrorCode.OK )
						{
							if ( result == ( int ) ErrorCode.DATAARRAY_END )
							{
								result = ( int ) ErrorCode.OK;
							}
							break;
						}
						// The in/out mode read from each entry is not stored on SwingRecord.
						SwingRecord record = new SwingRecord();
						record.MachineID = machineID;
						record.PersonnelID = personnelId;
						record.Mode = ( VerifyMode ) mode;
						record.DTime = dTime;
						records.Add( record );
					}
				}
				resultAction( code.ToYKTResultCode(), records );
			}
			else
			{
				resultAction( ( ( ErrorCode ) ( ( int ) ErrorCode.INVALID_PARAM ) ).ToYKTResultCode(), records );
			}
		}

		#region 其他方法
		/// <summary>
		/// Parses raw password or card enrolment data into text. Bytes 0..7 hold a tag, and the
		/// payload runs from byte 8 up to the first zero byte. An "IDC" tag yields a card number
		/// and a "PWD" tag yields a decrypted password. Any other tag, an empty payload, or card text
		/// that is no number returns an empty string. The input must be at least 8 bytes long, because the payload array is
		/// sized as length minus 8.
		/// </summary>
		public string showCardorPasswd( byte[] byteCurrEnrollDate )
		{
			// The input is copied into a zero-padded FACE_DATA_SIZE array, so an input shorter
			// than that always has a zero for the scan to stop at.
			byte[] SCurrentEnrollDate = new byte[FACE_DATA_SIZE];
			Array.Copy( byteCurrEnrollDate, SCurrentEnrollDate, byteCurrEnrollDate.Length );
			byte[] SAlgVer = new byte[8];
			byte[] SCurrentEnrollDateNew = new byte[byteCurrEnrollDate.Length - 8];
			string strAlgVer = "";
			int TotalLen = SCurrentEnrollDate.Length; //数据长度
			int j;
			// Bytes before the first zero are split into the tag (the first eight, decoded once
			// byte 7 is reached) and the payload (the rest). The first zero sets TotalLen to its
			// index minus 8: an 8-byte tag, then "12345", then a zero at index 13 gives TotalLen
			// 5.
			for ( j = 0; j < SCurrentEnrollDate.Length; j++ )
			{
				if ( SCurrentEnrollDate[j] == 0 )
				{
					TotalLen = j - 8;
					break;
				}
				else if ( j < 8 )
				{
					SAlgVer[j] = SCurrentEnrollDate[j];
					if ( j == 7 )
					{
						strAlgVer = System.Text.Encoding.ASCII.GetString( SAlgVer );
					}
				}
				else
				{
					SCurrentEnrollDateNew[j - 8] = byteCurrEnrollDate[j];
				}
			}

			// A zero inside the tag gives a TotalLen of zero or less, and the tag text stays
			// empty.
			if ( TotalLen < 1 )
			{
				return string.Empty;
			}
			byte[] realCurrentEnrollDate = new byte[TotalLen];
			Array.Copy( SCurrentEnrollDateNew, realCurrentEnrollDate, realCurrentEnrollDate.Length );

			if ( strAlgVer.StartsWith( "IDC" ) )//卡号
			{
				long ll;
				if ( !long.TryParse( System.Text.Encoding.ASCII.GetString( realCurrentEnrollDate ), out ll ) )
				{
					return string.Empty;
				}
				// A negative number is wrapped into the unsigned 32-bit range: -1 becomes
				// 4294967295.
				if ( ll < 0 )
				{
					ll = 0xffffffff + ll + 1;
				}
				return ll.ToString();
			}
			else if ( strAlgVer.StartsWith( "PWD" ) )
			{
				byte[] realData = new byte[realCurrentEnrollDate.Length];
				// The payload is decrypted into a same-length buffer and decoded as ASCII, with no
				// trimming here; Msg0x00000024Handler cuts the text at its first NUL.
				F370_390_Util.FKHS3760_DecryptPwd( realCurrentEnrollDate, ref realData, realData.Length );
				string sFourByteData = System.Text.Encoding.ASCII.GetString( realData );

				return sFourByteData.ToString();
			}
			else
			{
				return string.Empty;
			}
		}
		#endregion
		#endregion
		#endregion
	}
}
