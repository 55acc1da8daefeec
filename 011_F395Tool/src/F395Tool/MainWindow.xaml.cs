/*
 * Main window of a desktop tool that configures a networked device over one TCP command
 * connection, plus an HTTP port on the same host. The Loaded handler creates the TcpClient, the
 * log collections and the option lists. The connect button opens or closes that client, and every
 * other command first checks that it is connected. Each TCP command serializes a request object to
 * JSON, writes it as UTF-8 followed by two zero bytes, and takes one blocking Read as the reply,
 * all on the UI thread. Status lines go through AddOperatorLog and raw traffic through WriteLog,
 * and both queue their work on the Dispatcher. Saving settings and a successful WebSocket address
 * write both end with a reboot command over TCP.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.F398.Struct;
using Selnetix.Language;
using Selnetix.YKT.Windows;
using Selnetix.Http;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Windows.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace F395Tool
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Sent as the key parameter with both HTTP requests to the device: the WebSocket address
        /// read and the WebSocket address write.
        /// </summary>
        private const string KEY = "abc";

        /// <summary>
        /// Shared helper for the asynchronous HTTP calls. Its success and error callbacks are given
        /// lambdas that report only through the Dispatcher-based log helpers.
        /// </summary>
        public HttpHelper HttpHandler = new HttpHelper();

        /// <summary>
        /// Only builds the XAML tree. The TCP client and every bound collection are created later
        /// in MainWindow_Loaded.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Until Loaded fires, the bound collections and the TcpClient are still null.
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes before doing any work, so the setup below runs at most once even if
            // Loaded is raised again.
            this.Loaded -= new RoutedEventHandler(MainWindow_Loaded);

            // Sets the tool's own string language. The language written to the device is chosen
            // separately through SelectedLanguageType.
            LanguageManager.InitLanguage(Selnetix.Language.LanguageType.EN_US);

            // This single client is reused by every command. btnConnect_Click replaces it only
            // after a connect attempt has hit an ObjectDisposedException.
            F395TcpClient = new TcpClient();
            // Sends and reads time out after 3 seconds, so a silent device does not leave a
            // read blocked.
            F395TcpClient.SendTimeout = 3000;
            F395TcpClient.ReceiveTimeout = 3000;

            // Collections are assigned through the dependency-property setters, so XAML bindings
            // pick up the new instances.
            OperatorLogList = new ObservableCollection<OperatorRecord>();

            SendRecordList = new ObservableCollection<CmdLogRecord>();
            ReceiveRecordList = new ObservableCollection<CmdLogRecord>();

            // Each pair holds the enum value used by btnSend_Click and the Chinese caption shown
            // to the user. Only the selected enum is read back.
            ProtocolTypeList = new ObservableCollection<KeyValuePair<ProtocolType, string>>();
            LanguageTypeList = new ObservableCollection<KeyValuePair<LanguageType, string>>();

            ProtocolTypeList.Add(new KeyValuePair<ProtocolType, string>(ProtocolType.Green, "绿色后台"));
            ProtocolTypeList.Add(new KeyValuePair<ProtocolType, string>(ProtocolType.Http, "Http协议"));

            LanguageTypeList.Add(new KeyValuePair<LanguageType, string>(LanguageType.Chinese, "中文"));
            LanguageTypeList.Add(new KeyValuePair<LanguageType, string>(LanguageType.English, "英文"));

            // Each function row carries a Tag and an IsChecked state. btnSend_Click turns every
            // known tag into a 0/1 flag in the device config.
            F395SysFuncList = new ObservableCollection<F395SysFuncRecord>(F395SysFuncRecord.CreateEmptyList(true));
        }

        public TcpClient F395TcpClient {
            get;
            set;
        }

        //连接机器标志
        private bool isAreadyConnectDevice = false;

        #region Properties

        /// <summary>
        /// Status lines shown in listBox. AddOperatorLog appends to it and double-clicking the list
        /// clears it.
        /// </summary>
        public static readonly DependencyProperty OperatorLogListProperty =
            DependencyProperty.Register("OperatorLogList", typeof(ObservableCollection<OperatorRecord>), typeof(MainWindow), new PropertyMetadata(null));

        public ObservableCollection<OperatorRecord> OperatorLogList {
            get { return (ObservableCollection<OperatorRecord>)GetValue(OperatorLogListProperty); }
            set { SetValue(OperatorLogListProperty, value); }
        }


        public static readonly DependencyProperty ConnectEnabledProperty =
            DependencyProperty.Register("ConnectEnabled", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));

        public bool ConnectEnabled
        {
            get { return (bool)GetValue(ConnectEnabledProperty); }
            set { SetValue(ConnectEnabledProperty, value); }
        }

        public static readonly DependencyProperty F395SysFuncListProperty =
            DependencyProperty.Register("F395SysFuncList", typeof(ObservableCollection<F395SysFuncRecord>), typeof(MainWindow), new PropertyMetadata(null));

        public ObservableCollection<F395SysFuncRecord> F395SysFuncList {
            get { return (ObservableCollection<F395SysFuncRecord>)GetValue(F395SysFuncListProperty); }
            set { SetValue(F395SysFuncListProperty, value); }
        }

        /// <summary>
        /// Address of the device for the TCP connection. It is also the host in the HTTP URLs built
        /// by JoinUrl and the value compared with DeviceIP before settings are sent.
        /// </summary>
        public static readonly DependencyProperty IPProperty =
            DependencyProperty.Register("IP", typeof(string), typeof(MainWindow), new PropertyMetadata("192.168.3.177"));

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        /// <summary>
        /// TCP port of the command connection only. HTTP requests use the fixed port in JoinUrl
        /// instead.
        /// </summary>
        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register("Port", typeof(int), typeof(MainWindow), new PropertyMetadata(13202));

        public int Port
        {
            get { return (int)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }

        /// <summary>
        /// Filled by btnGetMAC_Click from the device reply after its prefix and terminator are
        /// trimmed.
        /// </summary>
        public static readonly DependencyProperty MACProperty =
            DependencyProperty.Register("MAC", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));

        public string MAC
        {
            get { return (string)GetValue(MACProperty); }
            set { SetValue(MACProperty, value); }
        }

        public static readonly DependencyProperty CPUIDProperty =
            DependencyProperty.Register("CPUID", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));

        public string CPUID
        {
            get { return (string)GetValue(CPUIDProperty); }
            set { SetValue(CPUIDProperty, value); }
        }

        public static readonly DependencyProperty SNProperty =
            DependencyProperty.Register("SN", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));

        public string SN
        {
            get { return (string)GetValue(SNProperty); }
            set { SetValue(SNProperty, value); }
        }


        public static readonly DependencyProperty ProtocolTypeListProperty =
            DependencyProperty.Register("ProtocolTypeList", typeof(ObservableCollection<KeyValuePair<ProtocolType, string>>), typeof(MainWindow), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<ProtocolType, string>> ProtocolTypeList
        {
            get { return (ObservableCollection<KeyValuePair<ProtocolType, string>>)GetValue(ProtocolTypeListProperty); }
            set { SetValue(ProtocolTypeListProperty, value); }
        }

        /// <summary>
        /// With this default, btnSend_Click sends the HTTP protocol settings unless the user picks
        /// the other entry.
        /// </summary>
        public static readonly DependencyProperty SelectedProtocolTypeProperty =
            DependencyProperty.Register("SelectedProtocolType", typeof(ProtocolType), typeof(MainWindow), new PropertyMetadata(ProtocolType.Http));

        public ProtocolType SelectedProtocolType
        {
            get { return (ProtocolType)GetValue(SelectedProtocolTypeProperty); }
            set { SetValue(SelectedProtocolTypeProperty, value); }
        }

        public static readonly DependencyProperty LanguageTypeListProperty =
            DependencyProperty.Register("LanguageTypeList", typeof(ObservableCollection<KeyValuePair<LanguageType, string>>), typeof(MainWindow), new PropertyMetadata(null));

        public ObservableCollection<KeyValuePair<LanguageType, string>> LanguageTypeList {
            get { return (ObservableCollection<KeyValuePair<LanguageType, string>>)GetValue(LanguageTypeListProperty); }
            set { SetValue(LanguageTypeListProperty, value); }
        }

        /// <summary>
        /// Language written to the device by btnSend_Click; it defaults to Chinese. This is
        /// independent of the tool's own UI language.
        /// </summary>
        public static readonly DependencyProperty SelectedLanguageTypeProperty =
            DependencyProperty.Register("SelectedLanguageType", typeof(LanguageType), typeof(MainWindow), new PropertyMetadata(LanguageType.Chinese));

        public LanguageType SelectedLanguageType
        {
            get { return (LanguageType)GetValue(SelectedLanguageTypeProperty); }
            set { SetValue(SelectedLanguageTypeProperty, value); }
        }

        /// <summary>
        /// Sent as dev_name. An empty or whitespace-only name is replaced by a single space when
        /// sent.
        /// </summary>
        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(MainWindow), new PropertyMetadata("SELNETIX"));

        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        /// <summary>
        /// Copied into server_ip, and ServerPort into server_port, of the network config sent by
        /// btnSend_Click.
        /// </summary>
        public static readonly DependencyProperty ServerIPProperty =
            DependencyProperty.Register("ServerIP", typeof(string), typeof(MainWindow), new PropertyMetadata("203.0.113.10"));

        public string ServerIP
        {
            get { return (string)GetValue(ServerIPProperty); }
            set { SetValue(ServerIPProperty, value); }
        }

        public static readonly DependencyProperty ServerPortProperty =
            DependencyProperty.Register("ServerPort", typeof(int), typeof(MainWindow), new PropertyMetadata(1600));

        public int ServerPort
        {
            get { return (int)GetValue(ServerPortProperty); }
            set { SetValue(ServerPortProperty, value); }
        }

        /// <summary>
        /// True means a static address, which btnSend_Click sends as autogetip 0. Set from radio2
        /// by radioIP_Check.
        /// </summary>
        public static readonly DependencyProperty UseStaticIPProperty =
            DependencyProperty.Register("UseStaticIP", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));

        public bool UseStaticIP
        {
            get { return (bool)GetValue(UseStaticIPProperty); }
            set { SetValue(UseStaticIPProperty, value); }
        }

        /// <summary>
        /// True is sent as autogetdns 0, false as 1. Set by radioDNS_Check from the inverse of
        /// radio3.
        /// </summary>
        public static readonly DependencyProperty UseStaticDNSProperty =
            DependencyProperty.Register("UseStaticDNS", typeof(bool), typeof(MainWindow), new PropertyMetadata(false));

        public bool UseStaticDNS
        {
            get { return (bool)GetValue(UseStaticDNSProperty); }
            set { SetValue(UseStaticDNSProperty, value); }
        }

        /// <summary>
        /// New address to assign to the device. It is parsed and ping-checked before anything is
        /// sent.
        /// </summary>
        public static readonly DependencyProperty DeviceIPProperty =
            DependencyProperty.Register("DeviceIP", typeof(string), typeof(MainWindow), new PropertyMetadata("192.168.1.150"));

        public string DeviceIP
        {
            get { return (string)GetValue(DeviceIPProperty); }
            set { SetValue(DeviceIPProperty, value); }
        }

        public static readonly DependencyProperty SubMaskProperty =
            DependencyProperty.Register("SubMask", typeof(string), typeof(MainWindow), new PropertyMetadata("255.255.255.0"));

        public string SubMask
        {
            get { return (string)GetValue(SubMaskProperty); }
            set { SetValue(SubMaskProperty, value); }
        }

        public static readonly DependencyProperty GatewayProperty =
            DependencyProperty.Register("Gateway", typeof(string), typeof(MainWindow), new PropertyMetadata("192.168.1.1"));

        public string Gateway
        {
            get { return (string)GetValue(GatewayProperty); }
            set { SetValue(GatewayProperty, value); }
        }

        /// <summary>
        /// WriteLog numbers each entry in this list as its current Count plus one.
        /// </summary>
        public static readonly DependencyProperty SendRecordListProperty =
            DependencyProperty.Register("SendRecordList", typeof(ObservableCollection<CmdLogRecord>), typeof(MainWindow), new PropertyMetadata(null));

        public ObservableCollection<CmdLogRecord> SendRecordList {
            get { return (ObservableCollection<CmdLogRecord>)GetValue(SendRecordListProperty); }
            set { SetValue(SendRecordListProperty, value); }
        }

        public static readonly DependencyProperty ReceiveRecordListProperty =
            DependencyProperty.Register("ReceiveRecordList", typeof(ObservableCollection<CmdLogRecord>), typeof(MainWindow), new PropertyMetadata(null));

        public ObservableCollection<CmdLogRecord> ReceiveRecordList {
            get { return (ObservableCollection<CmdLogRecord>)GetValue(ReceiveRecordListProperty); }
            set { SetValue(ReceiveRecordListProperty, value); }
        }

        public static readonly DependencyProperty DNSProperty =
           DependencyProperty.Register("DNS", typeof(string), typeof(MainWindow), new PropertyMetadata("202.96.134.133"));

        public string DNS {
            get { return (string)GetValue(DNSProperty); }
            set { SetValue(DNSProperty, value); }
        }

        public static readonly DependencyProperty ReserveDNSProperty =
            DependencyProperty.Register("ReserveDNS", typeof(string), typeof(MainWindow), new PropertyMetadata("202.96.128.166"));

        public string ReserveDNS {
            get { return (string)GetValue(ReserveDNSProperty); }
            set { SetValue(ReserveDNSProperty, value); }
        }

        /// <summary>
        /// Filled from the url field of the HTTP read reply, and sent back as url by
        /// btnSendWS_Click.
        /// </summary>
        public static readonly DependencyProperty WSUrlProperty =
            DependencyProperty.Register("WSUrl", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));

        public string WSUrl {
            get { return (string)GetValue(WSUrlProperty); }
            set { SetValue(WSUrlProperty, value); }
        }

        /// <summary>
        /// Filled from the auth field of the HTTP read reply, and sent back as auth by
        /// btnSendWS_Click.
        /// </summary>
        public static readonly DependencyProperty WSPwdProperty =
            DependencyProperty.Register("WSPwd", typeof(string), typeof(MainWindow), new PropertyMetadata(string.Empty));

        public string WSPwd {
            get { return (string)GetValue(WSPwdProperty); }
            set { SetValue(WSPwdProperty, value); }
        }

        #endregion

        #region Event Handler

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Dispatcher work runs in queue order. Log entries queued before this clear are added
            // first and then removed by it.
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    OperatorLogList.Clear();

                }));
        }

        private void listBoxSend_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                SendRecordList.Clear();

            }));
        }

        private void listBoxReceive_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                ReceiveRecordList.Clear();

            }));
        }

        private void radioIP_Check(object sender, RoutedEventArgs e)
        {
            UseStaticIP = radio2.IsChecked.Value;
        }

        private void radioDNS_Check(object sender, RoutedEventArgs e)
        {
            // Negates radio3's state: UseStaticDNS is true only when radio3 is unchecked.
            UseStaticDNS = (!radio3.IsChecked).Value;
        }

        //连接
        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            // Only the synchronous part is guarded. Exceptions inside the connect callback are not
            // caught by this try.
            try
            {
                // The flag is set before BeginConnect and cleared in the completion callback. A
                // second click during a pending attempt therefore shows the wait dialog instead of
                // starting another attempt.
                if (!isAreadyConnectDevice)
                {
                    // The button caption doubles as connection state. The connect caption means
                    // closed; any other caption (the disconnect text set on success) means open.
                    if (btnConnect.Content.ToString() == "连接设备")
                    {
                        isAreadyConnectDevice = true;
                        AddOperatorLog(String.Format("正在连接：{0}", IP));
                        // The client is passed as the async state, so the callback checks the same
                        // instance that began the attempt.
                        F395TcpClient.BeginConnect(IPAddress.Parse(IP), Port, new AsyncCallback(result =>
                        {
                            // The callback runs on a thread-pool thread, so the button and flag
                            // changes below are queued to the Dispatcher.
                            if (result.IsCompleted)
                            {
                                var client = result.AsyncState as TcpClient;

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // Connected is read instead of calling EndConnect. A failed
                                // attempt leaves it false and is only logged in red.
                                if (client.Connected)
                                {
                                    btnConnect.Content = "断开连接";
                                    AddOperatorLog(String.Format("已成功连接设备：{0}", IP), Brushes.Lime);
                                }
                                else
                                {
                                    AddOperatorLog(String.Format("连接设备失败：{0}", IP), Brushes.Red);
                                }
                                // Cleared on the UI thread after either outcome, which unblocks
                                // the next click.
                                isAreadyConnectDevice = false;
                            }));
                            }
                        }), F395TcpClient);
                    }
                    else
                    {
                        AddOperatorLog(String.Format("已成功断开连接：{0}", IP));
                        // Close disposes the TcpClient. The next connect click then throws
                        // ObjectDisposedException from BeginConnect, and the catch below builds a
                        // fresh client.
                        F395TcpClient.Close();
                        btnConnect.Content = "连接设备";//此处仅关闭连接，并不影响之前真正设置的内容
                    }
                }
                else
                { //如果有一个正在连接，不开新的连接
                    MessageBoxEx.ShowDialog("请等待上一个连接完成，再做操作，如果上一个连接没有反应且连接不上机器时，请把设备断电重启再重启本工具进行连接。");
                }
            }
            catch (Exception ex)
            {
                // Reset here too, so a failure before the callback does not block later clicks.
                isAreadyConnectDevice = false;
                // ObjectDisposedException is the path taken when connecting after a disconnect.
                // Other errors, such as the FormatException IPAddress.Parse throws for a malformed
                // IP, show a dialog instead.
                if (ex is ObjectDisposedException)
                {//如果此进，则F395TcpClient有问题
                    F395TcpClient = new TcpClient();
                    F395TcpClient.SendTimeout = 3000;
                    F395TcpClient.ReceiveTimeout = 3000;

                    // The replacement client is not disposed, so the repeated call reaches
                    // BeginConnect. The handler never reads sender or e, so passing null is
                    // harmless.
                    this.btnConnect_Click(null, null);
                }
                else
                {
                    MessageBoxEx.ShowDialog("连接设备发生异常，如果上一个连接没有反应且连接不上机器时，请把设备断电重启再重启本工具进行连接。");
                }
            }
        }

        /// <summary>
        /// Reads the MAC with one request-reply exchange on the command connection and stores the
        /// trimmed reply in MAC.
        /// </summary>
        private void btnGetMAC_Click(object sender, RoutedEventArgs e)
        {
            GetCMDInfo cmdInfo = new GetCMDInfo();
            cmdInfo.cmd = "readmac";
            // TcpClient.Connected reflects the state as of the last socket operation; it does not
            // actively probe the device.
            if (!F395TcpClient.Connected)
            {
                AddOperatorLog(String.Format("设备连接已断开"));
                return;
            }
            var sendCommand = JsonHelper.ToJson(cmdInfo);
            try
            {
                NetworkStream ns = F395TcpClient.GetStream();
                if (ns.CanWrite)
                {
                    AddOperatorLog(String.Format("发送命令：读取MAC地址"), Brushes.Orange);
                    WriteLog(LogDefine.Send, sendCommand, "读取MAC地址");

                    Byte[] sendBytes = Encoding.UTF8.GetBytes(sendCommand);
                    // New byte arrays are zero-filled, so copying the payload into an array two
                    // bytes longer sends it followed by two zero bytes. For example, an 18-byte
                    // payload becomes a 20-byte write.
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    // A single Read is taken as the whole reply; it waits on the UI thread at most
                    // as long as the receive timeout, and only the first buffer's worth (up to 8196 bytes) is
                    // decoded.
                    var resultLen = ns.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：读取MAC地址"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "读取MAC地址");

                    // Strips the fixed reply prefix and a trailing newline plus zero byte. A reply
                    // of prefix, value and "\n\0" leaves just the value; a reply in any other form
                    // is stored with whatever text remains.
                    string mac = resultJson.Replace("[cmd:readmac] mac:", "").Replace("\n\0", "");
                    this.MAC = mac;
                }
            }
            catch (System.IO.IOException ex)
            {
                AddOperatorLog(String.Format("读取MAC地址失败：{0}", ex.Message), Brushes.Red);
            }
        }

        /// <summary>
        /// Same exchange as the MAC read, differing only in the command name and in how the reply
        /// is trimmed.
        /// </summary>
        private void btnGetCPUID_Click(object sender, RoutedEventArgs e)
        {
            GetCMDInfo cmdInfo = new GetCMDInfo();
            cmdInfo.cmd = "readuuid";
            if (!F395TcpClient.Connected)
            {
                AddOperatorLog(String.Format("设备连接已断开"));
                return;
            }
            var sendCommand = JsonHelper.ToJson(cmdInfo);
            try
            {
                NetworkStream ns = F395TcpClient.GetStream();
                if (ns.CanWrite)
                {

                    AddOperatorLog(String.Format("发送命令：读取UUID"), Brushes.Orange);
                    WriteLog(LogDefine.Send, sendCommand, "读取UUID地址");

                    Byte[] sendBytes = Encoding.UTF8.GetBytes(sendCommand);
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    // One Read is again taken as the whole reply, under the same receive timeout
                    // and buffer limit.
                    var resultLen = ns.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：读取UUID"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "读取UUID");

                    // Treats the reply as a one-field JSON object and strips its text wrapper, so
                    // {"uuid":"X"} becomes X. Nothing is parsed as JSON, so extra fields or
                    // whitespace would stay in the result.
                    string cpuid = resultJson.Replace("{\"uuid\":\"", "").Replace("\"}", "");
                    this.CPUID = cpuid;
                }
            }
            catch (System.IO.IOException ex)
            {
                AddOperatorLog(String.Format("读取UUID失败：{0}", ex.Message), Brushes.Red);
            }
        }

        private void btnGetSN_Click(object sender, RoutedEventArgs e)
        {
            GetCMDInfo cmdInfo = new GetCMDInfo();
            cmdInfo.cmd = "readss_sn";
            if (!F395TcpClient.Connected)
            {
                AddOperatorLog(String.Format("设备连接已断开"));
                return;
            }
            var sendCommand = JsonHelper.ToJson(cmdInfo);
            try
            {
                NetworkStream ns = F395TcpClient.GetStream();
                if (ns.CanWrite)
                {
                    AddOperatorLog(String.Format("发送命令：读取SN"), Brushes.Orange);
                    WriteLog(LogDefine.Send, sendCommand, "读取SN地址");

                    Byte[] sendBytes = Encoding.UTF8.GetBytes(sendCommand);
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    var resultLen = ns.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：读取SN"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "读取SN");

                    // Strips the reply prefix, any quote-brace pair and the newline plus zero
                    // byte, leaving the serial number text.
                    string sn = resultJson.Replace("[cmd:readss_sn] ss_sn:", "").Replace("\"}", "").Replace("\n\0", "");
                    this.SN = sn;

                }
            }
            catch (System.IO.IOException ex)
            {
                AddOperatorLog(String.Format("读取SN失败：{0}", ex.Message), Brushes.Red);
            }
        }


        //发送命令
        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            SetNetInfo setCmdEntity = new SetNetInfo();

            // Each flag is 1 when at least one checked row has that tag, otherwise 0. Find returns
            // the first match or null, and ToList makes a fresh copy for every lookup.
            setCmdEntity.data.config.dev_reset = F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.Rest && c.IsChecked) != null ? 1 : 0;
            setCmdEntity.data.config.prevent_demolition = F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.PreventDemoliti && c.IsChecked) != null ? 1 : 0;
            setCmdEntity.data.config.fire_alarm = F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.Fire && c.IsChecked) != null ? 1 : 0;
            setCmdEntity.data.config.check_lock = F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.CheckLock && c.IsChecked) != null ? 1 : 0;
            setCmdEntity.data.config.stranger_alarm = F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.StrangerAlarm && c.IsChecked) != null ? 1 : 0;
            setCmdEntity.data.config.rtsp_enable = F395SysFuncList.ToList().Find(c => c.Tag == SysFuncType.RTSP && c.IsChecked) != null ? 1 : 0;

            setCmdEntity.data.config.server_ip = ServerIP;
            setCmdEntity.data.config.server_port = ServerPort;
            // A static address maps to autogetip 0 and an automatic address to 1. The same mapping
            // is used for DNS below.
            setCmdEntity.data.config.autogetip = UseStaticIP == true ? 0 : 1;
            setCmdEntity.data.config.ip = DeviceIP;
            setCmdEntity.data.config.netmask = SubMask;
            setCmdEntity.data.config.gateway = Gateway;
            setCmdEntity.data.config.autogetdns = UseStaticDNS == true ? 0 : 1;
            setCmdEntity.data.config.preferred_dns = DNS;
            setCmdEntity.data.config.alternative_dns = ReserveDNS;
            // Validation runs after the config is filled but before any send. Any address that
            // fails to parse shows a localized dialog and nothing reaches the device.
            IPAddress ip;
            if (!IPAddress.TryParse(DeviceIP, out ip))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2590));
                return;
            }
            IPAddress mask;
            if (!IPAddress.TryParse(SubMask, out mask))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2591));
                return;
            }
            IPAddress gateway;
            if (!IPAddress.TryParse(Gateway, out gateway))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key2592));
                return;
            }

            // Refuses a new address that answers a ping. The check is skipped when the new address
            // equals the connected one, since that address belongs to the device being configured.
            if (IP != DeviceIP && NetHelper.Ping(DeviceIP))
            {
                MessageBoxEx.ShowDialog(String.Format("设置的IP：{0}，已被占用", DeviceIP));
                return;
            }

            if (!string.IsNullOrWhiteSpace(DeviceName))
            {
                setCmdEntity.data.config.dev_name = DeviceName;
            }
            else
            {
                // A blank name is sent as one space rather than as an empty string.
                setCmdEntity.data.config.dev_name = " ";
            }
            // The connection is checked only after validation and the ping. Address errors are
            // therefore reported even while disconnected.
            if (!F395TcpClient.Connected)
            {
                MessageBoxEx.ShowDialog("未连接到设备");
                return;
            }
            SetProtocolInfo setProtocolEntiy = SelectedProtocolType == ProtocolType.Http ? SetProtocolInfo.CreateHttp()
                : SetProtocolInfo.CreateGreenServer();

            var sendProtocolCommand = JsonHelper.ToJson(setProtocolEntiy);
            // A C# member cannot start with a digit, so the serialized rd_name key is renamed to
            // 3rd_name in the outgoing text.
            sendProtocolCommand = sendProtocolCommand.Replace("rd_name", "3rd_name");

            // Four exchanges run in order on one stream: protocol, network config, language, then
            // reboot. Each waits for its reply before the next starts, and an IOException in any
            // step skips the remaining steps.
            try
            {
                NetworkStream ns = F395TcpClient.GetStream();
                // If the stream cannot be written, this step is skipped silently and the next step
                // still runs.
                if (ns.CanWrite)
                {
                    AddOperatorLog(String.Format("发送命令：设置网络协议"), Brushes.Orange);
                    WriteLog(LogDefine.Send, sendProtocolCommand, "设置网络协议");

                    Byte[] sendBytes = Encoding.UTF8.GetBytes(sendProtocolCommand);
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    var resultLen = ns.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：设置网络协议"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "设置网络协议");
                }

                var sendCommand = JsonHelper.ToJson(setCmdEntity);
                NetworkStream ns1 = F395TcpClient.GetStream();
                if (ns1.CanWrite)
                {
                    AddOperatorLog(String.Format("发送命令：设置网络信息"), Brushes.Orange);
                    WriteLog(LogDefine.Send, sendCommand, "设置网络参数");

                    Byte[] sendBytes = Encoding.UTF8.GetBytes(sendCommand);
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns1.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    var resultLen = ns1.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：设置网络信息"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "设置网络参数");
                }

                // Maps the tool's language choice onto the device's two language values; anything
                // other than Chinese becomes English.
                F395LanguageType langType;
                if (SelectedLanguageType == LanguageType.Chinese)
                {
                    langType = F395LanguageType.language_chinese;
                }
                else
                {
                    langType = F395LanguageType.language_english;
                }
                SetLanguageInfo setLanguageEntiy = new SetLanguageInfo(langType);

                var setLanguageCommand = JsonHelper.ToJson(setLanguageEntiy);
                NetworkStream ns2 = F395TcpClient.GetStream();
                if (ns2.CanWrite)
                {
                    AddOperatorLog(String.Format("发送命令：设置语言信息"), Brushes.Orange);
                    WriteLog(LogDefine.Send, setLanguageCommand, "设置语言参数");

                    Byte[] sendBytes = Encoding.UTF8.GetBytes(setLanguageCommand);
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns2.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    var resultLen = ns2.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：设置语言信息"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "设置语言信息");

                }

                // Sent last, so the device restarts only after the protocol, network and language
                // settings have been sent and answered.
                SetReboot rebootEntiy = new SetReboot();

                var rebootCommand = JsonHelper.ToJson(rebootEntiy);
                NetworkStream ns5 = F395TcpClient.GetStream();
                if (ns5.CanWrite)
                {
                    AddOperatorLog(String.Format("发送命令：重启设备"), Brushes.Orange);
                    WriteLog(LogDefine.Send, rebootCommand, "重启设备");
                    Byte[] sendBytes = Encoding.UTF8.GetBytes(rebootCommand);
                    var sendB = new byte[sendBytes.Length + 2];
                    Array.Copy(sendBytes, sendB, sendBytes.Length);
                    ns5.Write(sendB, 0, sendB.Length);

                    Byte[] buff = new Byte[8196];
                    var resultJson = string.Empty;

                    var resultLen = ns5.Read(buff, 0, buff.Length);
                    resultJson = Encoding.UTF8.GetString(buff, 0, resultLen);

                    AddOperatorLog(String.Format("接收命令：重启设备"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, resultJson, "重启设备");
                    AddOperatorLog(String.Format("正在重启设备..."));

                    // Closing the stream returned by GetStream also closes the client's socket, so
                    // the user must reconnect once the device has restarted.
                    ns5.Flush();
                    ns5.Close();
                }
            }
            catch (System.IO.IOException ex)
            {
                AddOperatorLog(String.Format("发送命令失败：{0}", ex.Message), Brushes.Red);
            }
        }

        /// <summary>
        /// The request goes over HTTP, but the TCP connection must still be open for it to be sent.
        /// </summary>
        private void btnGetWS_Click(object sender, RoutedEventArgs e)
        {
            if (!F395TcpClient.Connected)
            {
                AddOperatorLog(string.Format("设备连接已断开"));
                return;
            }
            AddOperatorLog(string.Format("发送Http命令：获取WS地址"), Brushes.Orange);

            string url = JoinUrl("getWebSocketBaseURL");
            WriteLog(LogDefine.Send, url, "获取WS地址");

            // The anonymous object carries the key parameter. One callback handles the reply and
            // the other handles a web exception.
            HttpHandler.Get(url, new { key = KEY }, resultJson =>
            {
                // A null result is treated as no information and logged as such.
                ResultJson jObject = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
                if (jObject != null)
                {
                    string result = JsonHelper.ToJson(jObject);
                    AddOperatorLog(String.Format("接收命令：获取WS地址"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, result, "获取WS地址");

                    // Dependency properties must be set on the thread that owns the window, so the
                    // writes are queued there.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (jObject.Data != null)
                        {
                            // Only fields present in Data are copied. A missing url or auth leaves
                            // the previous value in place.
                            if (jObject.Data["url"] != null)
                            {
                                WSUrl = jObject.Data["url"].ToString();
                            }
                            if (jObject.Data["auth"] != null)
                            {
                                WSPwd = jObject.Data["auth"].ToString();
                            }
                        }
                    }));

                }
                else
                {
                    AddOperatorLog(String.Format("接收命令：获取WS地址"), Brushes.Yellow);
                    WriteLog(LogDefine.Received, "未获取到信息", "获取WS地址");
                }
            },webException=>
            {
                AddOperatorLog(String.Format("接收命令：获取WS地址"), Brushes.Yellow);
                WriteLog(LogDefine.Received, "指令异常", "获取WS地址");
            });
        }

        private void btnSendWS_Click(object sender, RoutedEventArgs e)
        {
            if (!F395TcpClient.Connected)
            {
                AddOperatorLog(string.Format("设备连接已断开"));
                return;
            }

            AddOperatorLog(string.Format("发送Http命令：设置WS参数"), Brushes.Orange);

            string url = JoinUrl("setWebSocketBaseURL");
            WriteLog(LogDefine.Send, url, "设置WS地址");

            // Posts the key together with the current WSUrl and WSPwd.
            HttpHandler.Post(url, new { key = KEY, url = WSUrl, auth = WSPwd }, resultJson =>
            {
                ResultJson jObject = JsonHelper.ToObject<ResultJson>(resultJson, typeof(ResultJson));
                string result = string.Empty;
                if(jObject!=null)
                {
                    result = JsonHelper.ToJson(jObject);                 
                }

                AddOperatorLog(String.Format("接收命令：设置WS地址"), Brushes.Yellow);
                // The reboot is sent only when the reply parses and its Status is OK. Otherwise
                // the serialized reply, or an empty string if it did not parse, is logged as a
                // failure.
                if (jObject != null && jObject.Status == ResultCodeF398.OK)
                {
                    WriteLog(LogDefine.Received, result, "设置WS地址");
                    //配置设备后，需要重启设备后才能生效，
                    SetReboot rebootEntiy = new SetReboot();

                    var rebootCommand = JsonHelper.ToJson(rebootEntiy);
                    // This TCP exchange runs on whatever thread invokes the HTTP success callback,
                    // using the same blocking write-then-read pattern as btnSend_Click.
                    NetworkStream ns5 = F395TcpClient.GetStream();
                    if (ns5.CanWrite)
                    {
                        AddOperatorLog(String.Format("发送命令：重启设备"), Brushes.Orange);
                        WriteLog(LogDefine.Send, rebootCommand, "重启设备");
                        Byte[] state = Encoding.UTF8.GetBytes(rebootCommand);
                        var sendB = new byte[state.Length + 2];
                        Array.Copy(state, sendB, state.Length);
                        ns5.Write(sendB, 0, sendB.Length);

                        Byte[] buff = new Byte[8196];
                        var resultJson1 = string.Empty;

                        var resultLen = ns5.Read(buff, 0, buff.Length);
                        resultJson1 = Encoding.UTF8.GetString(buff, 0, resultLen);

                        AddOperatorLog(String.Format("接收命令：重启设备"), Brushes.Yellow);
                        WriteLog(LogDefine.Received, resultJson1, "重启设备");
                        AddOperatorLog(String.Format("正在重启设备..."));

                        // As in btnSend_Click, closing this stream also closes the connection, so
                        // a reconnect is needed after the restart.
                        ns5.Flush();
                        ns5.Close();
                    }
                }
                else
                {
                    WriteLog(LogDefine.Received, "设置失败：" + result, "设置WS地址");
                }

            },webException=>
            {
                AddOperatorLog(String.Format("接收命令：设置WS地址"), Brushes.Yellow);
                WriteLog(LogDefine.Received, "指令异常", "设置WS地址");
            });
        }

        /// <summary>
        /// Work is queued on the Dispatcher, so it is safe to call from callbacks. When called from
        /// a blocking handler on the UI thread, the entries appear only after that handler returns.
        /// A null brush keeps the record's default color.
        /// </summary>
        private void AddOperatorLog(string str, SolidColorBrush brush = null)
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    OperatorRecord record = new OperatorRecord();
                    record.DTime = DateTime.Now;
                    record.ResultLog = str;
                    if (brush != null)
                    {
                        record.TextBrush = brush;
                    }
                    OperatorLogList.Add(record);

                    // Keeps the newest status line in view.
                    listBox.ScrollIntoView(record);
                }));
        }

        /// <summary>
        /// Appends raw traffic to the send or receive list on the UI thread. The cmd label names
        /// the operation, and any other LogDefine value is ignored.
        /// </summary>
        private void WriteLog(LogDefine m_LogDefine, string content, string cmd)
        {
            Dispatcher.BeginInvoke(new Action(() =>
                {
                    switch (m_LogDefine)
                    {
                        case LogDefine.Send:
                            if (SendRecordList != null)
                            {
                                CmdLogRecord logEntity = new CmdLogRecord(m_LogDefine, content, cmd);
                                // Numbering comes from the current count: after three entries the
                                // next gets 4, and after a double-click clear it starts again at
                                // 1.
                                logEntity.Order = SendRecordList.Count + 1;
                                SendRecordList.Add(logEntity);
                                listSend.ScrollIntoView(logEntity);
                            }
                            break;
                        case LogDefine.Received:
                            if (ReceiveRecordList != null)
                            {
                                CmdLogRecord logEntity = new CmdLogRecord(m_LogDefine, content, cmd);
                                logEntity.Order = ReceiveRecordList.Count + 1;
                                ReceiveRecordList.Add(logEntity);
                                listReceive.ScrollIntoView(logEntity);
                            }
                            break;
                        default:
                            break;
                    }

                }));
        }

     

        #endregion

        #region Private

        private string JoinUrl(string method)
        {
            try
            {
                return string.Format("http://{0}:{1}/{2}", IP, 8088, method);
            }
            catch(Exception exp)
            {
                // On an exception the error is logged and an empty string is returned, which the
                // callers pass on as the URL.
                Log.WriteLog(String.Format("F395~398拼接Url地址异常 原因：{0}", exp.Message), LogLevel.Error);
                return string.Empty;
            }
        }

        #endregion
    }
}
