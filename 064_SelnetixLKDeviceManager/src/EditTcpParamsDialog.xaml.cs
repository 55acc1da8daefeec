/*
 * Lets the user edit a controller's network settings and send them to the device. The constructor
 * copies a BLControllerParams into dependency properties that the dialog's fields read and write.
 * The check button parses the entered IP and pings it. OK runs Check and, if it passes, builds an
 * IPInfo from the edited fields plus the DNS values kept from CurrentParams. It wraps that in a
 * MessageBagBM signed with the stored serial number and password and sends the bytes through
 * SearchToBL.Single. The dialog closes only after the confirmation box is dismissed.
 */
using Selnetix.Comm;
using Selnetix.BM.Protocol;
using Selnetix.Communication;
using Selnetix.CustomControl;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.Language;
using Selnetix.Search;
using System;
using System.Net;
using System.Windows;

namespace Selnetix.LK.DeviceManager
{
    /// <summary>
    /// EditTcpParamsDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditTcpParamsDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty IPProperty = DependencyProperty.Register("IP", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty MACProperty = DependencyProperty.Register("MAC", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SerialNumberProperty = DependencyProperty.Register("SerialNumber", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty SubMaskProperty = DependencyProperty.Register("SubMask", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty GatewayProperty = DependencyProperty.Register("Gateway", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
        /// <summary>
        /// The defaults 8000 and 8101 only show until the constructor overwrites them with the
        /// device's values.
        /// </summary>
        public static readonly DependencyProperty LocalTcpPortProperty = DependencyProperty.Register("LocalTcpPort", typeof(int), typeof(EditTcpParamsDialog), new PropertyMetadata(8000));
        public static readonly DependencyProperty LocalUdpPortProperty = DependencyProperty.Register("LocalUdpPort", typeof(int), typeof(EditTcpParamsDialog), new PropertyMetadata(8101));

        /// <summary>
        /// Kept so OK can reuse the DNS, reserve DNS, serial number and password, which the dialog
        /// does not let the user edit.
        /// </summary>
        public BLControllerParams CurrentParams { get; set; }
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }
        public string MAC
        {
            get { return (string)GetValue(MACProperty); }
            set { SetValue(MACProperty, value); }
        }
        public string SerialNumber
        {
            get { return (string)GetValue(SerialNumberProperty); }
            set { SetValue(SerialNumberProperty, value); }
        }
        public string SubMask
        {
            get { return (string)GetValue(SubMaskProperty); }
            set { SetValue(SubMaskProperty, value); }
        }
        public string Gateway
        {
            get { return (string)GetValue(GatewayProperty); }
            set { SetValue(GatewayProperty, value); }
        }
        public int LocalTcpPort
        {
            get { return (int)GetValue(LocalTcpPortProperty); }
            set { SetValue(LocalTcpPortProperty, value); }
        }
        public int LocalUdpPort
        {
            get { return (int)GetValue(LocalUdpPortProperty); }
            set { SetValue(LocalUdpPortProperty, value); }
        }

        /// <summary>
        /// The parameter must not be null, because every field is read from it straight away.
        /// </summary>
        public EditTcpParamsDialog(BLControllerParams m_BLControllerParams)
        {
            this.InitializeComponent();
            CurrentParams = m_BLControllerParams;
            this.IP = m_BLControllerParams.IP;
            this.MAC = m_BLControllerParams.MAC;
            this.SerialNumber = m_BLControllerParams.SerialNumber;
            this.SubMask = m_BLControllerParams.SubMask;
            this.Gateway = m_BLControllerParams.Gateway;
            this.LocalTcpPort = m_BLControllerParams.LocalTcpPort;
            this.LocalUdpPort = m_BLControllerParams.LocalUdpPort;
        }
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            IPAddress ip;
            //检测ip格式
            if (IPAddress.TryParse(this.IP, out ip))
            {
                // Only reached once the text parses as an address; either result shows a message
                // with the IP filled in.
                if (NetHelper.Ping(this.IP))
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key708), this.IP));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key709), this.IP));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key710));
            }
        }
        /// <summary>
        /// Tests run in order and stop at the first failure, showing its message and returning
        /// false. Beyond the IP format and non-blank mask and gateway, only the last dotted part of
        /// each value is examined.
        /// </summary>
        private bool Check()
        {
            //检测ip地址格式
            IPAddress ip;
            if (!IPAddress.TryParse(this.IP, out ip))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key710));
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.SubMask))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key711));
                return false;
            }
            if (string.IsNullOrWhiteSpace(this.Gateway))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key712));
                return false;
            }
            int host, mask, gateway;
            string hostStr = IP.Substring(IP.LastIndexOf('.') + 1);
            string maskStr = SubMask.Substring(SubMask.LastIndexOf('.') + 1);
            string gatewayStr = Gateway.Substring(Gateway.LastIndexOf('.') + 1);
            if (int.TryParse(hostStr, out host))
            {
                if (host == 0 || host == 255)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key713));
                    return false;
                }
                else if (hostStr.Contains("255.255.255"))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key714));
                    return false;
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key715));
                return false;
            }
            if (int.TryParse(maskStr, out mask))
            {
                if (mask == 255)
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
            if (int.TryParse(gatewayStr, out gateway))
            {
                if (gateway == 0 || gateway == 255)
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
            return true;
        }
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                try
                {
                    IPInfo info = new IPInfo();
                    info.DNS = CurrentParams.DNS;
                    info.DNS_Reserve = CurrentParams.ReserveDNS;
                    info.Gateway = this.Gateway;
                    info.IP = this.IP;
                    // Ports are narrowed to 16 bits here, so they must lie within 0–65535 to reach
                    // the device as entered.
                    info.LocalTcpPort = (ushort)this.LocalTcpPort;
                    info.LocalUdpPort = (ushort)this.LocalUdpPort;
                    info.MAC = this.MAC;
                    info.Mode = 1;
                    info.SubMask = this.SubMask;
                    // The target domain, IP and port are sent as blank values rather than taken
                    // from the device.
                    info.TargetDomainName = string.Empty;
                    info.TargetIP = "0.0.0.0";
                    info.TargetPort = (ushort)0;

                    // The message is addressed with CurrentParams.SerialNumber, not the
                    // SerialNumber property shown in the dialog.
                    MessageBagBM msg = new MessageBagBM(0x04, CurrentParams.SerialNumber, CurrentParams.Password);
                    msg.MessageData.Add(info);
                    byte[] data = msg.ToBytes();
                    // The bytes are sent through the shared SearchToBL instance, and no reply is
                    // awaited before the confirmation box appears.
                    SearchToBL.Single.Send(data);

                    // Close runs in the callback, so the dialog stays open until the user
                    // dismisses the message.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439), (dialogResult) =>
                    {
                        this.Close();
                    });

                }
                catch (Exception ex)
                {
                    // Any exception raised while building or sending shows its message, and the
                    // dialog stays open so the user can retry.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key718), ex.Message));
                }
            }
        }
    }
}
