/*
 * Exports swipe-card records to an .xls file. The constructor fills a checkbox list with every
 * MonitorType value, with only OutDoorSwitch checked, and offers two filter modes. On export, the
 * checked type tags become an IN list. A count query sizes the progress bar, and then YKTCmdHelper
 * streams the matching rows in batches into one DataTable that all the callbacks share. When the
 * batch flagged as last arrives, NPOIHelper writes the table to the chosen file and the export
 * button is re-enabled.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ExportCardRecordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportCardRecordDialog : BasePopupWindow
    {
        /// <summary>
        /// A null conditionStr is stored as an empty string, so the export handler can test it with
        /// IsNullOrWhiteSpace alone.
        /// </summary>
        public ExportCardRecordDialog(string conditionStr = "")
        {
            InitializeComponent();

            this.ConditionStr = conditionStr ?? "";

            CardRecordTypeList = new ObservableCollection<ListBoxItemRecord>();
            ListBoxItemRecord item;
            // Each MonitorType value becomes one item whose Tag is the enum's integer value; those
            // integers go straight into the SQL IN list.
            foreach (MonitorType month in Enum.GetValues(typeof(MonitorType)))
            {
                item = new ListBoxItemRecord()
                {
                    Name = LanguageManager.GetString(month),
                    Tag = (int)month
                };
                // Only OutDoorSwitch starts checked, so an immediate export covers that one type.
                item.IsChecked = month == MonitorType.OutDoorSwitch;
                CardRecordTypeList.Add(item);
            }

            #region 过滤条件类型

            // The keys 1 and 2 must match the case labels in btnExport_Click's switch; any other
            // key leaves both queries empty.
            this.FilterTypeList = new ObservableCollection<KeyValuePair<int, string>>();

            //按页导出
            this.FilterTypeList.Add(new KeyValuePair<int, string>(1, LanguageManager.GetString(CommKey.Comm_Key1855)));
            //全部导出
            this.FilterTypeList.Add(new KeyValuePair<int, string>(2, LanguageManager.GetString(CommKey.Comm_Key1856)));

            #endregion
            // Mode 1 is preselected and overrides the dependency property's default of 0.
            this.SelectedFilter = 1;

            this.ExcelObject = new ExcelHelper();
        }

        /// <summary>
        /// This is a SQL fragment that is inserted unchanged into the mode-2 queries right after
        /// "where 1=2".
        /// </summary>
        public string ConditionStr { get; set; }
        public ExcelHelper ExcelObject { get; set; }

        public ObservableCollection<ListBoxItemRecord> CardRecordTypeList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(CardRecordTypeListProperty); }
            set { SetValue(CardRecordTypeListProperty, value); }
        }
        public static readonly DependencyProperty CardRecordTypeListProperty =
            DependencyProperty.Register("CardRecordTypeList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(ExportCardRecordDialog), new PropertyMetadata(null));


        public ObservableCollection<KeyValuePair<int, string>> FilterTypeList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(FilterTypeListProperty); }
            set { SetValue(FilterTypeListProperty, value); }
        }
        public static readonly DependencyProperty FilterTypeListProperty =
            DependencyProperty.Register("FilterTypeList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(ExportCardRecordDialog), new PropertyMetadata(null));


        /// <summary>
        /// 过滤条件类型
        /// </summary>
        public int SelectedFilter
        {
            get { return (int)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }
        public static readonly DependencyProperty SelectedFilterProperty =
            DependencyProperty.Register("SelectedFilter", typeof(int), typeof(ExportCardRecordDialog), new PropertyMetadata(0));

        public string ProgressDescript
        {
            get { return (string)GetValue(ProgressDescriptProperty); }
            set { SetValue(ProgressDescriptProperty, value); }
        }

        public static readonly DependencyProperty ProgressDescriptProperty =
            DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ExportCardRecordDialog), new PropertyMetadata(string.Empty));


        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(ExportCardRecordDialog), new PropertyMetadata(0.0));


        /// <summary>
        /// This is true by default; the export handler sets it to false while an export runs and
        /// back to true after the file write succeeds or fails.
        /// </summary>
        public bool ExportEnabled
        {
            get { return (bool)GetValue(ExportEnabledProperty); }
            set { SetValue(ExportEnabledProperty, value); }
        }
        public static readonly DependencyProperty ExportEnabledProperty =
            DependencyProperty.Register("ExportEnabled", typeof(bool), typeof(ExportCardRecordDialog), new PropertyMetadata(true));


        /// <summary>
        /// When true (the default), rows whose Name or CardNo is blank or whitespace are left out
        /// of the file.
        /// </summary>
        public bool UseFilterPersonnel
        {
            get { return (bool)GetValue(UseFilterPersonnelProperty); }
            set { SetValue(UseFilterPersonnelProperty, value); }
        }
        public static readonly DependencyProperty UseFilterPersonnelProperty =
            DependencyProperty.Register("UseFilterPersonnel", typeof(bool), typeof(ExportCardRecordDialog), new PropertyMetadata(true));


        /// <summary>
        /// When true, each exported record's State is set to OperateStatus.Untreated before its row
        /// values are read.
        /// </summary>
        public bool UseModifyState
        {
            get { return (bool)GetValue(UseModifyStateProperty); }
            set { SetValue(UseModifyStateProperty, value); }
        }
        public static readonly DependencyProperty UseModifyStateProperty =
            DependencyProperty.Register("UseModifyState", typeof(bool), typeof(ExportCardRecordDialog), new PropertyMetadata(false));


        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            string sql1 = string.Empty;
            string sql2 = string.Empty;

            // The dialog only offers *.xls, and it is created before the type check, which may
            // return without showing it.
            System.Windows.Forms.SaveFileDialog m_SaveFileDialog = new System.Windows.Forms.SaveFileDialog();
            m_SaveFileDialog.Filter = "xls file(*.xls)|*.xls";

            string types = string.Empty;
            // This builds a comma-terminated list of checked tags. For example, with tags 2 and 5
            // checked, types becomes "2,5,".
            this.CardRecordTypeList.ToList().ForEach(item =>
                {
                    if (item.IsChecked)
                    {
                        types += string.Format("{0},", item.Tag);
                    }
                });

            // If nothing is checked, a message is shown and the handler returns before the save
            // dialog appears.
            if (string.IsNullOrWhiteSpace(types))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1195));
                return;
            }


            if (m_SaveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Export stays disabled until the final batch has been written.
                this.ExportEnabled = false;
                this.progressBar.Minimum = 0;
                // This drops the trailing comma, so "2,5," becomes "2,5", which is valid inside IN
                // (...).
                types = types.Substring(0, types.Length - 1);
                // index counts every row received and drives the progress bar. order counts only
                // the rows kept and fills the first column. For example, with three rows and the
                // second missing a Name: index goes 1, 2, 3 while order goes 1, 2.
                int index = 0;
                var order = 0;
                this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);


                var resultTable = new DataTable();
                // There are eleven columns, and their order must match the eleven-value array
                // added per row below.
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key92));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key89));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key67));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key69));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1079));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1078));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1553));
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key762));

                switch (this.SelectedFilter)
                {
                    // Mode 1 and mode 2 without a condition build the same count and row queries,
                    // newest first by CreateDateTime.
                    case 1:
                        sql1 = string.Format("SELECT count(*) FROM SwingCard where MonitorType in ({0})", types);
                        sql2 = string.Format("SELECT * from swingcard where MonitorType in ({0}) order by CreateDateTime desc  ", types);
                        break;
                    case 2:
                        if (string.IsNullOrWhiteSpace(this.ConditionStr))
                        {
                            sql1 = string.Format("SELECT count(*) FROM SwingCard where MonitorType in ({0})", types);
                            sql2 = string.Format("SELECT * FROM SwingCard where MonitorType in ({0}) order by CreateDateTime desc ", types);
                        }
                        else
                        {
                            // The caller's condition is placed directly after "where 1=2", and the
                            // MonitorType filter follows it.
                            sql1 = string.Format("SELECT count(*) FROM SwingCard where 1=2 {1} and MonitorType in ({0})", types, this.ConditionStr);
                            sql2 = string.Format("SELECT * FROM SwingCard where 1=2 {1} and MonitorType in ({0}) order by CreateDateTime desc ", types, this.ConditionStr);
                        }
                        break;
                }


                // The first command runs sql1. Its callback gets the count table, and only inside
                // that callback is the row query started.
                YKTCmdHelper.Cmd0x0008(dataTable2 =>
                {
                    // A null count result ends the export with no message.
                    if (dataTable2 == null)
                    {
                        return;
                    }
                    if (dataTable2.Rows == null || dataTable2.Rows.Count <= 0)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                        return;
                    }

                    // The count is read from the first cell of the first row, and int.Parse throws
                    // if that cell is not an integer. The value becomes the progress bar's
                    // maximum, matching the per-row index.
                    int count = int.Parse(dataTable2.Rows[0][0].ToString());
                    this.progressBar.Maximum = count;

                    // This callback may run once per batch. hasFollowMsg says whether more batches
                    // follow, and resultTable, index and order carry over between calls.
                    YKTCmdHelper.Cmd0x0008V2((bool hasFollowMsg, DataTable dataTable) =>
                    {
                        if (dataTable != null)
                        {
                            // An empty batch adds no rows but, when it is the last, still writes the file.
                            if (dataTable.Rows != null)
                            {
                                foreach (DataRow item in dataTable.Rows)
                                {
                                    this.ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2840), ++index);
                                    this.progressBar.Value = index;
                                    var ecr = ExportCardRecord.Create(item);
                                    // A row is kept when filtering is off, or when both Name and
                                    // CardNo have non-whitespace text.
                                    if (!this.UseFilterPersonnel || (!string.IsNullOrWhiteSpace(ecr.Name) && !string.IsNullOrWhiteSpace(ecr.CardNo)))
                                    {
                                        order++;
                                        if (this.UseModifyState)
                                        {
                                            ecr.State = (int)Selnetix.DataStructure.OperateStatus.Untreated;
                                        }
                                        // The values are in the same order as the columns added
                                        // above. Sex is passed through LanguageManager to get a
                                        // localized label.
                                        resultTable.Rows.Add(new object[] { order, ecr.Department, ecr.Name, ecr.CredentialsNum, LanguageManager.GetString(ecr.Sex), ecr.CardNo, ecr.StateDes, ecr.CreateTimeDes, ecr.CTypeDes, ecr.AccessSignTypeDes, ecr.DeviceLocation });
                                    }
                                }

                                // Only the batch without a follow-up message writes the file, so
                                // every earlier batch has already been added to resultTable.
                                if (!hasFollowMsg)
                                {
                                    this.ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key1891));

                                    System.Data.DataSet set = new DataSet();
                                    set.Tables.Add(resultTable);

                                    try
                                    {
                                        // This writes the whole accumulated table, with a
                                        // localized caption string, to the path chosen in the save
                                        // dialog. Any exception is shown to the user with its
                                        // message.
                                        Selnetix.Comm.NPOIHelper.ExportDTtoExcel(resultTable,
                                            Selnetix.Language.LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key3264),
                                                                         m_SaveFileDialog.FileName);

                                        this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                                    }
                                    catch (Exception ex)
                                    {
                                        this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                                    }
                                    // Export is re-enabled after both success and failure, so the
                                    // user can retry.
                                    this.ExportEnabled = true;
                                }
                            }
                        }
                    }, sql2);
                }, sql1);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closing the window does not cancel any export already started.
            this.Close();
        }
    }
}
