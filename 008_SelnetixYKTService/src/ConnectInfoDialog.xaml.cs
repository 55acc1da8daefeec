/*
 * Edits and registers this service's cloud connection settings in a popup. The constructor keeps
 * the shared CloudCommunication and enables the connect controls only when that link is open and
 * the pallet status is not Disable. On Loaded, the fields are filled from the
 * YKTServiceConnectConfig.Single singleton, and the police list is requested from the cloud if the
 * link is open. OK and Register both run SaveConfig first, which only validates input. Register
 * then sends a RegisterRequest and records the returned service on the communication object. It
 * inserts that service and, on the UI thread, writes the edited fields back to the config
 * singleton before closing with Yes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;

using Selnetix.CustomControl;
using Selnetix.Cloud.Protocol;
using Selnetix.Cloud.Comm;
using Selnetix.DataStructure;
using Selnetix.Config;
using Selnetix.Comm;
using Selnetix.Language;
using System.Collections.ObjectModel;


namespace Selnetix.YKT.Service
{
    public partial class ConnectInfoDialog : BasePopupWindowV2
    {
        #region Constructor

        /// <summary>
        /// When m_CloudCommunication is null or not open, the pallet status is ignored and
        /// ConnectIsEnabled keeps its registered default of false.
        /// </summary>
        public ConnectInfoDialog(CloudCommunication m_CloudCommunication, PalletStatus m_PalletStatus)
        {
            this.InitializeComponent();

            // The collection is created before Loaded so the cloud reply handler has a list to add
            // to; the property's registered default is null.
            this.LocalPoliceList = new ObservableCollection<KeyValuePair<int, string>>();

            this.Comm = m_CloudCommunication;
            if (null != m_CloudCommunication && m_CloudCommunication.IsOpen)
            {
                this.ConnectIsEnabled = m_PalletStatus != PalletStatus.Disable;
            }

            // Stored config values and the police list are loaded once the window raises Loaded,
            // in ConnectInfoDialog_Loaded, not in the constructor.
            this.Loaded += this.ConnectInfoDialog_Loaded;
        }
        #endregion

        #region Property
        /// <summary>
        /// Shared cloud link used for both the police list request and registration;
        /// ConnectInfoDialog_Loaded checks it for null and IsOpen before sending.
        /// </summary>
        public CloudCommunication Comm { get; set; }

        public string CloudIP
        {
            get { return (string)GetValue(CloudIPProperty); }
            set { SetValue(CloudIPProperty, value); }
        }
        public static readonly DependencyProperty CloudIPProperty =
            DependencyProperty.Register("CloudIP", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));


        public int CloudListenPort
        {
            get { return (int)GetValue(CloudListenPortProperty); }
            set { SetValue(CloudListenPortProperty, value); }
        }
        /// <summary>
        /// These default ports are replaced by the config values in ConnectInfoDialog_Loaded;
        /// SaveConfig accepts only 1 through 65534 for either port.
        /// </summary>
        public static readonly DependencyProperty CloudListenPortProperty =
            DependencyProperty.Register("CloudListenPort", typeof(int), typeof(ConnectInfoDialog), new PropertyMetadata(12529));


        public int YKTListenPort
        {
            get { return (int)GetValue(YKTListenPortProperty); }
            set { SetValue(YKTListenPortProperty, value); }
        }
        public static readonly DependencyProperty YKTListenPortProperty =
            DependencyProperty.Register("YKTListenPort", typeof(int), typeof(ConnectInfoDialog), new PropertyMetadata(12528));

        public string ServiceGuid
        {
            get { return (string)GetValue(ServiceGuidProperty); }
            set { SetValue(ServiceGuidProperty, value); }
        }
        /// <summary>
        /// Filled from config or by btnCreateGuid_Click with a fresh GUID string; SaveConfig
        /// rejects a blank or whitespace-only value.
        /// </summary>
        public static readonly DependencyProperty ServiceGuidProperty =
            DependencyProperty.Register("ServiceGuid", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));


        public string ServiceName
        {
            get { return (string)GetValue(ServiceNameProperty); }
            set { SetValue(ServiceNameProperty, value); }
        }
        public static readonly DependencyProperty ServiceNameProperty =
            DependencyProperty.Register("ServiceName", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));

        public string PersonName
        {
            get { return (string)GetValue(PersonNameProperty); }
            set { SetValue(PersonNameProperty, value); }
        }
        public static readonly DependencyProperty PersonNameProperty =
            DependencyProperty.Register("PersonName", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));

        public string Phone
        {
            get { return (string)GetValue(PhoneProperty); }
            set { SetValue(PhoneProperty, value); }
        }
        public static readonly DependencyProperty PhoneProperty =
            DependencyProperty.Register("Phone", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));

        public string Address
        {
            get { return (string)GetValue(AddressProperty); }
            set { SetValue(AddressProperty, value); }
        }
        public static readonly DependencyProperty AddressProperty =
            DependencyProperty.Register("Address", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));

        public string AddressCode
        {
            get { return (string)GetValue(AddressCodeProperty); }
            set { SetValue(AddressCodeProperty, value); }
        }
        public static readonly DependencyProperty AddressCodeProperty =
            DependencyProperty.Register("AddressCode", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));

        public string Status
        {
            get { return (string)GetValue(StatusProperty); }
            set { SetValue(StatusProperty, value); }
        }
        public static readonly DependencyProperty StatusProperty =
            DependencyProperty.Register("Status", typeof(string), typeof(ConnectInfoDialog), new PropertyMetadata(string.Empty));

        public Visibility RegisterVisbility
        {
            get { return (Visibility)GetValue(RegisterVisbilityProperty); }
            set { SetValue(RegisterVisbilityProperty, value); }
        }
        public static readonly DependencyProperty RegisterVisbilityProperty =
            DependencyProperty.Register("RegisterVisbility", typeof(Visibility), typeof(ConnectInfoDialog), new PropertyMetadata(Visibility.Visible));

        
        public bool ConnectIsEnabled
        {
            get { return (bool)GetValue(ConnectIsEnabledProperty); }
            set { SetValue(ConnectIsEnabledProperty, value); }
        }
        /// <summary>
        /// False by default; it is set only in the constructor, and becomes true only when the link
        /// is open and the pallet status is not Disable.
        /// </summary>
        public static readonly DependencyProperty ConnectIsEnabledProperty =
            DependencyProperty.Register("ConnectIsEnabled", typeof(bool), typeof(ConnectInfoDialog), new PropertyMetadata(false));

        public ObservableCollection<KeyValuePair<int, string>> LocalPoliceList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(LocalPoliceListProperty); } 
            set { SetValue(LocalPoliceListProperty, value); }
        }
        /// <summary>
        /// Each item pairs a police object's ID with its Name, as received from the cloud in
        /// ConnectInfoDialog_Loaded.
        /// </summary>
        public static readonly DependencyProperty LocalPoliceListProperty =
            DependencyProperty.Register("LocalPoliceList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(ConnectInfoDialog), new PropertyMetadata(null));

        public int SelectedLocalPolice
        {
            get { return (int)GetValue(SelectedLocalPoliceProperty); }
            set { SetValue(SelectedLocalPoliceProperty, value); }
        }
        /// <summary>
        /// Holds a police ID, not a list index; 0 makes SaveConfig fail. It is set from the
        /// config's ParentID once the list arrives, and it is sent as the service's ParentID on
        /// registration.
        /// </summary>
        public static readonly DependencyProperty SelectedLocalPoliceProperty =
            DependencyProperty.Register("SelectedLocalPolice", typeof(int), typeof(ConnectInfoDialog), new PropertyMetadata(0));

        #endregion

        private void ConnectInfoDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.Loaded += this.ConnectInfoDialog_Loaded;
            // Every stored connection field is copied into the dependency properties the dialog
            // binds to; the saved ParentID is applied only after the police list arrives.
            this.CloudIP = YKTServiceConnectConfig.Single.CloudIP;
            this.CloudListenPort = YKTServiceConnectConfig.Single.CloudPort;
            this.YKTListenPort = YKTServiceConnectConfig.Single.ListenPort;
            this.ServiceGuid = YKTServiceConnectConfig.Single.ServiceGuid;
            this.ServiceName = YKTServiceConnectConfig.Single.ServiceName;
            this.PersonName = YKTServiceConnectConfig.Single.PersonName;
            this.Phone = YKTServiceConnectConfig.Single.Phone;
            this.Address = YKTServiceConnectConfig.Single.Address;
            this.AddressCode = YKTServiceConnectConfig.Single.AddressCode;

            //获取派出所列表
            if (null != this.Comm && this.Comm.IsOpen)
            {
                // The request carries a single value, the ObjectType.Police code, naming the
                // object type to list.
                CloudMessageBag msg = new CloudMessageBag((uint)CloudMessageType.GetLocalPoliceListRequest);
                msg.MessageData.Add((uint)ObjectType.Police);

                // The reply handler runs when SendMessageBag completes; on success, MessageData[0]
                // is read as a List<BaseObject> of police entries.
                this.Comm.SendMessageBag(msg, (comm, msgRnd, msgRst) =>
                {
                    if (CloudResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                    {
                        List<BaseObject> list = msgRnd.MessageData[0] as List<BaseObject>;

                        foreach (BaseObject item in list)
                        {
                            this.LocalPoliceList.Add(new KeyValuePair<int, string>(item.ID, item.Name));
                        }

                        // The saved ID is selected after the items are added, so the bound
                        // selection can find a matching entry; if the saved ID is 0, SaveConfig
                        // refuses until one is picked.
                        this.SelectedLocalPolice = YKTServiceConnectConfig.Single.ParentID;
                    }
                    else
                    {
                        // A failed reply only shows the localized result code, and the police list
                        // stays empty.
                        MessageBox.Show(string.Format("获取派出所集合失败 原因：{0}", LanguageManager.GetString(msgRnd.Head.ResultCode)));
                    }
                }, 100000);
            }
        }


        /// <summary>
        /// OK validates through SaveConfig and then asks the user to confirm; only a Yes answer
        /// sets DialogResult to Yes, and nothing is written to the config on this path.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {

            if (this.SaveConfig())
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1449),
                    MessageBoxButtons.YesNO, (dialogResult) =>
                    {
                        if (dialogResult == DialogResultEx.Yes)
                        {
                            this.DialogResult = DialogResultEx.Yes;
                        }
                    });
            }
        }
        private void btnCreateGuid_Click(object sender, RoutedEventArgs e)
        {
            // Guid.ToString() with no format gives the 36-character hyphenated form, for example
            // 8-4-4-4-12 hex digits.
            this.ServiceGuid = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Order matters: input is validated, a YKTService is built from the fields, and a
        /// RegisterRequest is sent; the config is saved only after the server accepts and the
        /// returned service has been inserted.
        /// </summary>
        private void btnRegister_Click(object sender, RoutedEventArgs e)
        {
            if (this.SaveConfig())
            {
                YKTService service = BaseObject.Create(ObjectType.YKTService) as YKTService;
                service.ServiceGuid = this.ServiceGuid;
                service.Name = this.ServiceName;
                service.PersonName = this.PersonName;
                service.Phone = this.Phone;
                service.Address = this.Address;
                service.AddressCode = this.AddressCode;
                // ParentID carries the selected police ID, which SaveConfig has already checked is
                // non-zero.
                service.ParentID = this.SelectedLocalPolice;

                CloudMessageBag msg = new CloudMessageBag((uint)CloudMessageType.RegisterRequest);
                msg.MessageData.Add(service);
                this.Comm.SendMessageBag(msg, (comm, msgRnd, msgRst) =>
                {
                    if (CloudResultCodeHelper.IsOK(msgRnd.Head.ResultCode))
                    {

                        // On acceptance, the shared link is marked Registered and the server's
                        // returned service becomes Comm.CurrentService, so later users of Comm see
                        // the registered record.
                        this.Comm.State = CommunicationState.Registered;
                        this.Comm.CurrentService = msgRnd.MessageData[0] as YKTService;


                        // Insert reports through a callback, so the config write and the message
                        // box are marshalled with Dispatcher.BeginInvoke: the window's dependency
                        // properties read below belong to its UI thread.
                        this.Comm.CurrentService.Insert((isOK, errorStr) =>
                        {
                            this.Dispatcher.BeginInvoke(new Action(() =>
                            {
                                // These nine fields are copied back and saved together; the
                                // selected police ID is sent in the registration but is not
                                // written to the config here.
                                YKTServiceConnectConfig.Single.CloudIP = this.CloudIP;
                                YKTServiceConnectConfig.Single.CloudPort = this.CloudListenPort;
                                YKTServiceConnectConfig.Single.ListenPort = this.YKTListenPort;
                                YKTServiceConnectConfig.Single.ServiceGuid = this.ServiceGuid;
                                YKTServiceConnectConfig.Single.ServiceName = this.ServiceName;
                                YKTServiceConnectConfig.Single.PersonName = this.PersonName;
                                YKTServiceConnectConfig.Single.Phone = this.Phone;
                                YKTServiceConnectConfig.Single.Address = this.Address;
                                YKTServiceConnectConfig.Single.AddressCode = this.AddressCode;
                                YKTServiceConnectConfig.Single.SaveConfig();

                                // Closing this notice, whatever the answer, sets DialogResult to
                                // Yes and ends the dialog.
                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1450), (DialogResult) =>
                                {
                                    this.DialogResult = DialogResultEx.Yes;

                                });

                            }));
                        });
                    }
                    else
                    {
                        // A rejected registration shows the localized reason and leaves the dialog
                        // open, with Comm's state and the config untouched.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1451),
                            LanguageManager.GetString(msgRnd.Head.ResultCode)));
                    }
                }, 100000);
            }


        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without validation or saving, so any edited fields are discarded.
            this.Close();
        }

        /// <summary>
        /// Validates the fields in a fixed order and stops at the first failure, showing its
        /// message and returning false; it writes nothing. For example, a blank CloudIP is reported
        /// even when the ports are also invalid.
        /// </summary>
        private bool SaveConfig()
        {
            string cloudIP1, cloudIP2;
            NetHelper.ParseHostName(this.CloudIP, out cloudIP1, out cloudIP2);

            // NetHelper.ParseHostName splits CloudIP into two parts; the check passes if either
            // part is non-blank.
            if (string.IsNullOrWhiteSpace(cloudIP1) && string.IsNullOrWhiteSpace(cloudIP2))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1452));
                return false;
            }
            // Both ends are exclusive: 0 and 65535 fail, while the default 12529 passes.
            if (this.CloudListenPort <= 0 || this.CloudListenPort >= ushort.MaxValue)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1453));
                return false;
            }
            if (this.YKTListenPort <= 0 || this.YKTListenPort >= ushort.MaxValue)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1454));
                return false;
            }

            if (string.IsNullOrWhiteSpace(this.ServiceGuid))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1455));
                return false;
            }

            if (this.SelectedLocalPolice == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1456));
                return false;
            }

            // Service name, contact person, phone and address share one message and are all
            // required; AddressCode is not checked.
            if (string.IsNullOrWhiteSpace(this.ServiceName) 
                || string.IsNullOrWhiteSpace(this.PersonName)
                || string.IsNullOrWhiteSpace(this.Phone) 
                || string.IsNullOrWhiteSpace(this.Address))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1457));
                return false;
            }

            return true;
        }

        
    }
}
