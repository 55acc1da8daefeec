/*
 * Exports swipe-card travel records from the SwingCard table to an .xls file chosen by the user.
 * The constructor fills the list of record types, with only the device type checked, and the two
 * filter choices. The export handler builds a count query and a select query from the checked
 * types and the chosen filter. It runs the count first, then the select, whose callback fills a
 * shared DataTable batch by batch. When a batch arrives with no follow-up message, the table is
 * written to the file, and the progress text and ExportEnabled show each stage.
 */
namespace Selnetix.YKT.Windows
{
    #region 使用命名空间
    using Selnetix.Cloud.Comm;
    using Selnetix.Comm;
    using Selnetix.CustomControl;
    using Selnetix.DataStructure;
    using Selnetix.Language;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Winform = System.Windows.Forms;
    #endregion

    /// <summary>
    /// 导出出行记录窗口
    /// </summary>
    public partial class LKExportCardRecordDialog : BasePopupWindow
    {
        #region 公共属性

        /// <summary>
        /// Extra SQL condition passed to the constructor. Only filter 2 reads it, and that path
        /// trims it in place to start at its first '(', so the trimmed text carries over to later
        /// clicks.
        /// </summary>
        public string ConditionStr { get; set; }

        #endregion

        #region 依赖属性

        /// <summary>
        /// Created in the constructor. The export path writes through NPOIHelper, not through this
        /// object.
        /// </summary>
        public ExcelHelper ExcelObject { get; set; }

        /// <summary>
        /// 刷卡记录类型列表
        /// </summary>
        public ObservableCollection<ListBoxItemRecord> CardRecordTypeList
        {
            get { return (ObservableCollection<ListBoxItemRecord>)GetValue(CardRecordTypeListProperty); }
            set { SetValue(CardRecordTypeListProperty, value); }
        }
        /// <summary>
        /// Filled in the constructor with one entry per MonitorType value. Each entry's Tag holds
        /// the enum's integer, which the export handler joins into the SQL IN list.
        /// </summary>
        public static readonly DependencyProperty CardRecordTypeListProperty =
            DependencyProperty.Register("CardRecordTypeList", typeof(ObservableCollection<ListBoxItemRecord>), typeof(LKExportCardRecordDialog), new PropertyMetadata(null));

