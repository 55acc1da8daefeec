using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System.Collections.ObjectModel;
using Selnetix.DataStructure;
using Selnetix.Communication;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using Selnetix.YKT.Protocol;
using Selnetix.Language;
using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Reflection;
using OperatorRecord = F395Tool.OperatorRecord;

namespace SDKDemo
{
    public partial class MainWindow : Window, System.Windows.Markup.IComponentConnector
    {
        #region 界面控件

        public static readonly DependencyProperty IPProperty =
          DependencyProperty.Register(
            "IP",
            typeof(string),
            typeof(MainWindow),
             new PropertyMetadata("127.0.0.1"));

        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register(
              "Port",
              typeof(int),
              typeof(MainWindow),
               new PropertyMetadata(12528));

        /// <summary>
        /// 传输日志列表
        /// </summary>
        public static readonly DependencyProperty OperatorLogListProperty =
            DependencyProperty.Register(
                "OperatorLogList",
                typeof(ObservableCollection<OperatorRecord>),
                typeof(MainWindow),
                 new PropertyMetadata(null));

        /// <summary>
        /// 是否可以连接
        /// </summary>
        public static readonly DependencyProperty ConnectEnabledProperty =
          DependencyProperty.Register(
                "ConnectEnabled",
                typeof(bool),
                typeof(MainWindow),
                new PropertyMetadata(true)
            );

        /// <summary>
        /// 是否可以开始
        /// </summary>
        public static readonly DependencyProperty StartEnabledProperty =
            DependencyProperty.Register(
                "StartEnabled",
                typeof(bool),
                typeof(MainWindow),
                new PropertyMetadata(true)
            );

