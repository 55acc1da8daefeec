/*
 * Code-behind for a popup window that holds bindable state for CPU card work: a list of key
 * records, a card number and section, selectable Wiegand, output, card format and access sign
 * types, door timing and alarm switches, a mask, and eight begin/end time pairs. All of this state
 * lives in dependency properties so XAML bindings can read and write it. When the window first
 * loads, it hands its refresh and upload methods to the expander1 control and creates the record
 * and Wiegand collections. Loading has to happen before the add-record button is used, because
 * that button reads the record list created at load. The add-record button caps the list at
 * PWD_COUNT entries and refuses to add a record while any existing one is still blank.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.U20C.Struct;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// CpuCardSenderManager.xaml 的交互逻辑
    /// </summary>
    public partial class CpuCardSenderManager : BasePopupWindowV2
    {
        /// <summary>
        /// Upper bound on the number of entries in PwdList, enforced only in btnAddPwd_Click; with
        /// 20 records already present, another click shows a message instead of adding.
        /// </summary>
        const int PWD_COUNT = 20;

        #region 依赖属性

        // 密钥Old
        public static readonly DependencyProperty PwdListProperty =
            DependencyProperty.Register("PwdList", typeof(ObservableCollection<CpuPwdRecord>), typeof(CpuCardSenderManager));

        //读写卡号（特征值）
        public static readonly DependencyProperty CardNoProperty =
            DependencyProperty.Register("CardNo", typeof(uint), typeof(CpuCardSenderManager), new PropertyMetadata(0u));
        //读写扇区标识
        public static readonly DependencyProperty SectionProperty =
            DependencyProperty.Register("Section", typeof(uint), typeof(CpuCardSenderManager), new PropertyMetadata(0u));

        /// <summary>
        /// Registered without metadata, so the default is null; CpuCardSenderManager_Loaded
        /// replaces it with an empty collection of enum-value and display-string pairs for a
        /// selector to bind to.
        /// </summary>
        public static readonly DependencyProperty WiegandTypeListProperty =
            DependencyProperty.Register("WiegandTypeList", typeof(ObservableCollection<KeyValuePair<WiegandType, string>>), typeof(CpuCardSenderManager));
        /// <summary>
        /// The selection starts at Wiegand26Byte3 whether or not WiegandTypeList contains that
        /// value, because nothing here ties the two together.
        /// </summary>
        public static readonly DependencyProperty SelectedWiegandTypeProperty =
            DependencyProperty.Register("SelectedWiegandType", typeof(WiegandType), typeof(CpuCardSenderManager), new PropertyMetadata(WiegandType.Wiegand26Byte3));


        /// <summary>
        /// No metadata is given, so this list is null until something assigns it; a binding to a
        /// null source just shows no items. CardFormatList and AccessSignTypeList below are
        /// registered the same way.
        /// </summary>
        public static readonly DependencyProperty OutputTypeListProperty =
            DependencyProperty.Register("OutputTypeList", typeof(ObservableCollection<KeyValuePair<OutputType, string>>), typeof(CpuCardSenderManager));
        public static readonly DependencyProperty SelectedOutputTypeProperty =
            DependencyProperty.Register("SelectedOutputType", typeof(OutputType), typeof(CpuCardSenderManager), new PropertyMetadata(OutputType.ASC));


        public static readonly DependencyProperty CardFormatListProperty =
            DependencyProperty.Register("CardFormatList", typeof(ObservableCollection<KeyValuePair<CardFormat, string>>), typeof(CpuCardSenderManager));
        public static readonly DependencyProperty SelectedCardFormatProperty =
            DependencyProperty.Register("SelectedCardFormat", typeof(CardFormat), typeof(CpuCardSenderManager), new PropertyMetadata(CardFormat.Card));


        /// <summary>
        /// A plain int with a default of 3; nothing in this class enforces a range, so any int a
        /// binding pushes in is stored as is.
        /// </summary>
        public static readonly DependencyProperty OpenDoorSecProperty =
            DependencyProperty.Register("OpenDoorSec", typeof(int), typeof(CpuCardSenderManager), new PropertyMetadata(3));
        public static readonly DependencyProperty UseDoorStateMonitorProperty =
            DependencyProperty.Register("UseDoorStateMonitor", typeof(bool), typeof(CpuCardSenderManager), new PropertyMetadata(true));
        public static readonly DependencyProperty AlarmTimeProperty =
            DependencyProperty.Register("AlarmTime", typeof(int), typeof(CpuCardSenderManager), new PropertyMetadata(0));
        /// <summary>
        /// This bool defaults to true and UseOneInOut below defaults to false; each default applies
        /// until a binding or code sets the value.
        /// </summary>
        public static readonly DependencyProperty UseAntiAlarmProperty =
            DependencyProperty.Register("UseAntiAlarm", typeof(bool), typeof(CpuCardSenderManager), new PropertyMetadata(true));
        public static readonly DependencyProperty UseOneInOutProperty =
            DependencyProperty.Register("UseOneInOut", typeof(bool), typeof(CpuCardSenderManager), new PropertyMetadata(false));

        public static readonly DependencyProperty AccessSignTypeListProperty =
            DependencyProperty.Register("AccessSignTypeList", typeof(ObservableCollection<KeyValuePair<AccessSignType, string>>), typeof(CpuCardSenderManager));
        public static readonly DependencyProperty SelectedAccessSignTypeProperty =
            DependencyProperty.Register("SelectedAccessSignType", typeof(AccessSignType), typeof(CpuCardSenderManager), new PropertyMetadata(AccessSignType.IN));
        /// <summary>
        /// Mask is stored as an int with a default of 0, and nothing in this class interprets or
        /// validates its bits.
        /// </summary>
        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(int), typeof(CpuCardSenderManager), new PropertyMetadata(0));
        /// <summary>
        /// DateTime.Now.Date is read once, when the class's static fields are initialized, so every
        /// window created later in the same process starts with that same date, not the date on
        /// which it opens; all sixteen time properties share this behaviour.
        /// </summary>
        public static readonly DependencyProperty BeginTime1Property =
            DependencyProperty.Register("BeginTime1", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime1Property =
            DependencyProperty.Register("EndTime1", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime2Property =
            DependencyProperty.Register("BeginTime2", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime2Property =
            DependencyProperty.Register("EndTime2", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime3Property =
            DependencyProperty.Register("BeginTime3", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime3Property =
            DependencyProperty.Register("EndTime3", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime4Property =
            DependencyProperty.Register("BeginTime4", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime4Property =
            DependencyProperty.Register("EndTime4", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime5Property =
            DependencyProperty.Register("BeginTime5", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime5Property =
            DependencyProperty.Register("EndTime5", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime6Property =
            DependencyProperty.Register("BeginTime6", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime6Property =
            DependencyProperty.Register("EndTime6", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime7Property =
            DependencyProperty.Register("BeginTime7", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime7Property =
            DependencyProperty.Register("EndTime7", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty BeginTime8Property =
            DependencyProperty.Register("BeginTime8", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));
        public static readonly DependencyProperty EndTime8Property =
            DependencyProperty.Register("EndTime8", typeof(DateTime), typeof(CpuCardSenderManager), new PropertyMetadata(DateTime.Now.Date));

        #endregion

        /// <summary>
        /// InitializeComponent builds the XAML tree, including expander1, before the Loaded
        /// subscription, so the handler can rely on the named controls existing when it runs.
        /// </summary>
        public CpuCardSenderManager()
        {
            this.InitializeComponent();
            this.Loaded += new RoutedEventHandler(CpuCardSenderManager_Loaded);
        }

        /// <summary>
        /// As with every wrapper below, XAML bindings call GetValue and SetValue directly and skip
        /// this property, so any logic added to a setter would not run for bound changes.
        /// </summary>
        public ObservableCollection<CpuPwdRecord> PwdList
        {
            get { return (ObservableCollection<CpuPwdRecord>)GetValue(PwdListProperty); }
            set { SetValue(PwdListProperty, value); }
        }

        public uint CardNo
        {
            // Unboxing with (uint) needs the stored value to be exactly a uint; the registration
            // default is therefore 0u, because an int 0 would be rejected when the property is
            // registered.
            get { return (uint)GetValue(CardNoProperty); }
            set { SetValue(CardNoProperty, value); }
        }

        public uint Section
        {
            get { return (uint)GetValue(SectionProperty); }
            set { SetValue(SectionProperty, value); }
        }

        public ObservableCollection<KeyValuePair<WiegandType, string>> WiegandTypeList
        {
            get { return (ObservableCollection<KeyValuePair<WiegandType, string>>)GetValue(WiegandTypeListProperty); }
            set { SetValue(WiegandTypeListProperty, value); }
        }
        public WiegandType SelectedWiegandType
        {
            get { return (WiegandType)GetValue(SelectedWiegandTypeProperty); }
            set { SetValue(SelectedWiegandTypeProperty, value); }
        }

        public ObservableCollection<KeyValuePair<OutputType, string>> OutputTypeList
        {
            get { return (ObservableCollection<KeyValuePair<OutputType, string>>)GetValue(OutputTypeListProperty); }
            set { SetValue(OutputTypeListProperty, value); }
        }
        public OutputType SelectedOutputType
        {
            get { return (OutputType)GetValue(SelectedOutputTypeProperty); }
            set { SetValue(SelectedOutputTypeProperty, value); }
        }


        public ObservableCollection<KeyValuePair<CardFormat, string>> CardFormatList
        {
            get { return (ObservableCollection<KeyValuePair<CardFormat, string>>)GetValue(CardFormatListProperty); }
            set { SetValue(CardFormatListProperty, value); }
        }
        public CardFormat SelectedCardFormat
        {
            get { return (CardFormat)GetValue(SelectedCardFormatProperty); }
            set { SetValue(SelectedCardFormatProperty, value); }
        }




        public int OpenDoorSec
        {
            get { return (int)GetValue(OpenDoorSecProperty); }
            set { SetValue(OpenDoorSecProperty, value); }
        }
        public bool UseDoorStateMonitor
        {
            get { return (bool)GetValue(UseDoorStateMonitorProperty); }
            set { SetValue(UseDoorStateMonitorProperty, value); }
        }
        public int AlarmTime
        {
            get { return (int)GetValue(AlarmTimeProperty); }
            set { SetValue(AlarmTimeProperty, value); }
        }
        public bool UseAntiAlarm
        {
            get { return (bool)GetValue(UseAntiAlarmProperty); }
            set { SetValue(UseAntiAlarmProperty, value); }
        }
        public bool UseOneInOut
        {
            get { return (bool)GetValue(UseOneInOutProperty); }
            set { SetValue(UseOneInOutProperty, value); }
        }

        public ObservableCollection<KeyValuePair<AccessSignType, string>> AccessSignTypeList
        {
            get { return (ObservableCollection<KeyValuePair<AccessSignType, string>>)GetValue(AccessSignTypeListProperty); }
            set { SetValue(AccessSignTypeListProperty, value); }
        }
        public AccessSignType SelectedAccessSignType
        {
            get { return (AccessSignType)GetValue(SelectedAccessSignTypeProperty); }
            set { SetValue(SelectedAccessSignTypeProperty, value); }
        }

        public int Mask
        {
            get { return (int)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }



        /// <summary>
        /// The time wrappers follow the same GetValue/SetValue pattern as the rest; a value of
        /// DateTime type is stored without any check that a begin time comes before its end time.
        /// </summary>
        public DateTime BeginTime1
        {
            get { return (DateTime)GetValue(BeginTime1Property); }
            set { SetValue(BeginTime1Property, value); }
        }
        public DateTime EndTime1
        {
            get { return (DateTime)GetValue(EndTime1Property); }
            set { SetValue(EndTime1Property, value); }
        }
        public DateTime BeginTime2
        {
            get { return (DateTime)GetValue(BeginTime2Property); }
            set { SetValue(BeginTime2Property, value); }
        }
        public DateTime EndTime2
        {
            get { return (DateTime)GetValue(EndTime2Property); }
            set { SetValue(EndTime2Property, value); }
        }
        public DateTime BeginTime3
        {
            get { return (DateTime)GetValue(BeginTime3Property); }
            set { SetValue(BeginTime3Property, value); }
        }
        public DateTime EndTime3
        {
            get { return (DateTime)GetValue(EndTime3Property); }
            set { SetValue(EndTime3Property, value); }
        }
        public DateTime BeginTime4
        {
            get { return (DateTime)GetValue(BeginTime4Property); }
            set { SetValue(BeginTime4Property, value); }
        }
        public DateTime EndTime4
        {
            get { return (DateTime)GetValue(EndTime4Property); }
            set { SetValue(EndTime4Property, value); }
        }
        public DateTime BeginTime5
        {
            get { return (DateTime)GetValue(BeginTime5Property); }
            set { SetValue(BeginTime5Property, value); }
        }
        public DateTime EndTime5
        {
            get { return (DateTime)GetValue(EndTime5Property); }
            set { SetValue(EndTime5Property, value); }
        }
        public DateTime BeginTime6
        {
            get { return (DateTime)GetValue(BeginTime6Property); }
            set { SetValue(BeginTime6Property, value); }
        }
        public DateTime EndTime6
        {
            get { return (DateTime)GetValue(EndTime6Property); }
            set { SetValue(EndTime6Property, value); }
        }
        public DateTime BeginTime7
        {
            get { return (DateTime)GetValue(BeginTime7Property); }
            set { SetValue(BeginTime7Property, value); }
        }
        public DateTime EndTime7
        {
            get { return (DateTime)GetValue(EndTime7Property); }
            set { SetValue(EndTime7Property, value); }
        }
        public DateTime BeginTime8
        {
            get { return (DateTime)GetValue(BeginTime8Property); }
            set { SetValue(BeginTime8Property, value); }
        }
        public DateTime EndTime8
        {
            get { return (DateTime)GetValue(EndTime8Property); }
            set { SetValue(EndTime8Property, value); }
        }

        /// <summary>
        /// Uses FrameworkPropertyMetadata with a default of true, so any binding sees the window as
        /// loading from the moment it is constructed.
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(CpuCardSenderManager), new FrameworkPropertyMetadata(true));

        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        /// <summary>
        /// Runs once per window instance and does the setup that other handlers depend on: it wires
        /// the expander callbacks and creates the collections.
        /// </summary>
        private void CpuCardSenderManager_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first means that if WPF raises Loaded again, for example after the window
            // is removed from and re-added to a visual tree, the collections are not recreated and
            // do not throw away records the user has entered.
            this.Loaded -= new RoutedEventHandler(CpuCardSenderManager_Loaded);
            // expander1 receives delegates of type Action<Action>; when it invokes one, it passes
            // a callback Action as the argument, which RefreshPwd or UploadPwd receives as its
            // callback parameter.
            this.expander1.RefreshAction = new Action<Action>(RefreshPwd);
            this.expander1.UploadAction = new Action<Action>(UploadPwd);
            // Until this line PwdList is null, because its registration has no default, so
            // btnAddPwd_Click would throw on PwdList.Count if it ran before Loaded.
            PwdList = new ObservableCollection<CpuPwdRecord>();

            // The Wiegand list starts empty; nothing in this handler adds entries to it.
            WiegandTypeList = new ObservableCollection<KeyValuePair<WiegandType, string>>();
        }

        /// <summary>
        /// Adds one CpuPwdRecord to PwdList, but only after passing two checks in order: first the
        /// PWD_COUNT cap, then the rule that no existing record is blank.
        /// </summary>
        private void btnAddPwd_Click(object sender, RoutedEventArgs e)
        {
            // The cap is checked before the blank-record scan, so a full list always shows the
            // Comm_Key2630 message even if some of its records are blank; for example, 20 records
            // with two blanks give that message rather than Comm_Key2631.
            if (PwdList.Count >= PWD_COUNT)
            {
                MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2630));
                return;
            }

            // A record counts as set only when its Pwd is nonzero. A new record can be added only
            // when every existing record is set; while any record is still blank, this button
            // refuses to add another.
            int usedCount = PwdList.Count(c => c.Pwd == 0);
            // Despite its name, usedCount holds the number of blank records. For example, three
            // records with Pwd values 5, 0 and 9 give usedCount 1 and lead to the Comm_Key2631
            // message; values 5, 7 and 9 give 0, so a fourth record is added.
            if (usedCount == 0)
            {
                // Because PwdList is an ObservableCollection, the add raises a change
                // notification, so any bound list shows the new record at once; the next click
                // applies the same blank check to this record as well.
                PwdList.Add(new CpuPwdRecord());
            }
            else
            {
                // Reached only when the list is under the cap and at least one record still has
                // Pwd equal to zero.
                MessageBoxEx.ShowDialog(Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2631));
            }
        }



        private void pwd_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 写入用户卡
        /// </summary>
        private void btnWriteUserCard_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 读取用户卡
        /// </summary>
        private void btnReadUserCard_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 写入设置卡
        /// </summary>
        private void btnWriteSettingCard_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// 读取设置卡
        /// </summary>
        private void btnReadSettingCard_Click(object sender, RoutedEventArgs e)
        {
        }



        private void btnAddTimeInterval_Click(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The signature matches Action&lt;Action&gt; so that CpuCardSenderManager_Loaded can
        /// assign this method to expander1.RefreshAction, with the expander supplying the callback
        /// argument.
        /// </summary>
        void RefreshPwd(Action callback)
        {
        }

        /// <summary>
        /// Assigned to expander1.UploadAction in CpuCardSenderManager_Loaded; like RefreshPwd, it
        /// receives a callback Action from the expander when the expander invokes it.
        /// </summary>
        void UploadPwd(Action callback)
        {
        }
    }
}