        /// <summary>
        /// 刷卡记录筛选类型列表
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> FilterTypeList
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(FilterTypeListProperty); }
            set { SetValue(FilterTypeListProperty, value); }
        }
        /// <summary>
        /// Keys 1 and 2 match the two cases of the switch in btnExport_Click. Any other
        /// SelectedFilter value leaves both queries empty.
        /// </summary>
        public static readonly DependencyProperty FilterTypeListProperty =
            DependencyProperty.Register("FilterTypeList", typeof(ObservableCollection<KeyValuePair<int, string>>), typeof(LKExportCardRecordDialog), new PropertyMetadata(null));

        /// <summary>
        /// 选中的筛选类型
        /// </summary>
        public int SelectedFilter
        {
            get { return (int)GetValue(SelectedFilterProperty); }
            set { SetValue(SelectedFilterProperty, value); }
        }
        public static readonly DependencyProperty SelectedFilterProperty =
            DependencyProperty.Register("SelectedFilter", typeof(int), typeof(LKExportCardRecordDialog), new PropertyMetadata(0));

        /// <summary>
        /// 进度条说明
        /// </summary>
        public string ProgressDescript
        {
            get { return (string)GetValue(ProgressDescriptProperty); }
            set { SetValue(ProgressDescriptProperty, value); }
        }
        public static readonly DependencyProperty ProgressDescriptProperty =
            DependencyProperty.Register("ProgressDescript", typeof(string), typeof(LKExportCardRecordDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 进度条值
        /// </summary>
        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }
        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(LKExportCardRecordDialog), new PropertyMetadata(0.0));

        /// <summary>
        /// 是否可以导出
        /// </summary>
        public bool ExportEnabled
        {
            get { return (bool)GetValue(ExportEnabledProperty); }
            set { SetValue(ExportEnabledProperty, value); }
        }
        /// <summary>
        /// Set to false when the user confirms the save dialog. It is set back to true after the
        /// Excel write succeeds or fails, or when the count is zero.
        /// </summary>
        public static readonly DependencyProperty ExportEnabledProperty =
            DependencyProperty.Register("ExportEnabled", typeof(bool), typeof(LKExportCardRecordDialog), new PropertyMetadata(true));

        /// <summary>
        /// 启用不显示未关联人员状态
        /// </summary>
        public bool UseFilterPersonnel
        {
            get { return (bool)GetValue(UseFilterPersonnelProperty); }
            set { SetValue(UseFilterPersonnelProperty, value); }
        }
        /// <summary>
        /// When true, rows whose Name or CardNo is blank are left out of the file. They still
        /// advance the progress bar.
        /// </summary>
        public static readonly DependencyProperty UseFilterPersonnelProperty =
            DependencyProperty.Register("UseFilterPersonnel", typeof(bool), typeof(LKExportCardRecordDialog), new PropertyMetadata(true));

        /// <summary>
        /// 启用出入变成已出入状态
        /// </summary>
        public bool UseModifyState
        {
            get { return (bool)GetValue(UseModifyStateProperty); }
            set { SetValue(UseModifyStateProperty, value); }
        }
        /// <summary>
        /// When true, each exported record's State is set to 1 before its row is written.
        /// </summary>
        public static readonly DependencyProperty UseModifyStateProperty =
            DependencyProperty.Register("UseModifyState", typeof(bool), typeof(LKExportCardRecordDialog), new PropertyMetadata(false));

        #endregion

        #region 构造函数

        /// <summary>
        /// 构造函数
        /// </summary>
        public LKExportCardRecordDialog(string conditionStr = "")
        {
            this.InitializeComponent();

            this.ConditionStr = conditionStr;
            this.CardRecordTypeList = new ObservableCollection<ListBoxItemRecord>();
            ListBoxItemRecord record;
            // Every MonitorType value becomes a selectable entry. Only MonitorType.Device starts
            // checked, so a fresh dialog exports device records unless the user changes the
            // checks.
            foreach (MonitorType item in Enum.GetValues(typeof(MonitorType)))
            {
                record = new ListBoxItemRecord()
                {
                    Name = LanguageManager.GetString(item),
                    Tag = (int)item,
                };
                record.IsChecked = item == MonitorType.Device;
                this.CardRecordTypeList.Add(record);
            }

            this.FilterTypeList = new ObservableCollection<KeyValuePair<int, string>>();
            this.FilterTypeList.Add(new KeyValuePair<int, string>(1, "全部出行记录"));
            this.FilterTypeList.Add(new KeyValuePair<int, string>(2, "已查询的出行记录"));
            // Defaults to filter 1, which exports all records of the checked types and ignores
            // ConditionStr.
            this.SelectedFilter = 1;

            this.ExcelObject = new ExcelHelper();
        }

        #endregion

        #region 事件处理

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            string sql = string.Empty;
            string sql2 = string.Empty;
            Winform.SaveFileDialog m_SaveFileDialog = new Winform.SaveFileDialog();
            m_SaveFileDialog.Filter = "xls文件(*.xls)|*.xls";//设置文件类型
            string types = string.Empty;
            this.CardRecordTypeList.ToList().ForEach(c =>
            {
                if (c.IsChecked)
                {
                    types += string.Format("{0},", c.Tag);
                }
            });
            // An empty list means nothing is checked. The user gets a message and no file dialog
            // opens.
            if (string.IsNullOrWhiteSpace(types))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1195));
                return;
            }
            if (m_SaveFileDialog.ShowDialog() == Winform.DialogResult.OK)
            {
                this.ExportEnabled = false;

                this.progressBar.Minimum = 0;
                // Drops the trailing comma so the list fits inside IN (...). This is safe because
                // the check above guarantees at least one tag.
                types = types.Substring(0, types.Length - 1);
                int index = 0, order = 0;
                this.ProgressDescript = "准备查询记录...";

                #region 数据表列名

                DataTable resultTable = new DataTable();
                // Column order must match the positional object array added for each record below.
                // Values are placed by index, not by column name.
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));//序号
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1384));//刷卡设备
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));//部门
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));//姓名
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key92));//证件号
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key89));//性别
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key67));//卡号
                resultTable.Columns.Add("刷卡状态");
                resultTable.Columns.Add("刷卡时间");
                resultTable.Columns.Add("出入类型");
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1553));//位置
                resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key762));//备注

                #endregion

                switch (this.SelectedFilter)
                {
                    case 1:
                        {
                            // The count query sizes the progress bar. The select query returns
                            // rows newest first by CreateDateTime, so row numbers in the file
                            // follow that order.
                            sql = string.Format(@"SELECT count(*) FROM SwingCard where MonitorType in ({0})", types);

                            sql2 = string.Format(@"SELECT * FROM SwingCard
                                                where MonitorType in ({0}) order by CreateDateTime desc ", types);
                        }
                        break;
                    case 2:
                        {
                            // Keeps ConditionStr from its first '(' onward. For example, "where
                            // (A=1)" becomes "(A=1)", which is then appended as " and (A=1)". A
                            // condition without '(' is appended unchanged after " and ".
                            if (!string.IsNullOrWhiteSpace(this.ConditionStr) && this.ConditionStr.Contains('('))
                            {
                                this.ConditionStr = this.ConditionStr.Substring(this.ConditionStr.IndexOf('('));
                            }
                            string condition = string.IsNullOrWhiteSpace(this.ConditionStr) ? string.Empty : " and " + this.ConditionStr;
                            sql = string.Format(@"SELECT count(*) FROM SwingCard where MonitorType in ({0}){1}", types, condition);

                            sql2 = string.Format(@"SELECT * FROM SwingCard
                                                where MonitorType in ({0}){1} order by CreateDateTime desc ", types, condition);
                        }
                        break;
                }

                // Two commands run in sequence: this one gets the count, and only a positive count
                // triggers the select through Cmd0x0008V2. If the count result has no rows,
                // nothing is shown and ExportEnabled stays false.
                CloudCmdHelper.Cmd0x0008((dataTable2) =>
                {
                    if (dataTable2 != null && dataTable2.Rows != null && dataTable2.Rows.Count > 0)
                    {
                        // Reads the single count value from the first cell. int.Parse throws if
                        // that cell is not an integer string.
                        int count = int.Parse(dataTable2.Rows[0][0].ToString());

                        if (count > 0)
                        {
                            // The bar's maximum is the unfiltered row count, since index counts
                            // every received row, including rows filtered out below.
                            this.progressBar.Maximum = count;

                            // The callback may run several times, once per batch. resultTable,
                            // index and order are captured, so rows from all batches build up in
                            // one table.
                            CloudCmdHelper.Cmd0x0008V2((hasFollowMsg, dataTable) =>
                            {
                                if (dataTable != null && dataTable.Rows != null)
                                {
                                    foreach (DataRow row in dataTable.Rows)
                                    {

                                        // Shows index+1 and then increments index, so the text and
                                        // the bar agree. After the first row both read 1, and
                                        // after the third both read 3.
                                        this.ProgressDescript = string.Format("已查询：{0} 条记录", (index++) + 1);
                                        this.progressBar.Value = index;

                                        LKExportCardRecord swingCard = LKExportCardRecord.Create(row);

                                        // A row is kept when personnel filtering is off, or when
                                        // both Name and CardNo are non-blank. For example, with
                                        // rows A kept, B missing a card number and C kept, order
                                        // runs 1, 2 while index reaches 3.
                                        if (!this.UseFilterPersonnel || ((!string.IsNullOrWhiteSpace(swingCard.Name)) && (!string.IsNullOrWhiteSpace(swingCard.CardNo))))
                                        {
                                            // order is the serial number written to the file. It
                                            // grows only for kept rows, so the numbers stay
                                            // consecutive even when rows are skipped.
                                            order++;
                                            if (this.UseModifyState)
                                            {
                                                swingCard.State = 1;
                                            }
                                            // Replaces ServiceName with the name from the device
                                            // tree when the ServiceID is known. Otherwise it keeps
                                            // the value from LKExportCardRecord.Create.
                                            if (LKDeviceTreeHelper.Single.ServiceDic.ContainsKey(swingCard.ServiceID))
                                            {
                                                swingCard.ServiceName = LKDeviceTreeHelper.Single.ServiceDic[swingCard.ServiceID].Name;
                                            }

                                            resultTable.Rows.Add(new object[] { 
                                            order,
                                            swingCard.ServiceName,
                                            swingCard.Department,
                                            swingCard.Name,
                                            swingCard.CredentialsNum,
                                            LanguageManager.GetString(swingCard.Sex),
                                            swingCard.CardNo,
                                            swingCard.StateDes,
                                            swingCard.CreateTimeDes,
                                            swingCard.CTypeDes,
                                            swingCard.AccessSignTypeDes,
                                            swingCard.DeviceLocation,
                                        });

                                        }
                                    }

                                    // hasFollowMsg false marks the last batch. Only then is the
                                    // whole table written, so earlier batches only add rows.
                                    if (!hasFollowMsg)
                                    {
                                        this.ProgressDescript = string.Format(@"正在导出到Excel文件数据多时耗时长，请稍候...");

                                        DataSet dataSet = new DataSet();
                                        dataSet.Tables.Add(resultTable);
                                        try
                                        {
                                            // Writes resultTable to the path chosen in the save
                                            // dialog. Any exception is caught below and its
                                            // message is shown in the localized failure text.
                                            NPOIHelper.ExportDTtoExcel(resultTable, @"人员出行记录", m_SaveFileDialog.FileName);
                                            this.ProgressDescript = "导出成功";
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                                        }
                                        catch (Exception ex)
                                        {
                                            this.ProgressDescript = "导出失败";
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                                        }

                                        // Re-enables the Export button whether the write succeeded
                                        // or failed.
                                        this.ExportEnabled = true;
                                    }
                                }
                            }, sql2);
                        }
                        else
                        {
                            // A count of zero means there is nothing to export. The user is told
                            // so and the button is enabled again without running the select.
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                            this.ExportEnabled = true;
                        }
                    }
                }, sql);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without exporting anything.
            this.Close();
        }

        #endregion

    }
}
