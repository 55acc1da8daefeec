/*
 * Edits one controller's network settings. The constructor copies a BLControllerParams into
 * dependency properties, which the XAML binds to, and the user edits them. On OK, Check validates
 * the values, they are packed into an IPInfo and sent as one write message through
 * SearchToBL.Single. The model string picks the message format: "CU-DT16" gets the FC8864 message
 * and every other model gets the BM message. CurrentParams stays attached to supply what the
 * dialog does not edit: DNS, reserve DNS, serial number, password and model. A separate check
 * button pings the entered IP and saves nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Search;
using Selnetix.YKT.Windows;
using Selnetix.FC8800.Protocol;
using Selnetix.FC8800.Struct;
using Selnetix.FC8864.Protocol;
using Selnetix.BM.Protocol;
using Selnetix.DataStructure;
using CommHelper = Selnetix.YKT.Windows.CommHelper;

namespace Selnetix.MJDeviceManager
{
  /// <summary>
  /// EditTcpParamsDialog.xaml 的交互逻辑
  /// </summary>
  public partial class EditTcpParamsDialog : BasePopupWindowV2
  {
    /// <summary>
    /// Backing store for IP. This and the other string properties default to an empty string, but
    /// the constructor replaces every value except UseAutoIP and BLBHVisble with the passed
    /// parameters.
    /// </summary>
    public static readonly DependencyProperty IPProperty =
      DependencyProperty.Register("IP", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));


    public static readonly DependencyProperty MACProperty =
      DependencyProperty.Register("MAC", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty SerialNumberProperty = DependencyProperty.Register(
      "SerialNumber", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty SubMaskProperty =
      DependencyProperty.Register("SubMask", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));

    public static readonly DependencyProperty GatewayProperty =
      DependencyProperty.Register("Gateway", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));

    /// <summary>
    /// 本地tcp端口
    /// </summary>
    public static readonly DependencyProperty LocalTcpPortProperty = DependencyProperty.Register
        ("LocalTcpPort", typeof(int), typeof(EditTcpParamsDialog), new PropertyMetadata(8000));
    /// <summary>
    /// 本地udp端口
    /// </summary>
    public static readonly DependencyProperty LocalUdpPortProperty = DependencyProperty.Register
      ("LocalUdpPort", typeof(int), typeof(EditTcpParamsDialog), new PropertyMetadata(8101));
    /// <summary>
    /// 工作模式
    /// </summary>
    public static readonly DependencyProperty WorkModeListProperty = DependencyProperty.Register
      ("WorkModeList", typeof(ObservableCollection<KeyValuePair<TcpWorkMode, string>>), typeof(EditTcpParamsDialog), new PropertyMetadata(null));

    /// <summary>
    /// The TcpServer default matters in Check: only in that mode are the target IP and domain
    /// skipped.
    /// </summary>
    public static readonly DependencyProperty SelectedWorkModeProperty = DependencyProperty.Register
        ("SelectedWorkMode", typeof(TcpWorkMode), typeof(EditTcpParamsDialog), new PropertyMetadata(TcpWorkMode.TcpServer));
    /// <summary>
    /// 对方IP
    /// </summary>
    public static readonly DependencyProperty TargetIPProperty = DependencyProperty.Register
      ("TargetIP", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
    /// <summary>
    /// 目标端口
    /// </summary>
    public static readonly DependencyProperty TargetTcpPortProperty = DependencyProperty.Register
      ("TargetTcpPort", typeof(int), typeof(EditTcpParamsDialog), new PropertyMetadata(0));
    /// <summary>
    /// 目标域名
    /// </summary>
    public static readonly DependencyProperty TargetDomainNameProperty = DependencyProperty.Register
      ("TargetDomainName", typeof(string), typeof(EditTcpParamsDialog), new PropertyMetadata(string.Empty));
    /// <summary>
    /// 是否开启自动获取IP
    /// </summary>
    public static readonly DependencyProperty UseAutoIPProperty = DependencyProperty.Register
      ("UseAutoIP", typeof(bool), typeof(EditTcpParamsDialog), new PropertyMetadata(false));
    /// <summary>
    /// 报警中心IP显示
    /// </summary>
    public static readonly DependencyProperty BLBHVisbleProperty = DependencyProperty.Register
      ("BLBHVisble", typeof(Visibility), typeof(EditTcpParamsDialog), new PropertyMetadata(Visibility.Collapsed));

    /// <summary>
    /// The parameters and their Model must be non-null, because Model.Replace is called on them.
    /// WorkModeList is filled from TcpWorkMode through CommHelper.Fill before SelectedWorkMode is
    /// set from the parameters' Mode.
    /// </summary>
    public EditTcpParamsDialog(BLControllerParams m_BLControllerParams)
    {
      InitializeComponent();
      WorkModeList = CommHelper.Fill<TcpWorkMode>();
      CurrentParams = m_BLControllerParams;
      IP = m_BLControllerParams.IP;
      MAC = m_BLControllerParams.MAC;
      SerialNumber = m_BLControllerParams.SerialNumber;
      SubMask = m_BLControllerParams.SubMask;
      Gateway = m_BLControllerParams.Gateway;
      LocalTcpPort = m_BLControllerParams.LocalTcpPort;
      LocalUdpPort = m_BLControllerParams.LocalUdpPort;
      SelectedWorkMode = m_BLControllerParams.Mode;
      TargetIP = m_BLControllerParams.TargetIP;
      TargetTcpPort = m_BLControllerParams.TargetPort;
      TargetDomainName = m_BLControllerParams.TargetDomainName;

      // The alarm-centre label is shown only for FC8810A, FC8820A and FC8840A models, compared with
      // any "CU-" prefix removed, and for the exact model "CU-DT16". For every other model it
      // stays at its registered default, Collapsed.
      string model = m_BLControllerParams.Model.Replace("CU-", "");
      if (model == ObjectType.FC8810A.ToString()
        || model == ObjectType.FC8820A.ToString()
        || model == ObjectType.FC8840A.ToString())
      {
        this.BLBHVisble = Visibility.Visible;
      }

      if (m_BLControllerParams.Model == "CU-DT16")
      {
        this.BLBHVisble = Visibility.Visible;
      }
    }


    /// <summary>
    /// Keeps the original parameters. OnOKClick reads DNS, ReserveDNS, SerialNumber, Password and
    /// Model from it, so it must stay set for the dialog's lifetime.
    /// </summary>
    public BLControllerParams CurrentParams
    {
      get;
      set;
    }

    /// <summary>
    /// IP
    /// </summary>
    public string IP
    {
      get { return (string)GetValue(IPProperty); }
      set { SetValue(IPProperty, value); }
    }
    /// <summary>
    /// MAC
    /// </summary>
    public string MAC
    {
      get { return (string)GetValue(MACProperty); }
      set { SetValue(MACProperty, value); }
    }
    /// <summary>
    /// 产品序列号
    /// </summary>
    public string SerialNumber
    {
      get { return (string)GetValue(SerialNumberProperty); }
      set { SetValue(SerialNumberProperty, value); }
    }
    /// <summary>
    /// 子网掩码
    /// </summary>
    public string SubMask
    {
      get { return (string)GetValue(SubMaskProperty); }
      set { SetValue(SubMaskProperty, value); }
    }
    /// <summary>
    /// 网关
    /// </summary>
    public string Gateway
    {
      get { return (string)GetValue(GatewayProperty); }
      set { SetValue(GatewayProperty, value); }
    }
    /// <summary>
    /// 本地tcp端口
    /// </summary>
    public int LocalTcpPort
    {
      get { return (int)GetValue(LocalTcpPortProperty); }
      set { SetValue(LocalTcpPortProperty, value); }
    }
    /// <summary>
    /// 本地udp端口
    /// </summary>
    public int LocalUdpPort
    {
      get { return (int)GetValue(LocalUdpPortProperty); }
      set { SetValue(LocalUdpPortProperty, value); }
    }
    /// <summary>
    /// 工作模式
    /// </summary>
    public ObservableCollection<KeyValuePair<TcpWorkMode, string>> WorkModeList
    {
      get { return (ObservableCollection<KeyValuePair<TcpWorkMode, string>>)GetValue(WorkModeListProperty); }
      set { SetValue(WorkModeListProperty, value); }
    }

    public TcpWorkMode SelectedWorkMode
    {
      get { return (TcpWorkMode)GetValue(SelectedWorkModeProperty); }
      set { SetValue(SelectedWorkModeProperty, value); }
    }
    /// <summary>
    /// 对方IP
    /// </summary>
    public string TargetIP
    {
      get { return (string)GetValue(TargetIPProperty); }
      set { SetValue(TargetIPProperty, value); }
    }
    /// <summary>
    /// 目标端口
    /// </summary>
    public int TargetTcpPort
    {
      get { return (int)GetValue(TargetTcpPortProperty); }
      set { SetValue(TargetTcpPortProperty, value); }
    }
    /// <summary>
    /// 目标域名
    /// </summary>
    public string TargetDomainName
    {
      get { return (string)GetValue(TargetDomainNameProperty); }
      set { SetValue(TargetDomainNameProperty, value); }
    }

    /// <summary>
    /// 是否开启自动获取IP
    /// </summary>
    public bool UseAutoIP
    {
      get { return (bool)GetValue(UseAutoIPProperty); }
      set { SetValue(UseAutoIPProperty, value); }
    }
    /// <summary>
    /// 报警中心IP显示
    /// </summary>
    public Visibility BLBHVisble
    {
      get { return (Visibility)GetValue(BLBHVisbleProperty); }
      set { SetValue(BLBHVisbleProperty, value); }
    }

    /// <summary>
    /// Only tests whether the typed IP answers a ping and never writes anything. The TryParse guard
    /// means malformed text is reported with the same message as Check uses instead of being
    /// pinged. Both ping outcomes format the IP into their message.
    /// </summary>
    private void btnCheck_Click(object sender, RoutedEventArgs e)
    {
      IPAddress ip;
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
        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key746));
      }
    }

    /// <summary>
    /// Shows one message and returns false at the first rule that fails, or returns true when all
    /// pass. The order matters: the Substring calls further down rely on the IP already having dots
    /// and on SubMask and Gateway being non-blank.
    /// </summary>
    private bool Check()
    {
      IPAddress ip;
      // IPAddress.TryParse also accepts short forms such as "10.1" and IPv6 text, so the count of
      // four dot-separated parts is what forces a full dotted IPv4 address.
      if (!IPAddress.TryParse(IP, out ip) || IP.Split('.').Length != 4)
      {
        //IP地址格式不正确                                 
        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key746));
        return false;
      }


      // Target IP and domain are validated only outside TcpServer mode. Even then an empty domain
      // passes; only a non-empty one must satisfy NetHelper.CheckDomain.
      if (SelectedWorkMode != TcpWorkMode.TcpServer)
      {
        if (!IPAddress.TryParse(TargetIP, out ip))
        {
          //请填写对方正确的IP地址                                          
          MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key747));
          return false;
        }
        if (!string.IsNullOrEmpty(TargetDomainName) && !NetHelper.CheckDomain(TargetDomainName))
        {
          //请填写合法域名
          MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key748));
          return false;
        }
      }

      if (string.IsNullOrWhiteSpace(SubMask))
      {
        //子网掩码不能为空 
        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key711));
        return false;
      }

      if (string.IsNullOrWhiteSpace(Gateway))
      {
        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key712));
        return false;
      }

      int ip4, maskhex, gatewayhex;
      string ip4str = IP.Substring(IP.LastIndexOf('.') + 1);
      string ip1str = IP.Substring(0, IP.IndexOf('.'));
      string maskstr = SubMask.Substring(SubMask.LastIndexOf('.') + 1);
      string gatewaystr = Gateway.Substring(Gateway.LastIndexOf('.') + 1);

      int ip1;
      if (int.TryParse(ip4str, out ip4) && int.TryParse(ip1str, out ip1))
      {
        if (ip4 == 0 || ip4 == 255 || ip1 == 0 || ip1 > 223)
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

      if (int.TryParse(maskstr, out maskhex))
      {
        if (maskhex == 255)
        {
          //子网掩码不合法
          MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key716));
          return false;
        }
      }
      else
      {
        //子网掩码不能为空                                      
        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key717));
        return false;
      }

      if (int.TryParse(gatewaystr, out gatewayhex))
      {
        if (gatewayhex == 0 || gatewayhex == 255)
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

    /// <summary>
    /// Nothing is sent unless Check passes, and the dialog stays open either way until a send
    /// succeeds. The IPInfo mixes edited properties with DNS values taken unchanged from
    /// CurrentParams.
    /// </summary>
    protected override void OnOKClick(object sender, RoutedEventArgs e)
    {
      #region Orginal

      if (Check())
      {
        try
        {
          IPInfo netInfo = new IPInfo();
          netInfo.DNS = CurrentParams.DNS;
          netInfo.DNS_Reserve = CurrentParams.ReserveDNS;
          netInfo.Gateway = Gateway;
          netInfo.IP = IP;
          netInfo.LocalTcpPort = (ushort)LocalTcpPort;
          netInfo.LocalUdpPort = (ushort)LocalUdpPort;
          netInfo.MAC = MAC;
          netInfo.Mode = (byte)SelectedWorkMode;
          netInfo.SubMask = SubMask;
          netInfo.TargetDomainName = TargetDomainName;
          netInfo.TargetIP = TargetIP;
          netInfo.TargetPort = (ushort)TargetTcpPort;
          netInfo.UseAutoIP = UseAutoIP;

          // Both message bodies are serialized from the same netInfo on every OK, keyed by the
          // controller's serial number and password, though only one of them is sent.
          byte[] fcData = new MessageBagBM(MessageIDBM.RST_BM_0x00000004, CurrentParams.SerialNumber, CurrentParams.Password)
          {
            MessageData = { netInfo }
          }.ToBytes();

          byte[] fc8864Data = new MessageBagFC8864((int)MessageIdFC8864.WRITE_IPINFO_INTERFACE, CurrentParams.SerialNumber, CurrentParams.Password)
          {
            MessageData = { netInfo }
          }.ToBytes();

          // Same normalization as the constructor: "CU-" is stripped before comparing against the
          // FC88x0A type names.
          string model = CurrentParams.Model.Replace("CU-", "");

          // The unstripped model is compared here, so only the exact string "CU-DT16" takes the
          // FC8864 path.
          if (CurrentParams.Model == "CU-DT16")
          {
            SearchToBL.Single.Send(fc8864Data);
          }
          else
          {
            if (model == ObjectType.FC8810A.ToString()
              || model == ObjectType.FC8820A.ToString()
              || model == ObjectType.FC8840A.ToString())
            {
              //模式问题
              netInfo.Mode = 2;
            }
            SearchToBL.Single.Send(fcData);
          }
          // The window closes only from this message box's callback. If building or sending
          // throws, the catch shows the exception message and the dialog stays open for another
          // attempt.
          MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key439), (dialogResult) =>
          {
            this.Close();
          });
        }
        catch (Exception ex)
        {
          // 设置参数出错,{0}                                         
          MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key718), ex.Message));
        }
      }
      #endregion

    }
  }
}
