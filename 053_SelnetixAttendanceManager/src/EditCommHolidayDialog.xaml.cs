/*
 * Edits a common holiday record, or creates one when no record is given: its name, remark, color,
 * personnel IDs and date list. The constructor copies the record's values into the dialog's
 * properties. The personnel and date buttons open child dialogs that replace SelectedPerIDList or
 * TimeList only on OK, and clicking the color border replaces HolidayBrush. OK checks the name
 * against CommHolidayList, builds a CommHoliday from the current values and sends it through
 * Cmd0x003C as an Add or a Modify. The dialog closes with OK only when the callback reports
 * success.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Selnetix.Controls;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Protocol;
using Selnetix.YKT.Windows;
using Selnetix.Communication;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Controls.Primitives;

namespace Selnetix.AttendanceManager
{
    /// <summary>
    /// EditCommHolidayDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditCommHolidayDialog : BasePopupWindowV2
    {
        /// <summary>
        /// A null holiday means add mode; otherwise the fields start from the record. ToList gives
        /// the dialog its own list objects, so replacing or changing SelectedPerIDList or TimeList
        /// does not alter the record's collections.
        /// </summary>
        public EditCommHolidayDialog(List<CommHoliday> holidayList, CommHoliday holiday = null)
        {
            InitializeComponent();
            this.Record = holiday;
            this.CommHolidayList = holidayList;
            this.SelectedPerIDList = new List<int>();
            this.TimeList = new List<HolidayTime>();
            if (this.Record != null)
            {
                this.HolidayName = this.Record.Name;
                this.Remark = this.Record.Remark;
                this.HolidayBrush = this.Record.Brush;
                this.SelectedPerIDList = this.Record.PersonnelIDList.ToList();
                this.TimeList = this.Record.DateList.ToList();
            }
        }
        /// <summary>
        /// Existing holidays, used only for the duplicate-name check in OnOKClick. When it is null,
        /// that check is skipped.
        /// </summary>
        public List<CommHoliday> CommHolidayList { get; set; }
        /// <summary>
        /// Null in add mode. In edit mode, its ID excludes it from the duplicate-name check, and it
        /// is the source of the Clone that is sent.
        /// </summary>
        public CommHoliday Record { get; set; }
        public List<int> SelectedPerIDList { get; set; }
        public List<HolidayTime> TimeList { get; set; }
        public static readonly DependencyProperty HolidayNameProperty =
 DependencyProperty.Register("HolidayName", typeof(string),
 typeof(EditCommHolidayDialog), new PropertyMetadata(string.Empty));
        public string HolidayName
        {
            get
            {
                return (string)GetValue(HolidayNameProperty);
            }
            set
            {
                this.SetValue(HolidayNameProperty, value);
            }
        }
        /// <summary>
        /// Defaults to Lime, so a new holiday saved without choosing a color gets RGB #00FF00.
        /// </summary>
        public static readonly DependencyProperty HolidayBrushProperty =
 DependencyProperty.Register("HolidayBrush", typeof(SolidColorBrush),
 typeof(EditCommHolidayDialog), new PropertyMetadata(Brushes.Lime));
        public SolidColorBrush HolidayBrush
        {
            get
            {
                return (SolidColorBrush)GetValue(HolidayBrushProperty);
            }
            set
            {
                this.SetValue(HolidayBrushProperty, value);
            }
        }
        public static readonly DependencyProperty RemarkProperty =
	    DependencyProperty.Register("Remark", typeof(string),
	    typeof(EditCommHolidayDialog), new PropertyMetadata(string.Empty));
        public string Remark
        {
            get
            {
                return (string)GetValue(RemarkProperty);
            }
            set
            {
                this.SetValue(RemarkProperty, value);
            }
        }

        /// <summary>
        /// A blank or whitespace-only name is refused before any duplicate check or command is
        /// sent.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.HolidayName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return;
            }
            CommHoliday curRecord = null;
            if (Record == null)//新增
            {
                if (this.CommHolidayList != null)
                {
                    // Add mode: any existing holiday with exactly the same name, compared with
                    // case-sensitive string equality, blocks the save.
                    if (this.CommHolidayList.Find(c => c.Name == this.HolidayName) != null)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3124));
                        return;
                    }
                }
                curRecord = new CommHoliday();
                curRecord.Name = this.HolidayName;
                curRecord.Remark = Remark;
                // Each channel becomes two uppercase hex digits and alpha is dropped. For example,
                // R=255, G=0, B=128 gives #FF0080.
                curRecord.RGB = string.Format("#{0}{1}{2}", this.HolidayBrush.Color.R.ToString("X2"),
                    this.HolidayBrush.Color.G.ToString("X2"), this.HolidayBrush.Color.B.ToString("X2"));
                curRecord.PersonnelIDList = new HashSet<int>(this.SelectedPerIDList);
                curRecord.DateList = new ObservableCollection<HolidayTime>(this.TimeList);
                // The result arrives through the callback. On failure the dialog stays open and
                // shows the message with the localized result code.
                YKTCmdHelper.Cmd0x003C(CmdType.Add, new List<CommHoliday> { curRecord }, (resultCode) =>
                {
                    if (YKTResultCodeHelper.IsOK(resultCode))
                    {
                        this.DialogResult = DialogResultEx.OK;
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3128), LanguageManager.GetString(resultCode)));
                    }
                });
                // Ends the add path. Without it, execution would fall into the modify code below,
                // which reads Record.ID while Record is null.
                return;
            }
            if (this.CommHolidayList != null)
            {
                // Another holiday with the same name conflicts, but the record being edited is
                // skipped by comparing ID.
                if (this.CommHolidayList.Find(c => c.Name == this.HolidayName && c.ID != this.Record.ID) != null)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key3124));
                    return;
                }
            }

            // Changes go onto the object returned by Clone, not onto Record itself, and that
            // object is what is sent as a Modify.
            curRecord = this.Record.Clone() as CommHoliday;
            curRecord.Name = this.HolidayName;
            curRecord.Remark = Remark;
            curRecord.RGB = string.Format("#{0}{1}{2}", this.HolidayBrush.Color.R.ToString("X2"),
                this.HolidayBrush.Color.G.ToString("X2"), this.HolidayBrush.Color.B.ToString("X2"));
            curRecord.PersonnelIDList = new HashSet<int>(this.SelectedPerIDList);
            curRecord.DateList = new ObservableCollection<HolidayTime> (this.TimeList);
            YKTCmdHelper.Cmd0x003C(CmdType.Modify, new List<CommHoliday> { curRecord }, (resultCode) =>
            {
                if (YKTResultCodeHelper.IsOK(resultCode))
                {
                    this.DialogResult = DialogResultEx.OK;
                }
                else
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key3129), LanguageManager.GetString(resultCode)));
                }
            });
        }

        /// <summary>
        /// Passes the current IDs as the starting selection. On OK, the chosen records' IDs go
        /// through a HashSet, so duplicates collapse, and the result replaces SelectedPerIDList.
        /// Cancel leaves it unchanged.
        /// </summary>
        private void btnManagerPer_Click(object sender, RoutedEventArgs e)
        {
            PerManagerDialog dialog = new PerManagerDialog(SelectedPerIDList);
            dialog.ShowDialog(dialogResult =>
            {
                if (dialogResult.DialogResult == DialogResultEx.OK)
                {
                    HashSet<int> tmpPersonnelIDList = new HashSet<int>();
                    tmpPersonnelIDList = new HashSet<int>(dialog.PersonnelRecordList.Select(c => c.ID).ToList());
                    this.SelectedPerIDList = tmpPersonnelIDList.ToList();
                }
            });
        }

        /// <summary>
        /// Hands DateManagerDialog the Clone of each HolidayTime, so edits and check marks made
        /// there land on the clones. TimeList is replaced with the dialog's collection only on OK.
        /// </summary>
        private void btnManagerDate_Click(object sender, RoutedEventArgs e)
        {
             List<HolidayTime> tmpList=new List<HolidayTime>();
             if (this.TimeList != null)
             {
                 this.TimeList.ToList().ForEach(c => tmpList.Add(c.Clone() as HolidayTime));
             }          
            DateManagerDialog dialog = new DateManagerDialog(tmpList);
            dialog.ShowDialog(dialogResult =>
            {
                if (dialogResult.DialogResult == DialogResultEx.OK)
                {
                    this.TimeList = dialog.HolidayTimeList.ToList();
                }
            });
        }

        /// <summary>
        /// Opens the Windows Forms color picker and converts its System.Drawing.Color to a WPF
        /// color through FromRgb, which makes it fully opaque. Cancelling keeps the current brush.
        /// </summary>
        private void Border_MouseDown2(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                System.Drawing.Color color = colorDialog.Color;                
                this.HolidayBrush = new SolidColorBrush(System.Windows.Media.Color.FromRgb(color.R, color.G, color.B));
            }

        }
    }
}