        public static readonly DependencyProperty CmdListProperty = DependencyProperty.Register(
            "CmdList", typeof(ObservableCollection<BaseCommand>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedCmdProperty = DependencyProperty.Register(
        "SelectedCmd", typeof(BaseCommand), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SendListProperty = DependencyProperty.Register(
            "SendList", typeof(ObservableCollection<CmdLogRecord>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty ReceiveLogListProperty = DependencyProperty.Register(
            "ReceiveLogList", typeof(ObservableCollection<CmdLogRecord>), typeof(MainWindow), new PropertyMetadata(null));

        /// <summary>
        /// 提示日志列表
        /// </summary>
        public static readonly DependencyProperty NotifyLogListProperty = DependencyProperty.Register(
            "NotifyLogList", typeof(ObservableCollection<CmdLogRecord>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty UseBrushCardNotifyProperty =
            DependencyProperty.Register("UseBrushCardNotify", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty UseDevStateNotifyProperty =
            DependencyProperty.Register("UseDevStateNotify", typeof(bool), typeof(MainWindow), new PropertyMetadata(true));

        public static readonly DependencyProperty QueryDeviceListProperty = DependencyProperty.Register(
            "QueryDeviceList", typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedDeviceProperty = DependencyProperty.Register(
        "SelectedDevice", typeof(IdentityGUID), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty QueryDoorListProperty = DependencyProperty.Register(
            "QueryDoorList", typeof(ObservableCollection<KeyValuePair<IdentityGUID, string>>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedDoorProperty = DependencyProperty.Register(
            "SelectedDoor", typeof(IdentityGUID), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty QueryPersonnelListProperty = DependencyProperty.Register(
            "QueryPersonnelList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedPersonnelProperty = DependencyProperty.Register(
        "SelectedPersonnel", typeof(int), typeof(MainWindow), new PropertyMetadata(0));

        public static readonly DependencyProperty QueryAuthorizeListProperty = DependencyProperty.Register(
            "QueryAuthorizeList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(MainWindow), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedAuthorizeProperty = DependencyProperty.Register(
        "SelectedAuthorize", typeof(int), typeof(MainWindow), new PropertyMetadata(0));
        #endregion

        #region 集合列表

        List<Selnetix.YKT.Protocol.YKTCommunication> ClientList = null;

        public List<Personnel_SDK> PersonnelList { get; set; }

        public List<CardAuthorize_SDK> AuthorizeList { get; set; }

        public Dictionary<IdentityGUID, Device_SDK> DeviceList { get; set; }

        #endregion

        public string IP
        {
            get { return (string)this.GetValue(IPProperty); }
            set { this.SetValue(IPProperty, value); }
        }
        public int Port
        {
            get { return (int)this.GetValue(PortProperty); }
            set { this.SetValue(PortProperty, value); }
        }
        public ObservableCollection<OperatorRecord> OperatorLogList
        {
            get
            {
                return (ObservableCollection<OperatorRecord>)this.GetValue(OperatorLogListProperty);
            }

            set
            {
                this.SetValue(OperatorLogListProperty, value);
            }
        }
        public bool ConnectEnabled
        {
            get { return (bool)this.GetValue(ConnectEnabledProperty);}
            set { this.SetValue(ConnectEnabledProperty, value);}
        }
        public bool StartEnabled
        {
            get { return (bool)GetValue(StartEnabledProperty);}
            set { this.SetValue(StartEnabledProperty, value);}
        }
        public ObservableCollection<BaseCommand> CmdList
        {
            get { return (ObservableCollection<BaseCommand>)this.GetValue(CmdListProperty); }
            set { this.SetValue(CmdListProperty, value); }
        }
        public BaseCommand SelectedCmd
        {
            get { return (BaseCommand)this.GetValue(SelectedCmdProperty); }
            set { this.SetValue(SelectedCmdProperty, value); }
        }
        public ObservableCollection<CmdLogRecord> SendList
        {
            get { return (ObservableCollection<CmdLogRecord>)this.GetValue(SendListProperty); }
            set { this.SetValue(SendListProperty, value); }
        }
        public ObservableCollection<CmdLogRecord> ReceiveLogList
        {
            get { return (ObservableCollection<CmdLogRecord>)this.GetValue(ReceiveLogListProperty); }
            set { this.SetValue(ReceiveLogListProperty, value); }
        }

        public ObservableCollection<CmdLogRecord> NotifyLogList
        {
            get { return (ObservableCollection<CmdLogRecord>)this.GetValue(NotifyLogListProperty); }
            set { this.SetValue(NotifyLogListProperty, value); }
        }

        public bool UseBrushCardNotify
        {
            get { return (bool)this.GetValue(UseBrushCardNotifyProperty); }
            set { this.SetValue(UseBrushCardNotifyProperty, value); }
        }

        public bool UseDevStateNotify
        {
            get { return (bool)this.GetValue(UseDevStateNotifyProperty); }
            set { this.SetValue(UseDevStateNotifyProperty, value); }
        }

        public ObservableCollection<KeyValuePair<IdentityGUID, string>> QueryDeviceList
        {
            get { return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)this.GetValue(QueryDeviceListProperty); }
            set { this.SetValue(QueryDeviceListProperty, value); }
        }

        public IdentityGUID SelectedDevice
        {
            get { return (IdentityGUID)this.GetValue(SelectedDeviceProperty); }
            set { this.SetValue(SelectedDeviceProperty, value); }
        }

        public ObservableCollection<KeyValuePair<IdentityGUID, string>> QueryDoorList
        {
            get { return (ObservableCollection<KeyValuePair<IdentityGUID, string>>)this.GetValue(QueryDoorListProperty); }
            set { this.SetValue(QueryDoorListProperty, value); }
        }

        public IdentityGUID SelectedDoor
        {
            get { return (IdentityGUID)this.GetValue(SelectedDoorProperty); }
            set { this.SetValue(SelectedDoorProperty, value); }
        }

        public ObservableCollection<KeyValuePair<int, string>> QueryPersonnelList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)this.GetValue(QueryPersonnelListProperty); }
            set { this.SetValue(QueryPersonnelListProperty, value); }
        }

        public int SelectedPersonnel
        {
            get { return (int)this.GetValue(SelectedPersonnelProperty); }
            set { this.SetValue(SelectedPersonnelProperty, value); }
        }

        public ObservableCollection<KeyValuePair<int, string>> QueryAuthorizeList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)this.GetValue(QueryAuthorizeListProperty); }
            set { this.SetValue(QueryAuthorizeListProperty, value); }
        }

        public int SelectedAuthorize
        {
            get { return (int)this.GetValue(SelectedAuthorizeProperty); }
            set { this.SetValue(SelectedAuthorizeProperty, value); }
        }

        YKTCommunication Communication = null;
        YKTServiceManager m_YKTServiceManager=null;
        public MainWindow()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainWindow_Loaded);
            this.Unloaded += new RoutedEventHandler(MainWindow_Unloaded);
        }

        void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded -= new RoutedEventHandler(MainWindow_Loaded);
            LanguageManager.InitLanguage(LanguageType.EN_US);
            OperatorLogList = new ObservableCollection<OperatorRecord>();
            ClientList = new List<YKTCommunication>();

            CmdList = new ObservableCollection<BaseCommand>();
            ReceiveLogList = new ObservableCollection<CmdLogRecord>();
            SendList = new ObservableCollection<CmdLogRecord>();
            NotifyLogList = new ObservableCollection<CmdLogRecord>();

            QueryDeviceList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            QueryDoorList = new ObservableCollection<KeyValuePair<IdentityGUID, string>>();
            QueryPersonnelList = new ObservableCollection<KeyValuePair<int, string>>();
            QueryAuthorizeList = new ObservableCollection<KeyValuePair<int, string>>();
            PersonnelList = new List<Personnel_SDK>();
            AuthorizeList = new List<CardAuthorize_SDK>();
            DeviceList = new Dictionary<IdentityGUID, Device_SDK>();

            m_YKTServiceManager = new YKTServiceManager();
            m_YKTServiceManager.LoginCompleted += new EventHandler<LoginEventArgs>(m_yktServiceManager_LoginCompleted);
            m_YKTServiceManager.OfflineNotify += new EventHandler(m_yktServiceManager_OfflineNotify);
            LoadCmd();
            BaseObject p = BaseObject.Create(ObjectType.CardAuthorize);
        }

        void MainWindow_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void UnRegisterHotKey()
        {
            IntPtr hwnd = new WindowInteropHelper((Window)this).Handle;
            SystemHotKey.UnregisterHotKey(hwnd, 101);
            SystemHotKey.UnregisterHotKey(hwnd, 102);
            SystemHotKey.UnregisterHotKey(hwnd, 103);
            SystemHotKey.UnregisterHotKey(hwnd, 104);
        }

        private void RegisterHotKey()
        {
            //获取窗体句柄
            IntPtr hwnd = new WindowInteropHelper((Window)this).Handle;
            //注册热键
            SystemHotKey.RegisterHotKey(hwnd, 101, SystemHotKey.KeyModifiers.None, System.Windows.Forms.Keys.F1);
            SystemHotKey.RegisterHotKey(hwnd, 102, SystemHotKey.KeyModifiers.None, System.Windows.Forms.Keys.F2);
            SystemHotKey.RegisterHotKey(hwnd, 103, SystemHotKey.KeyModifiers.None, System.Windows.Forms.Keys.F3);

            //实例化一个HwndSource对象
            HwndSource hWndSourceWindow = HwndSource.FromHwnd(hwnd);
            //指定这个对象来处理我们函数中通过钩子
            hWndSourceWindow.AddHook(HotKeyHook);
        }
        //钩子函数
        private IntPtr HotKeyHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            const int WM_HOTKEY = 0x0312;
            switch (msg)
            {
                case WM_HOTKEY:
                    break;
            }
            return IntPtr.Zero;
        }

        private void btnConnect_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(IP))
            {
                MessageBox.Show("IP地址不能为空");
                return;
            }
            else if (!NetHelper.CheckIP(IP))
            {
                MessageBox.Show("IP地址格式错误");
                return;
            }
            else if (Port <= 0 || Port > 65535)
            {
                MessageBox.Show("端口错误 限制：1~65535");
                return;
            }


            AddOperatorLog("准备连接服务器");

            m_YKTServiceManager.Login(IP, Port, "admin", "local", "admin", YKTLoginType.YKT);
        }


