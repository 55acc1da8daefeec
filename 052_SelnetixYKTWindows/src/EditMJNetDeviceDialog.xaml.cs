/*
 * Runs a WPF popup that creates or edits a networked device under a tree node, with each form
 * field bound to a dependency property of the window. The constructor fills those properties
 * either from the existing device (edit) or from per-type defaults (new), and uses the device type
 * to decide which optional panels are visible. On OK, Check validates the input. The values are
 * then copied onto a new device object or the existing one and sent with an asynchronous
 * YKTCmdHelper command, whose reply callback closes the window on success. Other buttons ping the
 * entered IP and, for BHCommDevice types, reload network settings read back from the device.
 */
#define DEBUG
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using Selnetix.Comm;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.FC8800.Struct;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditMJNetDeviceDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditMJNetDeviceDialog : BusinessPopupWindow
    {
        /// <summary>
        /// type picks edit or create, focusNode is the tree node the device sits under (in edit
        /// mode its ObjectInfo is the device being edited), and objType decides the defaults and
        /// the visible panels. Assigning CurrentDevType below also runs that property's change
        /// callback, which sets SeriesNumberLength.
        /// </summary>
        public EditMJNetDeviceDialog(BusinessType type, BaseViewNode focusNode, ObjectType objType)
        {
            // InitializeComponent has to run first so that named XAML elements such as btnGetDev
            // exist before the branches below change their visibility.
            this.InitializeComponent();

            this.BusinessType = type;
            this.FocusNode = focusNode;
            this.CurrentDevType = objType;

            // Builds the TcpWorkMode/text pairs the work-mode selector binds to; this happens in
            // both modes.
            this.WorkModeList = CommHelper.Fill<TcpWorkMode>();

            // Edit mode needs both a Modify request and a device on the node; a Modify call whose
            // ObjectInfo is null falls into the new-device branch and gets type defaults instead.
            if (this.BusinessType == BusinessType.Modify && focusNode.ObjectInfo != null)
            {//如果是编辑，则填充编辑界面
                // Hidden for every edited device here; it is made visible again below only for
                // BHCommDevice subtypes.
                btnGetDev.Visibility = Visibility.Hidden;
                this.ModifyObject = focusNode.ObjectInfo;
                MJNetDevice device = this.ModifyObject as MJNetDevice;
                this.DeviceName = device.Name;
                Remark = device.Remark;
                IP = device.IP;
                MAC = device.MAC;
                SerialNumber = device.SerialNumber;
                SubMask = device.SubMask;
                Gateway = device.Gateway;
                Remark = device.Remark;
                Port = device.TcpListenPort;

                if (string.IsNullOrWhiteSpace(SubMask))
                {//如果掩码为空，则默认填写255.255.255.0
                    SubMask = "255.255.255.0";
                }

                if (string.IsNullOrWhiteSpace(Gateway))
                {//自动以IP地址前3位为基础生成网关地址
                    string[] ipArray = IP.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                    if (ipArray.Length > 3)
                    {
                        Gateway = string.Format("{0}.{1}.{2}.1", ipArray[0], ipArray[1], ipArray[2]);
                    }
                }

                // Either the passed type or the node's own TypeID can qualify the device. The
                // advanced TCP fields are read through the BHCommDevice cast, and TcpMode is
                // stored as an int and cast back to TcpWorkMode for the selector.
                if (BaseObject.IsSubclassOf(objType, ObjectType.BHCommDevice)
                    || focusNode.TypeID == (int)ObjectType.BHCommDevice)
                {//如果是上位机，则还要填充高级设置
                    BHCommDevice bhDevice = device as BHCommDevice;
                    UseAutoIP = bhDevice.UseAutoIP;
                    SelectedWorkMode = (TcpWorkMode)bhDevice.TcpMode;
                    TargetIP = bhDevice.TargetIP;
                    TargetTcpPort = bhDevice.TargetPort;
                    TargetDomainName = bhDevice.TargetDomainName;
                }

                if (BaseObject.IsSubclassOf(objType, ObjectType.BHCommDevice))
                {//如果是该类设备，则允许刷新
                    btnGetDev.Visibility = Visibility.Visible;
                }

                // Same two-way type test as above, here for the card-reader flag of F390 devices.
                if (BaseObject.IsSubclassOf(objType, ObjectType.F390CommDevice) || focusNode.TypeID == (int)ObjectType.F390CommDevice)
                {//F390门控则还要填充读卡机设置
                    this.UseReadCardMachine = (device as F390CommDevice).UseReadCardMachine;
                }
            }
            else
            {//如果是新建，则根据不同设备类型填写默认端口号
                // The default listen port comes from the per-type DeviceStruct; when the config
                // has no entry, Port keeps its metadata default of 8000.
                DeviceStruct structInfo = DeviceConfig.Single.GetDeviceStruct((int)objType);
                if (structInfo != null)
                {
                    Port = structInfo.ListenPort;
                }

                // The port field, and for BHCommDevice types the password field, are shown only in
                // this branch; in edit mode both keep their Collapsed defaults.
                PortVisble = System.Windows.Visibility.Visible;
                PasswordVisble = BaseObject.IsSubclassOf(objType, ObjectType.BHCommDevice) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
            }

            // Runs in both modes, so the advanced panel and the F390 panel appear for new and
            // edited devices alike.
            if (focusNode != null)
            {
                if (BaseObject.IsSubclassOf(objType, ObjectType.BHCommDevice)
                    || focusNode.TypeID == (int)ObjectType.BHCommDevice)
                {//只有上位机显示高级设置
                    this.BLBHVisble = Visibility.Visible;
                }
            }

            if (focusNode != null && (BaseObject.IsSubclassOf(objType, ObjectType.F390CommDevice) || focusNode.TypeID == (int)ObjectType.F390CommDevice))
            {//F390
                this.F390Visble = Visibility.Visible;
            }
        }

        /// <summary>
        /// Node the device is added under or belongs to; OnProcessOKClick refuses to go on when it
        /// is null, and create commands send its Identity as the parent.
        /// </summary>
        public BaseViewNode FocusNode { get; private set; }

        /// <summary>
        /// Device being edited; set only in the edit branch of the constructor and null when
        /// creating, which is what btnRefresh_Click tests before querying anything.
        /// </summary>
        public BaseObject ModifyObject { get; private set; }

        public ObjectType CurrentDevType
        {
            get { return (ObjectType)GetValue(CurrentDevTypeProperty); }
            set { SetValue(CurrentDevTypeProperty, value); }
        }

        /// <summary>
        /// The change callback keeps SeriesNumberLength in step with the type: 8 for BHCommDevice
        /// subtypes and 12 for everything else. WPF calls it only when the value really changes, so
        /// a type equal to the default BaseObject leaves SeriesNumberLength at its own default of
        /// 8.
        /// </summary>
        public static readonly DependencyProperty CurrentDevTypeProperty =
            DependencyProperty.Register("CurrentDevType", typeof(ObjectType), typeof(EditMJNetDeviceDialog),
            new PropertyMetadata(ObjectType.BaseObject, (o, e) =>
            {
                EditMJNetDeviceDialog window = o as EditMJNetDeviceDialog;
                if (BaseObject.IsSubclassOf(((ObjectType)e.NewValue), ObjectType.BHCommDevice))
                {
                    window.SeriesNumberLength = 8;
                }
                else
                {//其他都默认12位
                    window.SeriesNumberLength = 12;
                }
            }));

        public int SeriesNumberLength
        {
            get { return (int)GetValue(SeriesNumberLengthProperty); }
            set { SetValue(SeriesNumberLengthProperty, value); }
        }

        public static readonly DependencyProperty SeriesNumberLengthProperty =
            DependencyProperty.Register("SeriesNumberLength", typeof(int), typeof(EditMJNetDeviceDialog), new PropertyMetadata(8));

        public string DeviceName
        {
            get { return (string)GetValue(DeviceNameProperty); }
            set { SetValue(DeviceNameProperty, value); }
        }

        public static readonly DependencyProperty DeviceNameProperty =
            DependencyProperty.Register("DeviceName", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty IPProperty =
            DependencyProperty.Register("IP", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string MAC
        {
            get { return (string)GetValue(MACProperty); }
            set { SetValue(MACProperty, value); }
        }

        public static readonly DependencyProperty MACProperty =
            DependencyProperty.Register("MAC", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string SerialNumber
        {
            get { return (string)GetValue(SerialNumberProperty); }
            set { SetValue(SerialNumberProperty, value); }
        }

        public static readonly DependencyProperty SerialNumberProperty =
            DependencyProperty.Register("SerialNumber", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string SubMask
        {
            get { return (string)GetValue(SubMaskProperty); }
            set { SetValue(SubMaskProperty, value); }
        }

        public static readonly DependencyProperty SubMaskProperty =
            DependencyProperty.Register("SubMask", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string Gateway
        {
            get { return (string)GetValue(GatewayProperty); }
            set { SetValue(GatewayProperty, value); }
        }

        public static readonly DependencyProperty GatewayProperty =
            DependencyProperty.Register("Gateway", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string Remark
        {
            get { return (string)GetValue(RemarkProperty); }
            set { SetValue(RemarkProperty, value); }
        }

        public static readonly DependencyProperty RemarkProperty =
            DependencyProperty.Register("Remark", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Kept as int for binding but cast to ushort when saved, so in the default unchecked
        /// context 65536 would be stored as 0.
        /// </summary>
        public int Port
        {
            get { return (int)GetValue(PortProperty); }
            set { SetValue(PortProperty, value); }
        }

        public static readonly DependencyProperty PortProperty =
            DependencyProperty.Register("Port", typeof(int), typeof(EditMJNetDeviceDialog), new PropertyMetadata(8000));

        public Visibility PortVisble
        {
            get { return (Visibility)GetValue(PortVisbleProperty); }
            set { SetValue(PortVisbleProperty, value); }
        }

        public static readonly DependencyProperty PortVisbleProperty =
            DependencyProperty.Register("PortVisble", typeof(Visibility), typeof(EditMJNetDeviceDialog), new PropertyMetadata(System.Windows.Visibility.Collapsed));

        public Visibility PasswordVisble
        {
            get { return (Visibility)GetValue(PasswordVisbleProperty); }
            set { SetValue(PasswordVisbleProperty, value); }
        }

        public static readonly DependencyProperty PasswordVisbleProperty =
            DependencyProperty.Register("PasswordVisble", typeof(Visibility), typeof(EditMJNetDeviceDialog), new PropertyMetadata(System.Windows.Visibility.Collapsed));

        public Visibility BLBHVisble
        {
            get { return (Visibility)GetValue(BLBHVisbleProperty); }
            set { SetValue(BLBHVisbleProperty, value); }
        }

        public static readonly DependencyProperty BLBHVisbleProperty =
            DependencyProperty.Register("BLBHVisble", typeof(Visibility), typeof(EditMJNetDeviceDialog), new PropertyMetadata(System.Windows.Visibility.Collapsed));

        public ObservableCollection<KeyValuePair<TcpWorkMode, string>> WorkModeList
        {
            get { return (ObservableCollection<KeyValuePair<TcpWorkMode, string>>)GetValue(WorkModeListProperty); }
            set { SetValue(WorkModeListProperty, value); }
        }

        public static readonly DependencyProperty WorkModeListProperty =
            DependencyProperty.Register("WorkModeList", typeof(ObservableCollection<KeyValuePair<TcpWorkMode, string>>), typeof(EditMJNetDeviceDialog), new PropertyMetadata(null));


        public TcpWorkMode SelectedWorkMode
        {
            get { return (TcpWorkMode)GetValue(SelectedWorkModeProperty); }
            set { SetValue(SelectedWorkModeProperty, value); }
        }

        /// <summary>
        /// TcpServer is also the mode forced onto new BHCommDevice objects before the advanced
        /// settings overwrite it.
        /// </summary>
        public static readonly DependencyProperty SelectedWorkModeProperty =
            DependencyProperty.Register("SelectedWorkMode", typeof(TcpWorkMode), typeof(EditMJNetDeviceDialog), new PropertyMetadata(TcpWorkMode.TcpServer));

        public string TargetIP
        {
            get { return (string)GetValue(TargetIPProperty); }
            set { SetValue(TargetIPProperty, value); }
        }

        public static readonly DependencyProperty TargetIPProperty =
            DependencyProperty.Register("TargetIP", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public int TargetTcpPort
        {
            get { return (int)GetValue(TargetTcpPortProperty); }
            set { SetValue(TargetTcpPortProperty, value); }
        }

        public static readonly DependencyProperty TargetTcpPortProperty =
            DependencyProperty.Register("TargetTcpPort", typeof(int), typeof(EditMJNetDeviceDialog), new PropertyMetadata(0));

        public string TargetDomainName
        {
            get { return (string)GetValue(TargetDomainNameProperty); }
            set { SetValue(TargetDomainNameProperty, value); }
        }

        public static readonly DependencyProperty TargetDomainNameProperty =
            DependencyProperty.Register("TargetDomainName", typeof(string), typeof(EditMJNetDeviceDialog), new PropertyMetadata(string.Empty));

        public bool UseAutoIP
        {
            get { return (bool)GetValue(UseAutoIPProperty); }
            set { SetValue(UseAutoIPProperty, value); }
        }

        public static readonly DependencyProperty UseAutoIPProperty =
            DependencyProperty.Register("UseAutoIP", typeof(bool), typeof(EditMJNetDeviceDialog), new PropertyMetadata(false));

        public Visibility F390Visble
        {
            get { return (Visibility)GetValue(F390VisbleProperty); }
            set { SetValue(F390VisbleProperty, value); }
        }

        public static readonly DependencyProperty F390VisbleProperty =
            DependencyProperty.Register("F390Visble", typeof(Visibility), typeof(EditMJNetDeviceDialog), new PropertyMetadata(Visibility.Collapsed));

        public bool UseReadCardMachine
        {
            get { return (bool)GetValue(UseReadCardMachineProperty); }
            set { SetValue(UseReadCardMachineProperty, value); }
        }

        public static readonly DependencyProperty UseReadCardMachineProperty =
            DependencyProperty.Register("UseReadCardMachine", typeof(bool), typeof(EditMJNetDeviceDialog), new PropertyMetadata(false));

        public Visibility F398Visble
        {
            get { return (Visibility)GetValue(F398VisbleProperty); }
            set { SetValue(F398VisbleProperty, value); }
        }

        public static readonly DependencyProperty F398VisbleProperty =
            DependencyProperty.Register("F398Visble", typeof(Visibility), typeof(EditMJNetDeviceDialog), new PropertyMetadata(Visibility.Visible));


        #region Event
        /// <summary>
        /// Check-IP button: rejects text IPAddress cannot parse, otherwise pings the address. It
        /// saves nothing and looks only at the IP field.
        /// </summary>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            System.Net.IPAddress ipAddress;
            if (!System.Net.IPAddress.TryParse(this.IP, out ipAddress))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key710));
                return;
            }
            // Ping returns a bool, so the window waits for the result before it shows the success
            // or the failure message, each formatted with the IP.
            bool ping = NetHelper.Ping(this.IP);
            if (ping)
            {
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key708), this.IP));
                return;
            }

            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key709), this.IP));

        }

        /// <summary>
        /// OK handler. The button is disabled first so the same command cannot be sent twice; each
        /// Add and Modify path and each early exit re-enables it, either directly or inside the
        /// reply callback.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            this.BtnOK.IsEnabled = false;
            if (this.FocusNode != null)
            {//在某个节点下增加一个监控主机
                // Check shows its own message when it fails, so the else branch below only
                // re-enables the button.
                if (Check())
                {
                    switch (this.BusinessType)
                    {
                        case BusinessType.Add://新建面板
                            {
                                // A fresh object of the dialog's type; it is built here, handed to
                                // the create command, and whether the window closes is left to the
                                // reply callback.
                                MJNetDevice device = BaseObject.Create(this.CurrentDevType) as MJNetDevice;
                                DeviceStruct structInfo = DeviceConfig.Single.GetDeviceStruct((int)CurrentDevType);
                                // Without a config entry there is no Model to fill in, so nothing
                                // is sent and no message is shown.
                                if (structInfo == null)
                                {
                                    this.BtnOK.IsEnabled = true;
                                    return;
                                }

                                device.Name = DeviceName;
                                device.IP = IP;
                                device.MAC = MAC;
                                device.SerialNumber = SerialNumber;
                                device.SubMask = SubMask;
                                device.Gateway = Gateway;
                                device.Remark = Remark;
                                device.Model = structInfo.Model;
                                device.TcpListenPort = (ushort)Port;
                                if (BaseObject.IsSubclassOf(this.CurrentDevType, ObjectType.BHCommDevice))
                                {
                                    BHCommDevice bhDevice = device as BHCommDevice;
                                    // New BHCommDevice objects get fixed transport defaults: TCP
                                    // server mode, UDP listen port 8101, and a fixed default
                                    // password when the password field is blank.
                                    bhDevice.TcpMode = (int)TcpWorkMode.TcpServer;
                                    bhDevice.UdpListenPort = 8101;
                                    bhDevice.Password = string.IsNullOrEmpty(Password) ? "FFFFFFFF" : Password;
                                    // MAC is optional in the form; a blank value is replaced with
                                    // an all-zero MAC string before sending.
                                    if (string.IsNullOrWhiteSpace(device.MAC))
                                    {
                                        device.MAC = "00:00:00:00:00:00";
                                    }

                                    // This checks the created object's own Identity type, not
                                    // CurrentDevType.
                                    if (BaseObject.IsSubclassOf(bhDevice.Identity.TypeID, ObjectType.BHCommDevice))
                                    {
                                        // Overwrites the TcpServer default set above with the work
                                        // mode and target settings chosen in the advanced panel.
                                        bhDevice.UseAutoIP = this.UseAutoIP;
                                        bhDevice.TcpMode = (int)this.SelectedWorkMode;
                                        bhDevice.TargetIP = this.TargetIP;
                                        bhDevice.TargetPort = this.TargetTcpPort;
                                        bhDevice.TargetDomainName = this.TargetDomainName;
                                    }
                                }
                                else if (BaseObject.IsSubclassOf(this.CurrentDevType, ObjectType.F390CommDevice))
                                {//F390门控器可能需要使用读卡机
                                    F390CommDevice f390Device = device as F390CommDevice;
                                    f390Device.UseReadCardMachine = this.UseReadCardMachine;
                                }

                                // CU5816A subtypes are created through Cmd0x0037 with an extra
                                // CU5816InitDeviceInfo argument, and every other type through
                                // Cmd0x0003; both take the new device and the parent node's
                                // Identity.
                                if (BaseObject.IsSubclassOf(CurrentDevType, ObjectType.CU5816A))
                                {
                                    YKTCmdHelper.Cmd0x0037((YKTMessageBag messageBag) =>
                                    {
                                        // Runs when the reply arrives. OK is re-enabled first so
                                        // the user can retry after a failure; a failed header
                                        // shows the text for its result code and leaves the form
                                        // open, otherwise the window closes.
                                        BtnOK.IsEnabled = true;
                                        if (messageBag.Head.IsFailed)
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                            return;
                                        }
                                        else
                                        {
                                            this.Close();
                                        }
                                    }
                                    , device, this.FocusNode.Identity, new CU5816InitDeviceInfo());
                                }
                                else
                                {
                                    YKTCmdHelper.Cmd0x0003((YKTMessageBag messageBag) =>
                                    {
                                        // Same reply handling as the CU5816A branch above.
                                        BtnOK.IsEnabled = true;
                                        if (messageBag.Head.IsFailed)
                                        {
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1109), LanguageManager.GetString(messageBag.Head.ResultCode)));
                                            return;
                                        }
                                        else
                                        {
                                            this.Close();
                                        }
                                    }
                                    , device, this.FocusNode.Identity);
                                }
                            }
                            return;
                        case BusinessType.Modify:
                            {
                                // Edits are written straight onto ModifyObject, the same instance
                                // the tree node holds as ObjectInfo, before the server has
                                // answered.
                                MJNetDevice device = this.ModifyObject as MJNetDevice;
                                // Re-enabled at once because the confirmation prompts below can
                                // leave the window open without sending anything.
                                this.BtnOK.IsEnabled = true;

                                // Deferred so that it runs only after any IP-change confirmation.
                                // It copies the form onto the device, adds the type-specific
                                // fields and sends Cmd0x0005; Model, password and UDP port are
                                // left as they were.
                                Action modifyAction = () =>
                                     {
                                         device.Name = DeviceName;
                                         device.IP = IP;
                                         device.MAC = MAC;
                                         device.SerialNumber = SerialNumber;
                                         device.SubMask = SubMask;
                                         device.Gateway = Gateway;
                                         device.Remark = Remark;
                                         device.TcpListenPort = (ushort)Port;

                                         if (BaseObject.IsSubclassOf(device.Identity.TypeID, ObjectType.BHCommDevice))
                                         {//如果是上位机才有下面特有的属性
                                             BHCommDevice bhDevice = device as BHCommDevice;
                                             bhDevice.UseAutoIP = this.UseAutoIP;
                                             bhDevice.TcpMode = (int)SelectedWorkMode;
                                             bhDevice.TargetIP = TargetIP;
                                             bhDevice.TargetPort = TargetTcpPort;
                                             bhDevice.TargetDomainName = TargetDomainName;
                                         }
                                         else if (BaseObject.IsSubclassOf(device.Identity.TypeID, ObjectType.F390CommDevice))
                                         {//如果是F390门控则还要传送读卡器数据
                                             F390CommDevice f390Device = device as F390CommDevice;
                                             f390Device.UseReadCardMachine = this.UseReadCardMachine;
                                         }

                                         // A null newObject means the update failed, and
                                         // resultCode carries the reason. On success a message is
                                         // shown and the window closes once that message is
                                         // dismissed.
                                         YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
                                             {
                                                 if (newObject == null)
                                                 {
                                                     MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1110), LanguageManager.GetString(resultCode)));
                                                     return;
                                                 }

                                                 MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292), (dialogResult) => { this.Close(); });
                                             }, device);
                                     };

                                // This comparison has to run before modifyAction, because
                                // modifyAction overwrites device.IP, SubMask and Gateway with the
                                // form values and the test would then never see a change.
                                if (device.IP != IP
                                    || device.SubMask != SubMask
                                    || device.Gateway != Gateway)
                                {//如果IP地址改变，则IP段改变，单机软件需要重新关闭打开才可以，所以需要提示
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1111)
                                        , MessageBoxButtons.YesNO
                                        , MessageBoxType.Warning
                                        , (dialogResult) =>
                                         {
                                             if (dialogResult == DialogResultEx.Yes)
                                             {//如果点击了修改，则判断一下修改后的IP是否可以ping通，如果能ping通，则提示是否继续
                                                 if (NetHelper.Ping(this.IP))
                                                 {//如果IP可以ping通，则再确认是否继续修改
                                                     MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1112), this.IP)
                                                         , MessageBoxButtons.YesNO
                                                         , (dialogResult2) =>
                                                         {
                                                             // Answering No at either prompt sends nothing and
                                                             // leaves the dialog open; the device object is not
                                                             // changed either, since modifyAction never ran.
                                                             if (dialogResult2 == DialogResultEx.Yes)
                                                             {
                                                                 modifyAction();
                                                             }
                                                         });
                                                 }
                                                 else
                                                 {
                                                     modifyAction();
                                                 }
                                             }
                                         });
                                }
                                else
                                {
                                    modifyAction();
                                }
                            }
                            return;
                    }
                }
                else
                {
                    this.BtnOK.IsEnabled = true;
                    return;
                }
            }
            else
            {
                this.BtnOK.IsEnabled = true;
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1085));
            }
        }

        /// <summary>
        /// Edit-mode reload: asks the device at its saved IP, not the value in the IP box, for its
        /// current network settings and copies the reply into the form, replacing unsaved edits.
        /// Nothing is written to the device until OK is pressed.
        /// </summary>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            if (this.ModifyObject != null)
            {
                if (BaseObject.IsSubclassOf(this.ModifyObject.ObjectType, ObjectType.BHCommDevice))
                {
                    var device = this.ModifyObject as MJNetDevice;
                    YKTCmdHelper.Cmd0x804001C(device.IP, (resultCode, m_IPInfo) =>
                    {
                        // Fields are filled only on an OK result code; otherwise the failure text
                        // is appended to a prefix message and the form stays as it was.
                        if (YKTResultCodeHelper.IsOK(resultCode))
                        {
                            this.Gateway = m_IPInfo.Gateway;
                            this.IP = m_IPInfo.IP;
                            this.Port = m_IPInfo.LocalTcpPort;
                            this.MAC = m_IPInfo.MAC;
                            this.SelectedWorkMode = (TcpWorkMode)m_IPInfo.Mode;
                            this.SubMask = m_IPInfo.SubMask;
                            this.TargetDomainName = m_IPInfo.TargetDomainName;
                            this.TargetIP = m_IPInfo.TargetIP;
                            this.TargetTcpPort = m_IPInfo.TargetPort;
                            this.UseAutoIP = m_IPInfo.UseAutoIP;
                        }
                        else
                        {
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1804) + LanguageManager.GetString(resultCode));
                        }
                    });
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1803));
                }
            }
        }
        #endregion

        /// <summary>
        /// Validates the form before OK sends anything, showing a message and returning false at
        /// the first rule that fails. Subnet mask and gateway are required and checked only in edit
        /// mode; when creating they may be blank.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(DeviceName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }

            System.Net.IPAddress ipAddress;
            // IPAddress.TryParse also accepts forms such as a bare number or an IPv6 address, so
            // the octet checks below still have work to do.
            if (!System.Net.IPAddress.TryParse(this.IP, out ipAddress))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key710));
                return false;
            }

            if (string.IsNullOrWhiteSpace(SubMask) && this.BusinessType == BusinessType.Modify)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key711));
                return false;
            }

            if (string.IsNullOrWhiteSpace(Gateway) && this.BusinessType == BusinessType.Modify)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key712));
                return false;
            }

            string ipLast = IP.Substring(IP.LastIndexOf('.') + 1);
            string ipTop = IP.IndexOf('.') > 0 ? IP.Substring(0, IP.IndexOf('.')) : string.Empty;
            // A blank mask or gateway when creating gives LastIndexOf -1 and Substring(0), an
            // empty string, which is only parsed in edit mode.
            string subLast = SubMask.Substring(SubMask.LastIndexOf('.') + 1);
            string gateLast = Gateway.Substring(Gateway.LastIndexOf('.') + 1);

            // Debug.Print depends on the DEBUG symbol, which the #define at the top of this file
            // sets, so this trace is compiled in for this file.
            Debug.Print(string.Format("EditMJNetDeviceDialog正在更改IP为：{0}", IP));
            int ipLastInt = 0;
            int ipTopInt = 0;
            if (int.TryParse(ipLast, out ipLastInt) && int.TryParse(ipTop, out ipTopInt))
            {
                // Passes only when the last octet is neither 0 nor 255 and the first octet is 1 to
                // 223; the empty block means the rule was met.
                if ((ipLastInt != 0 && ipLastInt != 255)
                    && (ipTopInt != 0 && ipTopInt <= 223))
                {

                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key713));
                    return false;
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key715));
                return false;
            }

            int subLastInt = 0;
            int gateLastInt = 0;
            if (this.BusinessType == BusinessType.Modify)
            {
                if (int.TryParse(subLast, out subLastInt))
                {//掩码的最后一位不能等于255         
                    if (subLastInt == 255)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key716));
                        return false;
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key717));
                    return false;
                }

            }

            if (this.BusinessType == BusinessType.Modify)
            {
                if (int.TryParse(gateLast, out gateLastInt))
                {
                    if (gateLastInt == 0 || gateLastInt == 255)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key749));
                        return false;
                    }
                }
                else
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key750));
                    return false;
                }
            }

            if (BaseObject.IsSubclassOf(this.CurrentDevType, ObjectType.F390CommDevice))
            {//如果是F390门控器，则需要填写机号
                if (string.IsNullOrWhiteSpace(this.SerialNumber))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1113));
                    return false;
                }

                int serialInt = 0;
                // For F390 types the serial number must be an integer from 1 to 255; 0, 256 and
                // ABC are rejected, 12 passes. Check puts no rule on the serial number for other
                // types.
                if (!int.TryParse(this.SerialNumber, out serialInt) || serialInt < 1 || serialInt > 255)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1114));
                    return false;
                }
            }

            // Passing every rule lets OnProcessOKClick build the new device or update the existing
            // one.
            return true;
        }
    }
}
