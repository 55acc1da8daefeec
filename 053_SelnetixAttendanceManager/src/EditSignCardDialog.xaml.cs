/*
 * Dialog for adding or editing sign-card records. Without a record it collects one or more people
 * from a picker and creates a record for each; with a record it pre-fills the fields from it and
 * edits only that one. The bound dependency properties hold the form values. OnOKClick turns them
 * into a list of SignCardRecord objects and passes that list, with an Add or Modify command type,
 * to YKTCmdHelper.Cmd0x001D. The callback reports the localized result and closes the dialog with
 * OK or Cancel once the message box is dismissed, copying the edits into the original record only
 * on success.
 */
#region using

using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

#endregion using

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// 补签卡窗口
    /// </summary>
    public partial class EditSignCardDialog : BasePopupWindowV2
    {
        /// <summary>
        /// The default DateTime.Now is evaluated once, when the static field is initialized, so a
        /// dialog in add mode starts from that moment rather than from the time it opens.
        /// </summary>
        public static readonly DependencyProperty SignCardTimeProperty = DependencyProperty.Register
        (
            "SignCardTime",
            typeof(DateTime),
            typeof(EditSignCardDialog),
            new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty SignCardTypeListProperty = DependencyProperty.Register
            (
           "SignCardTypeList",
           typeof(ObservableCollection<KeyValuePair<SignCardType, string>>),
            typeof(EditSignCardDialog),
            new PropertyMetadata(null));
        /// <summary>
        /// Defaults to SignCardType.Single; the change callback is empty, so selecting a type has
        /// no side effects here.
        /// </summary>
        public static readonly DependencyProperty SelectedSignCardTypeProperty = DependencyProperty.Register
       (
           "SelectedSignCardType",
           typeof(SignCardType),
            typeof(EditSignCardDialog),
            new PropertyMetadata(SignCardType.Single, (o, e) =>
            {
            }));
        public static readonly DependencyProperty SelectedPersonnelsProperty = DependencyProperty.Register
       (
        "SelectedPersonnels",
        typeof(String),
        typeof(EditSignCardDialog),
        new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty CauseProperty = DependencyProperty.Register
       (
        "Cause",
        typeof(string),
        typeof(EditSignCardDialog),
        new PropertyMetadata(String.Empty));

        #region 构造函数
        /// <summary>
        /// A null record means add mode; a non-null record switches to edit mode, copies its name,
        /// time, type and cause into the bound properties and disables the personnel picker button,
        /// so the person cannot be changed.
        /// </summary>
        public EditSignCardDialog(SignCardRecord record=null)
        {
            this.InitializeComponent();
             // The type choices shown to the user are built by CommHelper.Fill for SignCardType.
             SignCardTypeList = Selnetix.YKT.Windows.CommHelper.Fill<SignCardType>();
             Record = record;
            if (Record != null)
            {
                btnSelected.IsEnabled = false;
                SelectedPersonnels = Record.Name;
                SignCardTime = Record.SignCardTime;
                SelectedSignCardType = Record.Type;
                Cause = Record.Cause;
            }
        }
        #endregion 构造函数
        #region 依赖属性 
        /// <summary>
        /// Record being edited; null in add mode, and OnOKClick branches on it to choose between
        /// Add and Modify.
        /// </summary>
        public SignCardRecord Record { get; set; }
        /// <summary>
        /// 焦点节点
        /// </summary>
        public BaseViewNode FocusNode { get; set; }
        /// <summary>
        /// 已选中人员
        /// </summary>
        public List<BaseViewNode> SelectedList { get; set; }
        /// <summary>
        /// 日期
        /// </summary>
        public DateTime SignCardTime
        {
            get { return (DateTime)GetValue(SignCardTimeProperty); }
            set { SetValue(SignCardTimeProperty, value); }
        }
        /// <summary>
        /// 补签卡类型集合
        /// </summary>
        public ObservableCollection<KeyValuePair<SignCardType, string>> SignCardTypeList
        {
            get { return (ObservableCollection<KeyValuePair<SignCardType, string>>)GetValue(SignCardTypeListProperty); }
            set { SetValue(SignCardTypeListProperty, value); }
        }
        /// <summary>
        /// 选择补签卡类型
        /// </summary>
        public SignCardType SelectedSignCardType
        {
            get { return (SignCardType)GetValue(SelectedSignCardTypeProperty); }
            set { SetValue(SelectedSignCardTypeProperty, value); }
        }               
        /// <summary>
        /// 选择人员显示用的信息
        /// </summary>
        public string SelectedPersonnels
        {
            get { return (string)GetValue(SelectedPersonnelsProperty); }
            set { SetValue(SelectedPersonnelsProperty, value); }
        }
        /// <summary>
        /// 原因
        /// </summary>
        public string Cause
        {
            get { return (string)GetValue(CauseProperty); }
            set { SetValue(CauseProperty, value); }
        }
        #endregion 依赖属性
        #region 事件
        /// <summary>
        /// 点击确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            var recordList = new List<SignCardRecord>();
            var tmpRecord = default(SignCardRecord);
            var tmpCmdType = CmdType.Add;

            if (Record == null)
            {
                // Add mode needs at least one person from the picker; otherwise a localized
                // message is shown and nothing is sent.
                if (SelectedList == null || SelectedList.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key470));
                    return;
                }
                // Builds one record per selected node, all sharing the same time, type and cause;
                // for example three selected people give three records that differ only in
                // PersonnelID.
                SelectedList.ForEach(c => 
                {
                    var r = new SignCardRecord();
                    r.SignCardTime = SignCardTime;
                    r.Type = SelectedSignCardType;
                    r.Cause = Cause;
                    r.PersonnelID = c.Identity.ID;
                    recordList.Add(r);
                });
            }
            else
            {
                tmpCmdType = CmdType.Modify;
                // The edits are written to the object returned by Clone, not to Record, and Record
                // is updated from it through Fill only after the command reports success.
                tmpRecord = this.Record.Clone() as SignCardRecord;
                tmpRecord.SignCardTime = SignCardTime;
                tmpRecord.Type = SelectedSignCardType;
                tmpRecord.Cause = Cause;
              
                recordList.Add(tmpRecord);
            }
            // The callback receives one result code for the whole list; tmpCmdType and tmpRecord
            // are captured so the callback knows which operation ran and what to copy back.
            YKTCmdHelper.Cmd0x001D(resultCode => 
            {
                var opString = tmpCmdType == CmdType.Add
                 ? LanguageManager.GetString(CommKey.Comm_Key62)
                 : LanguageManager.GetString(CommKey.Comm_Key1166);
                // On failure the localized result text and operation name are shown, and the
                // dialog closes with Cancel once the message box is dismissed.
                if (!YKTResultCodeHelper.IsOK(resultCode))
                {
                    string message = string.Format(LanguageManager.GetString(CommKey.Comm_Key882), 
                    LanguageManager.GetString(resultCode),  opString);
                    MessageBoxEx.ShowDialog(message,(args)=>
                    {
                        DialogResult =DialogResultEx.Cancel;
                    });
                    return;
                }
                if (Record != null)
                {
                    Record.Fill(tmpRecord);
                }
                string showMessage = string.Format(LanguageManager.GetString(CommKey.Comm_Key883), opString);
                MessageBoxEx.ShowDialog(showMessage,(args)=>
                {
                   DialogResult = DialogResultEx.OK;
                });
            }, tmpCmdType, recordList);
        }
        private void btnSelectedPersonnel_Click(object sender, RoutedEventArgs e)
        {
            // SelectedList is cleared before the picker opens and replaced only when the picker
            // returns OK.
            SelectedList = new List<BaseViewNode>();
            var dialog = new SelectedPeronnelDialog();
            dialog.ShowDialog((dialogArgs) => 
            {
                if (dialogArgs.DialogResult == DialogResultEx.OK)
                {
                    var list = dialog.AlreadySelectedList.ToList();
                    if (list.Count > 0)
                    {
                        var str = string.Empty;
                        // Names are joined with a full-width comma and the trailing one is cut
                        // off: nodes A and B give "A，B，", which becomes "A，B".
                        list.ForEach(c =>
                        {
                            str += string.Format("{0}，", c.NodeName);
                        });
                        SelectedPersonnels = str.Substring(0, str.Length - 1);
                    }
                    // An empty OK selection still replaces SelectedList but leaves the displayed
                    // SelectedPersonnels text unchanged.
                    SelectedList = list;
                }
            });
        }

        #endregion 事件
    }
}
