/*
 * Edits the TCP settings (IP, MAC, subnet mask and gateway) of one controller's parameter object
 * and sends them to the device. The constructor copies the four values into dependency properties
 * that the dialog binds to, so edits stay local until OK is pressed. OK runs Check, writes the
 * values back into the same object that was passed in and then calls the search-to-device
 * singleton's Set. The check button only parses the typed IP, pings it and reports the result.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.YKT.Windows;
using Selnetix.Language;
using Selnetix.Search;
using System;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using LEDComm;

namespace Selnetix.MJDeviceManager
{
    public partial class EditDKTcpParamsDialog : Selnetix.CustomControl.BasePopupWindowV2
    {
        public EditDKTcpParamsDialog(BaseControllerParams m_BaseControllerParams)
        {
            InitializeComponent();
            CurrentParams = m_BaseControllerParams;
            IP = m_BaseControllerParams.IP;
            MAC = m_BaseControllerParams.MAC;
            SubMask = m_BaseControllerParams.SubMask;
            Gateway = m_BaseControllerParams.Gateway;
        }

        /// <summary>
        /// Holds the caller's object itself, not a copy, so OK changes the caller's values in place
        /// even if the later Set call throws.
        /// </summary>
        public DataStructure.BaseControllerParams CurrentParams { get; set; }
        public static readonly DependencyProperty IPProperty =
                DependencyProperty.Register("IP", typeof(string), typeof(EditDKTcpParamsDialog), new PropertyMetadata(string.Empty));
        public string IP
        {
            get { return (string)GetValue(IPProperty); }
            set { SetValue(IPProperty, value); }
        }

        public static readonly DependencyProperty MACProperty =
            DependencyProperty.Register("MAC", typeof(string), typeof(EditDKTcpParamsDialog), new PropertyMetadata(string.Empty));
        public string MAC
        {
            get { return (string)GetValue(MACProperty); }
            set { SetValue(MACProperty, value); }
        }

        public static readonly DependencyProperty SubMaskProperty =
            DependencyProperty.Register("SubMask", typeof(string), typeof(EditDKTcpParamsDialog), new PropertyMetadata(string.Empty));
        public string SubMask
        {
            get { return (string)GetValue(SubMaskProperty); }
            set { SetValue(SubMaskProperty, value); }
        }

        public static readonly DependencyProperty GatewayProperty =
            DependencyProperty.Register("Gateway", typeof(string), typeof(EditDKTcpParamsDialog), new PropertyMetadata(string.Empty));
        public string Gateway
        {
            get { return (string)GetValue(GatewayProperty); }
            set { SetValue(GatewayProperty, value); }
        }


        #region 事件处理

        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            IPAddress ip;
            // Parses first so that only a well-formed address is pinged; reachable, unreachable
            // and unparseable input each get their own message.
            if (IPAddress.TryParse(IP, out ip))
            {
                if (NetHelper.Ping(IP))
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key708), IP));
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key709), IP));
                }
            }
            else
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key710));
            }
        }
        /// <summary>
        /// Validates in a fixed order and stops at the first problem, showing its message and
        /// returning false. The IP must parse, the mask and gateway must be non-blank, and then the
        /// last dotted part of the IP and of the mask is tested. The MAC is not checked here.
        /// </summary>
        private bool Check()
        {
            IPAddress ipAddress;
            if (!IPAddress.TryParse(IP, out ipAddress))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key710));
                return false;
            }
            if (string.IsNullOrWhiteSpace(SubMask))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key711));
                return false;
            }
            if (string.IsNullOrWhiteSpace(Gateway))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key712));
                return false;
            }
            int lastIp;
            int lastSubMask;
            string ips = IP.Substring(IP.LastIndexOf('.') + 1);
            string subs = SubMask.Substring(SubMask.LastIndexOf('.') + 1);
            string gateways = Gateway.Substring(Gateway.LastIndexOf('.') + 1);
            if (!int.TryParse(ips, out lastIp))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key715));
                return false;
            }
            else
            {
                if (lastIp == 0 || lastIp == 255)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key713));
                    return false;
                }
                if (ips.Contains("255.255.255"))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key714));
                    return false;
                }
            }
            if (!int.TryParse(subs, out lastSubMask))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key717));
                return false;
            }
            else
            {
                if (lastSubMask == 255)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key716));
                    return false;
                }
            }


            return true;
        }
        /// <summary>
        /// Does nothing unless Check passes. The values are written into the caller's object before
        /// Set is called. The dialog closes only after the success message is dismissed, while an
        /// exception from Set shows its message and leaves the dialog open.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                try
                {
                    CurrentParams.MAC = MAC;
                    CurrentParams.IP = IP;
                    CurrentParams.SubMask = SubMask;
                    CurrentParams.Gateway = Gateway;
                    SearchToDK.Single.Set(CurrentParams);
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439), (dialogResult) =>
                    {
                        this.Close();
                    });
                }
                catch (Exception ex)
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key718), ex.Message));
                }
            }
        }


        #endregion
    }

}