        private void AddOperatorLog(string str, SolidColorBrush brush = null)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                OperatorRecord log = new OperatorRecord();
                log.DTime = DateTime.Now;
                log.ResultLog = str;
                if (brush != null)
                {
                    log.TextBrush = brush;
                }
                this.OperatorLogList.Add(log);
                this.listBox.ScrollIntoView(log);
            }));
        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            if (this.SelectedCmd == null)
            {
                MessageBoxEx.ShowDialog("请选择命令！");
                return;
            }
            if (YKTCmdHelper.Communication == null || !YKTCmdHelper.Communication.IsOpen)
            {
                MessageBoxEx.ShowDialog("请先连接服务器！");
                return;
            }

            if (this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdGetDeviceInfo ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdGetDeviceState ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdGetHDState ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdGetTransactionLog ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdRestartDevice ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdSetDS ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdQueryDS)
            {
                if (SelectedDevice == IdentityGUID.Empty)
                {
                    MessageBoxEx.ShowDialog("请选择需要操作的设备");
                    return;
                }
            }

            if (this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdAddPersonnel ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdModifyPersonnel ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdDeletePersonnel ||
                 this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdAddAuthorize ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdModifyAuthorize ||
                this.SelectedCmd.CmdNum == (int)Com_CmdNumber.CmdDeleteAuthorize)
            {
                if (QueryPersonnelList == null || QueryPersonnelList.Count == 0)
                {
                    MessageBoxEx.ShowDialog("请选择获取人员");
                    return;
                }
            }

            this.SelectedCmd.Invoke(new Action<YKTMessageBag>(msgRst =>
            {
                string cmdString = ConverToByteStr(msgRst.ToBytes());
                WriteLog(LogDefine.Send, cmdString, msgRst.Head.MsgID);
                this.AddOperatorLog("发送命令：" + this.SelectedCmd.CmdDescript);

            }),
            new Action<bool, YKTMessageBag, YKTMessageBag>((isTimeout, msgRnd, msgRst) =>
            {
                if (msgRnd != null)
                {
                    string cmdString = ConverToByteStr(msgRnd.ToBytes());
                    WriteLog(LogDefine.Received, cmdString, msgRnd.Head.MsgID);
                    this.AddOperatorLog("接收命令：" + this.SelectedCmd.CmdDescript);
                }
            }), this);
        }

        void m_yktServiceManager_LoginCompleted(object sender, LoginEventArgs e)
        {
            if (YKTResultCodeHelper.IsOK(e.ResultCode))
            {
                this.ConnectEnabled = false;
                this.btnConnect.Content = "已连接";
                this.Communication = m_YKTServiceManager.Communication;
                YKTCmdHelper.Communication = this.Communication;
                AddOperatorLog("已成功连接服务器");
                Communication.MessageBagReceived += new EventHandler<MessageBagEventArgs<YKTMessageHead, YKTMessageBag>>(Communication_MessageBagReceived);
            }
            else
            {
                AddOperatorLog(LanguageManager.GetString(e.ResultCode));
            }
        }

        void Communication_MessageBagReceived(object sender, MessageBagEventArgs<YKTMessageHead,YKTMessageBag> e)
        {
            if (e.MessageBag == null)
                return;

            switch (e.MessageBag.Head.MsgID)
            {
                case (int)YKTMessageBagID_Client.ActualTimeState:
                    if (!UseBrushCardNotify)
                        return;
                    string cmdString = ConverToByteStr(e.MessageBag.ToBytes());
                    WriteLog(LogDefine.Notify, cmdString, e.MessageBag.Head.MsgID);
                    AddOperatorLog("接收通知：" + string.Format("0x{0:X2}", e.MessageBag.Head.MsgID));
                    return;

                case (int)YKTMessageBagID_Client.DeviceState:

                    if (!UseDevStateNotify)
                        return;

                    cmdString = ConverToByteStr(e.MessageBag.ToBytes());
                    WriteLog(LogDefine.Notify, cmdString, e.MessageBag.Head.MsgID);
                    AddOperatorLog("接收通知：" + string.Format("0x{0:X2}", e.MessageBag.Head.MsgID));

                    return;
            }
        }

        public string GetPCode(int personnelID)
        {
            if (PersonnelList != null && PersonnelList.Count > 0)
            {
                var data = PersonnelList.Find(c => c.ID == personnelID);
                if (data != null)
                {
                    return data.PCode;
                }
            }

            return string.Empty;
        }

        void m_yktServiceManager_OfflineNotify(object sender, EventArgs e)
        {
            ConnectEnabled = true;
            btnConnect.Content = "连接";
            Communication = null;
            YKTCmdHelper.Communication = null;
            AddOperatorLog("连接已断开，正在重连...");
        }
  

        private void listBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                OperatorLogList.Clear();
            }));
        }

        private void ListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            var listBox = sender as ListBox;
            var index = int.Parse(listBox.Tag.ToString());
            var viewMenu = new ContextMenu();

            var viewMenuItem = new MenuItem();
            viewMenuItem.Header = "清空";
            viewMenuItem.Click += delegate(object o, RoutedEventArgs ex)
            {
                switch (index)
                {
                    case 1:
                        SendList.Clear();
                        break;

                    case 2:
                        ReceiveLogList.Clear();
                        break;

                    case 3:
                        OperatorLogList.Clear();
                        break;

                    case 4:
                        NotifyLogList.Clear();
                        break;
                }


            };
            viewMenu.Items.Add(viewMenuItem);

            viewMenuItem = new MenuItem();
            viewMenuItem.Header = "全部清空";
            viewMenuItem.Click += delegate(object o, RoutedEventArgs ex)
            {
                SendList.Clear();
                ReceiveLogList.Clear();
                OperatorLogList.Clear();
                NotifyLogList.Clear();
            };
            viewMenu.Items.Add(viewMenuItem);

            viewMenuItem = new MenuItem();
            viewMenuItem.Header = "复制数据";
            viewMenuItem.Click += delegate(object o, RoutedEventArgs ex)
            {
                CmdLogRecord cmd = listBox.SelectedItem as CmdLogRecord;
                if (cmd == null)
                    return;
                Clipboard.SetText(cmd.LogContent);
            };
            viewMenu.Items.Add(viewMenuItem);

            listBox.ContextMenu = viewMenu;
        }

        private void LoadCmd()
        {
            Type baseType = typeof(BaseCommand);
            Type[] types = baseType.Assembly.GetTypes();
            foreach (Type type in types)
            {
                if (type != baseType && baseType.IsAssignableFrom(type))
                {
                    ConstructorInfo ci = type.GetConstructor(new Type[] { });
                    if (ci != null)
                    {
                        BaseCommand cmd = ci.Invoke(null) as BaseCommand;
                        this.CmdList.Add(cmd);
                    }
                }
            }

            if (CmdList.Count > 0)
            {
                var data = CmdList.ToList<BaseCommand>();
                data.Sort((cmd1, cmd2) =>
                {
                    if (cmd1.CmdNum > cmd2.CmdNum)
                    {
                        return 1;
                    }

                    if (cmd1.CmdNum == cmd2.CmdNum)
                    {
                        return 0;
                    }

                    return -1;
                });

                CmdList = new ObservableCollection<BaseCommand>(data);
                this.SelectedCmd = CmdList[0];
            }
        }

        private void WriteLog(LogDefine m_LogDefine, string content, int cmd = 0)
        {
            LogRecord log;
            switch (m_LogDefine)
            {
                case LogDefine.Send:
                    if (SendList != null)
                    {
                        log = new CmdLogRecord(m_LogDefine, content, cmd);
                        log.Order = SendList.Count + 1;
                        SendList.Add(log as CmdLogRecord);

                        listBox_Send.ScrollIntoView(log);
                    }
                    break;

                case LogDefine.Received:
                    if (ReceiveLogList != null)
                    {
                        log = new CmdLogRecord(m_LogDefine, content, cmd);
                        log.Order = ReceiveLogList.Count + 1;
                        ReceiveLogList.Add(log as CmdLogRecord);

                        listBox_Received.ScrollIntoView(log);
                    }
                    break;

                case LogDefine.Notify:
                    if (NotifyLogList != null)
                    {
                        log = new CmdLogRecord(m_LogDefine, content, cmd);
                        log.Order = NotifyLogList.Count + 1;
                        NotifyLogList.Add(log as CmdLogRecord);

                        listBox_Notify.ScrollIntoView(log);
                    }
                    break;
            }
        }

        private string ConverToByteStr(byte[] buffer)
        {
            string text = string.Empty;
            if (buffer != null)
            {
                foreach (byte b in buffer)
                {
                    text += string.Format(" {0}", b.ToString("X2"));
                }
            }
            return text;
        }
    }
}
