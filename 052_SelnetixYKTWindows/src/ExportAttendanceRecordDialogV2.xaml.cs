/*
 * Exports attendance data matching a filter string to Excel files, one file per department, in a
 * folder the user picks when the window loads. The Loaded handler runs once and, depending on
 * BOMType, starts one of three exporters. The statistics exporter sums each person's figures into
 * a flat table. The two per-day exporters build a per-person monthly grid through ExportDTtoExcel
 * and ExportDT, and the DayV2 path also fills a flat day table that is written only when that
 * table breaks the .xls limits. Each exporter queries AttendanceDayRecord through YKTCmdHelper
 * callbacks, turns rows into record objects while moving the progress bar, then groups records by
 * Department and writes one file per group. ExportDT relies on CreateTextStyle,
 * CreateExceptionStyle, GetXLColor, ConvertToAttendanceDes and ConvertToStatisticsDes for its
 * styles and cell text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Microsoft.Win32;
using Selnetix.Comm;
using System.Windows.Forms;
using Selnetix.Config;
using System.Windows.Media;
using System.Drawing;
using NPOI.HSSF.Util;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 导出考勤记录对话框
    /// </summary>
    public partial class ExportAttendanceRecordDialogV2 : BasePopupWindow
    {
        /// <summary>
        /// 是否使用规则班次
        /// </summary>
        public bool UseRuleClasses = true;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="bomType"></param>
        /// <param name="conditionStr"></param>
        public ExportAttendanceRecordDialogV2(AttendanceBOMType bomType, string conditionStr = "")
        {
            InitializeComponent();
            // BOMType is read only by the Loaded handler to choose an exporter. ConditionStr is
            // read by every exporter, which drops its first three characters and uses the rest as
            // a SQL WHERE clause.
            BOMType = bomType;
            ConditionStr = conditionStr;
            ExcelObject = new ExcelHelper();
            // Nothing is exported until the window raises Loaded. At that point the folder picker
            // opens on top of the visible dialog and the chosen export runs from its callbacks.
            Loaded += new System.Windows.RoutedEventHandler(ExportAttendanceRecordDialogV2_Loaded);
        }

        /// <summary>
        /// 考勤统计记录过滤条件
        /// </summary>
        public string ConditionStr { get; set; }
        /// <summary>
        /// 类型
        /// </summary>
        public AttendanceBOMType BOMType { get; set; }
        /// <summary>
        /// Excel对象
        /// </summary>
        public ExcelHelper ExcelObject { get; set; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime BeginTime { get; set; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; set; }

        #region 导出Excel 进度

        /// <summary>
        /// 进度描述
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProgressDescriptProperty =
                    System.Windows.DependencyProperty.Register("ProgressDescript", typeof(string),
                                            typeof(ExportAttendanceRecordDialogV2), new System.Windows.PropertyMetadata(string.Empty));
        /// <summary>
        /// Text bound into the dialog's progress label. It is written from inside the query
        /// callbacks, so, like any dependency property, those writes have to happen on the window's
        /// dispatcher thread.
        /// </summary>
        public string ProgressDescript
        {
            get
            {
                return (string)GetValue(ProgressDescriptProperty);
            }
            set
            {
                SetValue(ProgressDescriptProperty, value);
            }
        }
        /// <summary>
        /// 进度值
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProgressValueProperty =
                    System.Windows.DependencyProperty.Register("ProgressValue", typeof(double),
                                            typeof(ExportAttendanceRecordDialogV2), new System.Windows.PropertyMetadata(0D));
        /// <summary>
        /// Dependency property with a default of 0. Reads and writes go through GetValue and
        /// SetValue, so the same dispatcher-thread rule applies as for ProgressDescript.
        /// </summary>
        public double ProgressValue
        {
            get
            {
                return (double)GetValue(ProgressValueProperty);
            }
            set
            {
                SetValue(ProgressValueProperty, value);
            }
        }

        #endregion

        /// <summary>
        /// Excel导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ExportAttendanceRecordDialogV2_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Unsubscribing first means the picker and export run at most once, even if WPF raises
            // Loaded again when the window is re-added to a visual tree.
            Loaded -= ExportAttendanceRecordDialogV2_Loaded;
            //创建打开文件对话框;
            FolderBrowserDialog m_FolderBrowserDialog = new FolderBrowserDialog();
            // Only an OK result starts an export. Any other result closes the dialog straight
            // away, so the exporters can assume SelectedPath holds a folder the user chose.
            if (m_FolderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
               // The switch has no default branch, so any other BOMType value leaves the dialog
               // open with nothing exported.
               switch (BOMType)
                {
                    case AttendanceBOMType.Day:
                        // Day goes to the exporter that only collects record objects. DayV2 goes
                        // to the exporter that also fills the flat day table. Both end in the
                        // per-person grid written by ExportDTtoExcel.
                        ExportAttendanceDayRecordV2(m_FolderBrowserDialog);
                        break;
                    case AttendanceBOMType.DayV2:
                        ExportAttendanceDayRecord(m_FolderBrowserDialog);
                        break;
                    case AttendanceBOMType.Statistics:
                        ExportAttendanceStatisticsRecord(m_FolderBrowserDialog);
                        break;
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// 导出考勤统计V2（自定义版）
        /// </summary>
        private void ExportAttendanceStatisticsRecord(FolderBrowserDialog m_FolderBrowserDialog)
        {
            // Maximum is not known yet. It is set from the row count once the query result
            // arrives, and index then walks from 1 up to that count.
            progressBar.Minimum = 0;
            var index = 0;
            var order = 0;
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            // Records are kept as objects as well as table rows, so they can be regrouped by
            // department after the first pass without querying again.
            var recordList = new List<AttendanceStatisticsRecord>();
            //统计结果
            var resultTable = new DataTable();
            // These 16 headers are matched by position to the 16-value object arrays passed to
            // Rows.Add further down. Adding, removing or reordering a column means changing both
            // arrays in the same way.
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key196));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key822));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key823));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key824));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key811));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key814));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key815));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key816));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key817));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key818));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key819));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key820));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key821));

            // The condition is expected to start with a three-character prefix ahead of the actual
            // clause, which is removed here. A string shorter than three characters selects every
            // record.
            var tmpCondition = ConditionStr != null && ConditionStr.Length >= 3 ? ConditionStr.Substring(3) : "1=1";
            // One summed row per PersonnelID over all day records that match the filter. For
            // example, a person with three matching days and BeLateNum values 1, 0 and 2 comes
            // back as one row with BeLateNum 3.
            string cmdString = string.Format(@" SELECT PersonnelID, 
sum(WorkLong) as WorkLong,
SUM(WorkingDays) as WorkingDays,
SUM(BeLateNum) as BeLateNum,
SUM(BeLateTime) as BeLateTime,
SUM(LeaveEarlyNum) as LeaveEarlyNum,
SUM(LeaveEarlyTime) as LeaveEarlyTime,
SUM(WorkOvertimeNum) as WorkOvertimeNum,
SUM(WorkOvertimeTime) as WorkOvertimeTime,
SUM(NeglectWorkNum) as NeglectWorkNum,
SUM(NeglectWorkDay) as NeglectWorkDay,
SUM(UnBrushCardNum) as UnBrushCardNum,
SUM(AskForLeaveNum) as AskForLeaveNum,
SUM(AskForLeaveTime) as AskForLeaveTime,
SUM(TripNum) as TripNum,
SUM(TripTime) as TripTime,
SUM(SignCardNum) as SignCardNum
                            FROM AttendanceDayRecord WHERE {0}
                            group by PersonnelID  ", tmpCondition);
            // The callback receives the query result and updates progressBar, ProgressDescript and
            // message boxes directly, so it must be called on the UI thread. A null table or null
            // Rows collection ends the export silently, with no message.
            YKTCmdHelper.Cmd0x0008(dataTable2 =>
            {
                if (dataTable2 != null && dataTable2.Rows != null)
                {
                    var count = dataTable2.Rows.Count;
                    if (count > 0)
                    {
                        // Setting Maximum to the number of person rows makes the bar full exactly
                        // when the last row has been converted.
                        progressBar.Maximum = count;
                        foreach (DataRow dr in dataTable2.Rows)
                        {
                            // The pre-increment makes the first row show 1 and the last row show
                            // count, which matches the bar's Maximum.
                            ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                            progressBar.Value = index;
                            // BeginTime and EndTime are not set anywhere in this dialog, so the
                            // caller must assign them before the window loads. They are read once
                            // per row here.
                            var record = AttendanceStatisticsRecord.CreateRecord(BeginTime, EndTime, dr);
                            order++;
                            // This first pass fills resultTable with every person's row. Those
                            // rows are dropped again when the department loop clears the table, so
                            // only recordList carries them forward.
                            resultTable.Rows.Add(new object[]{
                            order,record.TimeDes,
                            record.CurrentPersonnel.Name,
                            record.Department,
                            record.PrimaryWorkingDaysDes,
                            record.RecessDayDes,
                            record.RealityWorkingDaysDes,
                            record.WorkLong,
                            record.BeLateDes,
                            record.LeaveEarlyDes,
                            record.WorkOvertimeDes,
                            record.NeglectWorkDes,
                            record.AskForLeaveDes,
                            record.TripDes,
                            record.UnBrushCardNumDes,
                            record.SignCardNum});
                            recordList.Add(record);
                        }
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2903);
                        var ds = new DataSet();
                        ds.Tables.Add(resultTable);
                        try
                        {
                            //分离部门
                            var tmpDic = new Dictionary<string, List<AttendanceStatisticsRecord>>();
                            // Department is used as the dictionary key. A null Department makes
                            // ContainsKey throw ArgumentNullException, which is caught below and
                            // reported through the failure message, and no files are written.
                            recordList.ForEach(c =>
                            {
                                if (tmpDic.ContainsKey(c.Department))
                                {
                                    tmpDic[c.Department].Add(c);
                                }
                                else
                                {
                                    tmpDic.Add(c.Department, new List<AttendanceStatisticsRecord> { c });
                                }
                            });
                            foreach (var keyValue in tmpDic)
                            {
                                order = 0;
                                // Clearing removes the first-pass rows and the previous
                                // department's rows. Each file therefore holds one department
                                // only, with the serial column starting again at 1.
                                resultTable.Rows.Clear();
                                keyValue.Value.ForEach(record =>
                                {
                                    order++;
                                    resultTable.Rows.Add(new object[]{
                                    order,
                                    record.TimeDes,
                                    record.CurrentPersonnel.Name,
                                    record.Department,
                                    record.PrimaryWorkingDaysDes,
                                    record.RecessDayDes,
                                    record.RealityWorkingDaysDes,
                                    record.WorkLong,
                                    record.BeLateDes,
                                    record.LeaveEarlyDes,
                                    record.WorkOvertimeDes,
                                    record.NeglectWorkDes,
                                    record.AskForLeaveDes,
                                    record.TripDes,
                                    record.UnBrushCardNumDes,
                                    record.SignCardNum});
                                });
                                // The file is named after the department with an .xls extension,
                                // inside the chosen folder. A department name that cannot be used
                                // as a file name makes this call throw, and the catch below stops
                                // the loop, so later departments are not written.
                                NPOIHelper.ExportDTtoExcel(resultTable, 
                                                LanguageManager.GetString(CommKey.Comm_Key3095),
                                                Path.Combine(m_FolderBrowserDialog.SelectedPath, string.Format("{0}.xls", keyValue.Key)));

                            }
                            // The success text and message are shown only after every department
                            // file has been written without an exception.
                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                        }
                        catch (Exception ex)
                        {
                            // Any exception from grouping or writing lands here. Files already
                            // written for earlier departments stay on disk.
                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                        }
                    }
                    else
                    {
                        // The query succeeded but matched no people, so nothing is written.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                    }
                }
            }, cmdString);
        }

        /// <summary>
        /// 导出考勤记录V2(优化版)
        /// </summary>
        private void ExportAttendanceDayRecordV2(FolderBrowserDialog m_FolderBrowserDialog)
        {
            progressBar.Minimum = 0;
            var index = 0;
            var order = 0;
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            // recordList and index are captured by the batch callback below and keep growing
            // across every batch the command delivers.
            var recordList = new List<AttendanceStatisticsDayRecord>();
            //统计结果
            var resultTable = new DataTable();
            // In this exporter these 25 headers never receive rows. Only the column count and the
            // zero row count reach ExportDTtoExcel, where they always pass its .xls size test.
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key196));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key801));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key802));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key803));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key804));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key805));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key806));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key807));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key808));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key809));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key810));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key811));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key812));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key813));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key814));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key815));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key816));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key817));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key818));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key819));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key820));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key821));
            // The filter is reduced the same way as in the statistics export: drop three
            // characters, or use 1=1 when the string is null or too short.
            var tmpCondition = ConditionStr != null && ConditionStr.Length >= 3 ? ConditionStr.Substring(3) : "1=1";
            // This count query only sizes the progress bar. The records themselves come from the
            // second query.
            var cmdString = string.Format("SELECT count(*) FROM AttendanceDayRecord WHERE {0}", tmpCondition);

            // Rows come back in ascending Date order. ExportDT does not depend on this order,
            // because it looks up each day by date.
            var sql2 = string.Format("SELECT * FROM AttendanceDayRecord  WHERE {0} order by Date asc ", tmpCondition);

            YKTCmdHelper.Cmd0x0008(dataTable2 =>
            {
                if (dataTable2 != null && dataTable2.Rows != null)
                {
                    // The count query is expected to return one row whose first cell parses as an
                    // integer. That value becomes the bar's Maximum and decides whether the second
                    // query runs at all.
                    var count = int.Parse(dataTable2.Rows[0][0].ToString());
                    if (count > 0)
                    {
                        progressBar.Maximum = count;
                        // Cmd0x0008V2 can call back several times. hasFollowMsg is true while more
                        // batches are coming, so grouping and export wait for the call where it is
                        // false.
                        YKTCmdHelper.Cmd0x0008V2((hasFollowMsg, dataTable) =>
                        {
                            if (dataTable != null)
                            {
                                if (dataTable.Rows != null && dataTable.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dataTable.Rows)
                                    {
                                        // index is not reset between batches, so the progress text
                                        // and bar keep counting across the whole result set.
                                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                                        progressBar.Value = index;
                                        // UseRuleClasses is forwarded to each record's
                                        // construction. Changing it after the dialog loads affects
                                        // only the batches that have not been converted yet.
                                        var record = AttendanceStatisticsDayRecord.CreateRecord(dr, UseRuleClasses);
                                        recordList.Add(record);
                                    }
                                    // Only the final batch runs the grouping and export, and it
                                    // uses everything gathered in recordList, including earlier
                                    // batches.
                                    if (!hasFollowMsg)
                                    {
                                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key1891));
                                        var ds = new DataSet();
                                        ds.Tables.Add(resultTable);
                                        try
                                        {
                                            //分离部门
                                            var tmpDic = new Dictionary<string, List<AttendanceStatisticsDayRecord>>();
                                            // Department is the dictionary key here too, so a null
                                            // Department throws. The catch below reports it.
                                            recordList.ForEach(c =>
                                            {
                                                if (tmpDic.ContainsKey(c.Department))
                                                {
                                                    tmpDic[c.Department].Add(c);
                                                }
                                                else
                                                {
                                                    tmpDic.Add(c.Department, new List<AttendanceStatisticsDayRecord> { c });
                                                }
                                            });
                                            // Each department's list is sorted by PCode before
                                            // export. ExportDT groups people in the order it meets
                                            // them, so this sort decides the row order in each
                                            // file.
                                            tmpDic.ToList().ForEach(c =>
                                            {
                                                // PCodes are compared as integers. For example, "3"
                                                // sorts before "12", where a string comparison would
                                                // put "12" first. If either code does not parse as
                                                // an integer, or either record is null, the pair
                                                // compares as equal.
                                                c.Value.Sort(delegate(AttendanceStatisticsDayRecord obj1, AttendanceStatisticsDayRecord obj2)
                                                    {
                                                        var a = 0;
                                                        var b = 0;
                                                        if (obj1 != null && obj2 != null
                                                            && int.TryParse(obj1.CurrentPersonnel.PCode, out a)
                                                            && int.TryParse(obj2.CurrentPersonnel.PCode, out b))
                                                        {
                                                            if (a > b)
                                                            {
                                                                return 1;
                                                            }
                                                            else if (a == b)
                                                            {
                                                                return 0;
                                                            }
                                                            else
                                                            {
                                                                return -1;
                                                            }
                                                        }

                                                        else
                                                        {
                                                            return 0;
                                                        }
                                                    });
                                            });
                                            // The table passed here has no rows and the file name
                                            // ends in .xls, so ExportDTtoExcel always builds the
                                            // grid through ExportDT, one workbook per department.
                                            foreach (var keyValue in tmpDic)
                                            {
                                                ExportDTtoExcel(keyValue.Value, resultTable,
                                                                LanguageManager.GetString(CommKey.Comm_Key2904),
                                                                Path.Combine(m_FolderBrowserDialog.SelectedPath, string.Format("{0}.xls", keyValue.Key)));

                                            }
                                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1188);
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                                        }
                                        catch (Exception ex)
                                        {
                                            // The exception text is shown both in the progress
                                            // label and in the message box.
                                            ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message);
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty batch shows the no-data message and skips export
                                    // for that call, even if earlier batches already filled
                                    // recordList.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                                }
                            }
                        }, sql2);
                    }
                    else
                    {
                        // A zero count means the second query is never sent.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                    }
                }
            }, cmdString);
        }

        /// <summary>
        /// 导出考勤记录
        /// </summary>
        private void ExportAttendanceDayRecord(FolderBrowserDialog m_FolderBrowserDialog)
        {
            progressBar.Minimum = 0;
            var index = 0;
            var order = 0;
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            // This exporter matches the one above, except that each converted record is also
            // written into resultTable. That table is the data used when the .xls limits are
            // exceeded.
            var recordList = new List<AttendanceStatisticsDayRecord>();
            //统计结果
            var resultTable = new DataTable();
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key196));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key801));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key802));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key803));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key804));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key805));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key806));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key807));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key808));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key809));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key810));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key811));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key812));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key813));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key814));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key815));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key816));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key817));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key818));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key819));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key820));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key821));
            // The filter is handled as in the other exporters: drop three characters, or select
            // every row.
            var tmpCondition = ConditionStr != null && ConditionStr.Length >= 3 ? ConditionStr.Substring(3) : "1=1";
            var cmdString = string.Format("SELECT count(*) FROM AttendanceDayRecord WHERE {0}", tmpCondition);

            var sql2 = string.Format("SELECT * FROM AttendanceDayRecord  WHERE {0} order by Date asc ", tmpCondition);

            YKTCmdHelper.Cmd0x0008(dataTable2 =>
            {
                if (dataTable2 != null && dataTable2.Rows != null)
                {
                    // Same single-cell count parse as in the other per-day export. It sizes the
                    // bar and decides whether sql2 runs.
                    var count = int.Parse(dataTable2.Rows[0][0].ToString());
                    if (count > 0)
                    {
                        progressBar.Maximum = count;
                        // Batches arrive through repeated callbacks. Rows from every batch are
                        // added to resultTable and recordList until hasFollowMsg is false.
                        YKTCmdHelper.Cmd0x0008V2((hasFollowMsg, dataTable) =>
                        {
                            if (dataTable != null)
                            {
                                if (dataTable.Rows != null && dataTable.Rows.Count > 0)
                                {
                                    foreach (DataRow dr in dataTable.Rows)
                                    {
                                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                                        progressBar.Value = index;
                                        var record = AttendanceStatisticsDayRecord.CreateRecord(dr, UseRuleClasses);
                                        // order runs across all batches and all departments, and
                                        // it is never reset in this method.
                                        order++;
                                        // The 25 values are matched by position to the 25 headers
                                        // added above. ClassesObj must be non-null for the Name
                                        // lookup to succeed.
                                        resultTable.Rows.Add(new object[]{order, 
                                    record.CreateTimeDes, 
                                    record.CurrentPersonnel.Name, 
                                    record.Department,
                                    record.WeekDes,
                                    record.ClassesObj.Name,
                                    record.OnDutyDes1,
                                    record.OffDutyDes1,
                                    record.OnDutyDes2,
                                    record.OffDutyDes2,
                                    record.OnDutyDes3,
                                    record.OffDutyDes3,
                                    record.OnDutyDes4,
                                    record.OffDutyDes4,
                                    record.TotalDuration,
                                    record.WorkingDays,
                                    record.AttendanceTypeDes,
                                    record.BeLateDes,
                                    record.LeaveEarlyDes,
                                    record.WorkOvertimeDes,
                                    record.NeglectWorkDes,
                                    record.AskForLeaveDes,
                                    record.TripDes,
                                    record.UnBrushCardNumDes,
                                    record.SignCardNum});
                                        recordList.Add(record);
                                    }
                                    // Only the last batch triggers grouping and export. Earlier
                                    // batches only add rows and advance the bar.
                                    if (!hasFollowMsg)
                                    {
                                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
                                        var ds = new DataSet();
                                        ds.Tables.Add(resultTable);
                                        try
                                        {
                                            //分离部门
                                            var tmpDic = new Dictionary<string, List<AttendanceStatisticsDayRecord>>();
                                            // Records are grouped by Department. A null Department
                                            // throws inside the try and is reported as a failure.
                                            recordList.ForEach(c =>
                                            {
                                                if (tmpDic.ContainsKey(c.Department))
                                                {
                                                    tmpDic[c.Department].Add(c);
                                                }
                                                else
                                                {
                                                    tmpDic.Add(c.Department, new List<AttendanceStatisticsDayRecord> { c });
                                                }
                                            });
                                            // Same integer PCode ordering as in the other per-day
                                            // export. Codes that do not parse as integers compare
                                            // as equal to everything.
                                            tmpDic.ToList().ForEach(c =>
                                                {
                                                    c.Value.Sort(delegate(AttendanceStatisticsDayRecord obj1, AttendanceStatisticsDayRecord obj2)
                                                    {
                                                        var a = 0;
                                                        var b = 0;
                                                        if (obj1 != null && obj2 != null
                                                            && int.TryParse(obj1.CurrentPersonnel.PCode, out a)
                                                            && int.TryParse(obj2.CurrentPersonnel.PCode, out b))
                                                        {
                                                            if (a > b)
                                                            {
                                                                return 1;
                                                            }
                                                            else if (a == b)
                                                            {
                                                                return 0;
                                                            }
                                                            else
                                                            {
                                                                return -1;
                                                            }
                                                        }

                                                        else
                                                        {
                                                            return 0;
                                                        }
                                                    });
                                                });
                                            foreach (var keyValue in tmpDic)
                                            {
                                                // resultTable holds the rows of every department, so
                                                // ExportDTtoExcel checks its row limit against the
                                                // total. At 65536 rows or more, each department file
                                                // takes the .xlsx branch and receives this whole
                                                // table.
                                                ExportDTtoExcel(keyValue.Value, resultTable,
                                                                LanguageManager.GetString(CommKey.Comm_Key2904),
                                                                Path.Combine(m_FolderBrowserDialog.SelectedPath, string.Format("{0}.xls", keyValue.Key)));

                                            }
                                            // Reached only after every department file has been
                                            // written.
                                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                                        }
                                        catch (Exception ex)
                                        {
                                            // On failure the label shows a fixed text, and the
                                            // message box adds the exception text.
                                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                                        }
                                    }
                                }
                                else
                                {
                                    // An empty batch shows the no-data message and ends that
                                    // callback without exporting.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                                }
                            }
                        }, sql2);
                    }
                    else
                    {
                        // No matching rows, so the second query is never sent.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                    }
                }
            }, cmdString);
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Closing does not stop a query callback that is still running. The callbacks keep
            // references to this window's controls.
            this.Close();
        }

        /// <summary>   
        /// DataTable导出到Excel文件   
        /// </summary>   
        /// <param name="dtSource">源DataTable</param>   
        /// <param name="strHeaderText">表头文本</param>   
        /// <param name="strFileName">保存位置</param>   
        public void ExportDTtoExcel(List<AttendanceStatisticsDayRecord> recordList, DataTable dtSource, string strHeaderText, string strFileName)
        {
            // A null list writes no file and does not throw.
            if (recordList == null)
            {
                return;
            }
            // The extension is the text after the last dot. For example, "Sales.xls" splits into
            // "Sales" and "xls". A name without a dot yields one element, the whole name, which
            // never equals "xls".
            string[] tmpArray = strFileName.Split('.');
            // 256 columns and 65536 rows are the .xls sheet limits. Only dtSource is measured
            // here, not the grid that ExportDT builds from recordList.
            if (tmpArray[tmpArray.Length - 1] == "xls" && dtSource.Columns.Count < 256 && dtSource.Rows.Count < 65536)
            {
                // ExportDT has already disposed the stream it returns. ToArray still works on a
                // closed MemoryStream, but Read, CopyTo or Position would throw, so the bytes must
                // be taken this way.
                var result = ExportDT(recordList, strHeaderText);
                using (MemoryStream ms = result)
                {
                    using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Create, FileAccess.Write))
                    {
                        byte[] data = ms.ToArray();
                        // The whole workbook is written in one call, and FileMode.Create replaces
                        // any existing file with the same name.
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                    }
                }

            }
            else
            {
                if (tmpArray[tmpArray.Length - 1] == "xls")
                {
                    // The extension is changed by appending, so "Sales.xls" becomes "Sales.xlsx".
                    // A file with any other extension keeps its name in this branch.
                    strFileName += "x";
                }
                using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Create, FileAccess.Write))
                {
                    // This branch writes dtSource as a plain table and ignores recordList, so no
                    // per-person grid is produced.
                    NPOIHelper.ExportDTI(dtSource, strHeaderText, fs);
                }
            }
        }

        /// <summary>   
        /// 按人员生成考勤月报表   
        /// </summary>   
        /// <param name="recordList">考勤记录</param>   
        /// <param name="strHeaderText">表头文本</param>   
        public MemoryStream ExportDT(List<AttendanceStatisticsDayRecord> recordList, string strHeaderText)
        {
            // Returns null on a null list. The only shown caller checks for null first.
            if (recordList == null)
            {
                return null;
            }
            //按人员分组
            var personnelDic = new Dictionary<Personnel, List<AttendanceStatisticsDayRecord>>();
            foreach (var item in recordList)
            {
                if (item.CurrentPersonnel != null)
                {
                    if (personnelDic.ContainsKey(item.CurrentPersonnel))
                    {
                        personnelDic[item.CurrentPersonnel].Add(item);
                    }
                    else
                    {
                        personnelDic.Add(item.CurrentPersonnel, new List<AttendanceStatisticsDayRecord> { item });
                    }
                }
            }
            // The date range is taken from every record, including those left out for lacking
            // personnel. Every person's day columns span the same range.
            var beginDate = recordList.Min(c => c.CreateTime);
            var endDate = recordList.Max(c => c.CreateTime);
            // The day count truncates the difference and adds one. For example, a first and last
            // record 29 days apart at the same time of day give dayCount 30. Both the header loop
            // and the data loop step one day at a time from beginDate to endDate, so they produce
            // the same number of columns.
            var dayCount = (int)(endDate - beginDate).TotalDays + 1;
            // The working-day total in the summary row comes only from the first grouped person's
            // non-holiday records. It throws if no record had personnel.
            var workDayCount = personnelDic.ToList()[0].Value.Count(c => !c.IsHoliday);

            // HSSF produces the binary .xls format, which is why ExportDTtoExcel checks the .xls
            // limits before choosing this path.
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet() as HSSFSheet;
            var dateStyle = workbook.CreateCellStyle() as HSSFCellStyle;
            var dataFormat = workbook.CreateDataFormat() as HSSFDataFormat;
            dateStyle.DataFormat = dataFormat.GetFormat("yyyy-mm-dd");
            var rowIndex = 0;
            var serialNo = 1;

            //标题样式
            var titleStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Center, 20, 700);
            var subTitleStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Left, 15, 700);
            var summaryStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Left, 15, 700);
            //列头样式
            var columnHeadStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Center, 12, 700);
            // Day cells hold "day\nweekday" text, so this style and the weekend style wrap text to
            // show both lines.
            var wrapStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Center, 10, 300);
            wrapStyle.WrapText = true;
            //周末样式
            var weekendStyle = workbook.CreateCellStyle() as HSSFCellStyle;
            weekendStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            weekendStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            weekendStyle.WrapText = true;
            weekendStyle.FillForegroundColor = 40;
            weekendStyle.FillPattern = FillPattern.SolidForeground;
            weekendStyle.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            weekendStyle.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            weekendStyle.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            weekendStyle.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            //内容样式
            var contentStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Center, 10, 300);
            //考勤异常颜色样式
            CreateExceptionStyle(workbook, 0, 0);
            CreateExceptionStyle(workbook, 1, 1);
            // Each exception style gets its own palette slot (0 to 11), and GetXLColor maps each
            // slot to a different HSSF palette index. Reusing a slot would recolor every style
            // that shares its index, because the palette belongs to the workbook.
            var neglectWorkStyle = CreateExceptionStyle(workbook, 2, 2);
            var workOvertimeStyle = CreateExceptionStyle(workbook, 3, 4);
            var beLateStyle = CreateExceptionStyle(workbook, 4, 8);
            var leaveEarlyStyle = CreateExceptionStyle(workbook, 5, 16);
            var askForLeaveStyle = CreateExceptionStyle(workbook, 6, 32);
            var tripStyle = CreateExceptionStyle(workbook, 7, 64);
            var signCardStyle = CreateExceptionStyle(workbook, 8, 128);
            var noBrushCardStyle = CreateExceptionStyle(workbook, 9, 256);
            var recessStyle = CreateExceptionStyle(workbook, 10, 512);
            var commHolidayStyle = CreateExceptionStyle(workbook, 11, 1024);
            //表尾样式
            var footStyle = CreateTextStyle(workbook, NPOI.SS.UserModel.HorizontalAlignment.Left, 12, 700);

            // The five fixed header columns have widths in 1/256 of a character. For example, 2048
            // is eight characters wide.
            var fixedHeadKeys = new[] { CommKey.Comm_Key425, CommKey.Comm_Key88, CommKey.Comm_Key1791, CommKey.Comm_Key66, CommKey.Comm_Key1061 };
            var fixedHeadWidths = new[] { 2048, 3840, 3328, 3328, 2048 };
            // The 15 statistics headers fill columns 5+dayCount through 19+dayCount. That is why
            // the statistics merges and the footer merge end at 19+dayCount.
            var statisticsHeadKeys = new[]
            {
                CommKey.Comm_Key2911, CommKey.Comm_Key2912, CommKey.Comm_Key2913, CommKey.Comm_Key2914, CommKey.Comm_Key2915,
                CommKey.Comm_Key2916, CommKey.Comm_Key2917, CommKey.Comm_Key2918, CommKey.Comm_Key2919, CommKey.Comm_Key2920,
                CommKey.Comm_Key2921, CommKey.Comm_Key2922, CommKey.Comm_Key2923, CommKey.Comm_Key2924, CommKey.Comm_Key2925
            };
            // Each header position i shows statistics[statisticsIndexes[i]] from
            // ConvertToStatisticsDes. For example, position 2 shows slot 16, the BelateTime10
            // total, and position 5 shows slot 18, the "count/hours" overtime text. Slots 12 to 15
            // are computed but never shown.
            var statisticsIndexes = new[] { 0, 1, 16, 17, 2, 18, 3, 4, 5, 6, 7, 8, 9, 10, 11 };

            // Each person gets a block of rowSpan rows: identity and statistics cells merged down
            // the block, and one row per on-duty or off-duty punch for each day.
            foreach (var keyValue in personnelDic)
            {
                var timeNo = 1;
                // A header block is written on the first sheet, and on a new sheet when rowIndex
                // equals exactly 65535.
                if (rowIndex == 65535 || rowIndex == 0)
                {
                    if (rowIndex != 0)
                    {
                        sheet = workbook.CreateSheet() as HSSFSheet;
                    }
                    // The three title rows are written only when strHeaderText is not blank. Each
                    // is merged across columns 0 to 50.
                    if (!string.IsNullOrWhiteSpace(strHeaderText))
                    {
                        var titleRow = sheet.CreateRow(0) as HSSFRow;
                        titleRow.HeightInPoints = 25;
                        // The title shows only beginDate's year and month, even when the range
                        // crosses into another month.
                        titleRow.CreateCell(0).SetCellValue(string.Format("{0}-{1} {2}", beginDate.Year, beginDate.Month, LanguageManager.GetString(CommKey.Comm_Key2899)));
                        titleRow.GetCell(0).CellStyle = titleStyle;
                        sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 50));

                        var dateRow = sheet.CreateRow(1) as HSSFRow;
                        dateRow.HeightInPoints = 25;
                        dateRow.CreateCell(0).SetCellValue(string.Format("{2}{0} - {1}", beginDate.ToString("yyyy-MM-dd"), endDate.ToString("yyyy-MM-dd"), LanguageManager.GetString(CommKey.Comm_Key2900)));
                        dateRow.GetCell(0).CellStyle = subTitleStyle;
                        sheet.AddMergedRegion(new CellRangeAddress(1, 1, 0, 50));

                        var summaryRow = sheet.CreateRow(2) as HSSFRow;
                        summaryRow.HeightInPoints = 25;
                        summaryRow.CreateCell(0).SetCellValue(string.Format("{0}{1} {2}", LanguageManager.GetString(CommKey.Comm_Key2901), workDayCount, LanguageManager.GetString(CommKey.Comm_Key894)));
                        summaryRow.GetCell(0).CellStyle = summaryStyle;
                        sheet.AddMergedRegion(new CellRangeAddress(2, 2, 0, 50));
                    }
                    // Rows 3 to 5 hold the column headers. The identity columns are merged down
                    // all three rows, and the day and statistics blocks split them into a group
                    // label, a sub-label and per-column items.
                    var fixedHeadRow = sheet.CreateRow(3) as HSSFRow;
                    var statisticsHeadRow = sheet.CreateRow(3) as HSSFRow;
                    var monthRow = sheet.CreateRow(4) as HSSFRow;
                    var statisticsSubHeadRow = sheet.CreateRow(4) as HSSFRow;
                    var dayRow = sheet.CreateRow(5) as HSSFRow;
                    var statisticsItemRow = sheet.CreateRow(5) as HSSFRow;
                    for (var i = 0; i < fixedHeadKeys.Length; i++)
                    {
                        fixedHeadRow.CreateCell(i).SetCellValue(LanguageManager.GetString(fixedHeadKeys[i]));
                        fixedHeadRow.GetCell(i).CellStyle = columnHeadStyle;
                        sheet.SetColumnWidth(i, fixedHeadWidths[i]);
                        sheet.AddMergedRegion(new CellRangeAddress(3, 5, i, i));
                    }
                    // With dayCount 30, the day block's upper header rows are merged across
                    // columns 5 to 34, one column per date.
                    sheet.AddMergedRegion(new CellRangeAddress(3, 3, 5, 4 + dayCount));
                    monthRow.CreateCell(5).SetCellValue(string.Format("{0}-{1}", beginDate.Year, beginDate.Month));
                    monthRow.GetCell(5).CellStyle = columnHeadStyle;
                    sheet.SetColumnWidth(5, 2560);
                    sheet.AddMergedRegion(new CellRangeAddress(4, 4, 5, 4 + dayCount));
                    //日期列
                    var dayNo = 1;
                    // dayNo starts at 1, so the first date sits in column 5, directly after the
                    // five fixed columns.
                    for (var date = beginDate; date <= endDate; date = date.AddDays(1), dayNo++)
                    {
                        var dayOfWeek = date.DayOfWeek;
                        var weekDes = CommHelper.WeekToChineseV2(dayOfWeek);
                        dayRow.CreateCell(4 + dayNo).SetCellValue(string.Format("{0}\n{1}", date.Day, weekDes));
                        // Saturdays and Sundays get the filled weekend style, based only on the
                        // weekday, whatever the records say about holidays.
                        dayRow.GetCell(4 + dayNo).CellStyle = dayOfWeek == DayOfWeek.Saturday || dayOfWeek == DayOfWeek.Sunday ? weekendStyle : columnHeadStyle;
                        sheet.SetColumnWidth(4 + dayNo, 2304);
                    }
                    //统计列
                    var statisticsColumn = 5 + dayCount;
                    statisticsHeadRow.CreateCell(statisticsColumn).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2909));
                    statisticsHeadRow.GetCell(statisticsColumn).CellStyle = columnHeadStyle;
                    sheet.SetColumnWidth(statisticsColumn, 2560);
                    sheet.AddMergedRegion(new CellRangeAddress(3, 3, statisticsColumn, 19 + dayCount));
                    statisticsSubHeadRow.CreateCell(statisticsColumn).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2910));
                    statisticsSubHeadRow.GetCell(statisticsColumn).CellStyle = columnHeadStyle;
                    sheet.SetColumnWidth(statisticsColumn, 2560);
                    sheet.AddMergedRegion(new CellRangeAddress(4, 4, statisticsColumn, 19 + dayCount));
                    for (var i = 0; i < statisticsHeadKeys.Length; i++)
                    {
                        statisticsItemRow.CreateCell(statisticsColumn + i).SetCellValue(LanguageManager.GetString(statisticsHeadKeys[i]));
                        statisticsItemRow.GetCell(statisticsColumn + i).CellStyle = columnHeadStyle;
                        sheet.SetColumnWidth(statisticsColumn + i, 2560);
                        sheet.AddMergedRegion(new CellRangeAddress(5, 5, statisticsColumn + i, statisticsColumn + i));
                    }
                    // Person rows start below the header: row 6 when the title rows were written,
                    // otherwise row 1.
                    rowIndex = !string.IsNullOrWhiteSpace(strHeaderText) ? 6 : 1;
                }

                var records = keyValue.Value;
                // The block height is twice the largest segment count among this person's shifts.
                // For example, if one day uses a two-segment shift, rowSpan is 4, so there is one
                // first row and three other rows, even on days with single-segment shifts.
                var rowSpan = records.Max(c => c.ClassesObj.TimeList.Count) * 2;
                var otherRows = new List<HSSFRow>();
                var firstRow = sheet.CreateRow(rowIndex) as HSSFRow;
                for (var i = 1; i < rowSpan; i++)
                {
                    otherRows.Add(sheet.CreateRow(rowIndex + i) as HSSFRow);
                }
                //人员信息
                var personnelValues = new[]
                {
                    serialNo.ToString(),
                    records[0].Department,
                    records[0].CurrentPersonnel.PCode,
                    records[0].CurrentPersonnel.Name
                };
                // Serial number, department, PCode and name come from the person's first record.
                // Each is merged down the whole block.
                for (var i = 0; i < personnelValues.Length; i++)
                {
                    firstRow.CreateCell(i).SetCellValue(personnelValues[i]);
                    firstRow.GetCell(i).CellStyle = contentStyle;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + rowSpan - 1, i, i));
                }
                //签到签退标题
                firstRow.CreateCell(4).SetCellValue(rowSpan > 2 ? LanguageManager.GetString(CommKey.Comm_Key803) : LanguageManager.GetString(CommKey.Comm_Key2907));
                firstRow.GetCell(4).CellStyle = contentStyle;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 4, 4));
                // Labels in column 4 alternate between the two keys. With rowSpan 4, the first row
                // uses Comm_Key803, then i=1 gives the 2908 label with 1, i=2 gives the 2907 label
                // with 2, and i=3 gives the 2908 label with 2. With rowSpan 2, the only extra row
                // gets the bare 2908 label.
                for (var i = 1; i < rowSpan; i++)
                {
                    string dutyTitle;
                    if (i % 2 == 0)
                    {
                        dutyTitle = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key2907), timeNo);
                    }
                    else
                    {
                        dutyTitle = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key2908), timeNo);
                        timeNo++;
                    }
                    if (rowSpan == 2)
                    {
                        dutyTitle = LanguageManager.GetString(CommKey.Comm_Key2908);
                    }
                    otherRows[i - 1].CreateCell(4).SetCellValue(dutyTitle);
                    otherRows[i - 1].GetCell(4).CellStyle = contentStyle;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex + i, rowIndex + i, 4, 4));
                }

                //根据考勤异常取单元格样式
                Func<AttendanceExceptionType, int, int, HSSFCellStyle> getStyle = (exceptionType, timeInterval, index) =>
                {
                    // getStyle picks a cell style from a punch's exception flags. index is the
                    // record's position in records, and timeInterval is the shift segment (0 to
                    // 3). The late check reads that segment from the record's ClassesObj.TimeList,
                    // so callers only pass segments the record's shift has.
                    Func<int, DateTime, HSSFCellStyle> getLateStyle = (timeIndex, dutyTime) =>
                    {
                        // Lateness compares times of day only. For example, OnDutyTime 09:00 and a
                        // punch at 09:05 give 5 minutes, which is greater than 0, so the cell gets
                        // the late style; a punch at 08:59 gives -1 and keeps the plain style.
                        var lateMinutes = (dutyTime.TimeOfDay - records[index].ClassesObj.TimeList[timeIndex].OnDutyTime.TimeOfDay).TotalMinutes;
                        return lateMinutes > 0 ? beLateStyle : contentStyle;
                    };
                    // Flags are tested in a fixed order and the first match wins. A punch flagged
                    // as both NeglectWork and BeLate is colored as neglect.
                    if (exceptionType.HasFlag(AttendanceExceptionType.NeglectWork))
                    {
                        return neglectWorkStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.WorkOvertime))
                    {
                        return workOvertimeStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.BeLate))
                    {
                        // timeInterval 1 to 3 selects OnDuty2 to OnDuty4 and the matching TimeList
                        // entry. Any other value uses segment 0 and OnDuty1. The on-duty time is
                        // used even when the flags came from an off-duty punch.
                        switch (timeInterval)
                        {
                            case 1:
                                return getLateStyle(1, records[index].OnDuty2);
                            case 2:
                                return getLateStyle(2, records[index].OnDuty3);
                            case 3:
                                return getLateStyle(3, records[index].OnDuty4);
                            default:
                                return getLateStyle(0, records[index].OnDuty1);
                        }
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.LeaveEarly))
                    {
                        return leaveEarlyStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.AskForLeave))
                    {
                        return askForLeaveStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.Trip))
                    {
                        return tripStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.SignCard))
                    {
                        return signCardStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.NoBrushCard))
                    {
                        return noBrushCardStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.Recess))
                    {
                        return recessStyle;
                    }
                    if (exceptionType.HasFlag(AttendanceExceptionType.CommHoliday))
                    {
                        return commHolidayStyle;
                    }
                    return contentStyle;
                };

                //每日考勤
                var column = 0;
                // column counts dates from 0, so each date lands in column 5+column. This matches
                // the header loop, which writes the same date at 4+dayNo with dayNo starting at 1.
                for (var date = beginDate; date <= endDate; date = date.AddDays(1), column++)
                {
                    // The day is matched by full calendar date, and FindIndex returns the first
                    // such record.
                    var found = records.FindIndex(c => c.CreateTime.Date == date.Date);
                    // Days with no record leave their cells empty with no style.
                    if (found != -1)
                    {
                        var dayRecord = records[found];
                        // dutyDes holds two entries for each segment of that day's shift, on-duty
                        // then off-duty, and it is used to fill the block from the top down.
                        var dutyDes = ConvertToAttendanceDes(dayRecord);
                        firstRow.CreateCell(5 + column).SetCellValue(dutyDes[0]);
                        // The first pair needs a block of at least two rows, because its off-duty
                        // value goes into otherRows[0].
                        firstRow.GetCell(5 + column).CellStyle = getStyle(dayRecord.OnDutyException1, 0, found);
                        otherRows[0].CreateCell(5 + column).SetCellValue(dutyDes[1]);
                        otherRows[0].GetCell(5 + column).CellStyle = getStyle(dayRecord.OffDutyException1, 0, found);
                        // The Count checks follow rowSpan. With rowSpan 4 there are 3 other rows,
                        // so the second pair is written only when Count > 2. Each pair is also
                        // skipped when that day's shift has too few segments to fill it.
                        if (otherRows.Count > 2 && dutyDes.Length > 3)
                        {
                            otherRows[1].CreateCell(5 + column).SetCellValue(dutyDes[2]);
                            otherRows[1].GetCell(5 + column).CellStyle = getStyle(dayRecord.OnDutyException2, 1, found);
                            otherRows[2].CreateCell(5 + column).SetCellValue(dutyDes[3]);
                            otherRows[2].GetCell(5 + column).CellStyle = getStyle(dayRecord.OffDutyException2, 1, found);
                        }
                        if (otherRows.Count > 4 && dutyDes.Length > 5)
                        {
                            otherRows[3].CreateCell(5 + column).SetCellValue(dutyDes[4]);
                            otherRows[3].GetCell(5 + column).CellStyle = getStyle(dayRecord.OnDutyException3, 2, found);
                            otherRows[4].CreateCell(5 + column).SetCellValue(dutyDes[5]);
                            otherRows[4].GetCell(5 + column).CellStyle = getStyle(dayRecord.OffDutyException3, 2, found);
                        }
                        if (otherRows.Count > 6 && dutyDes.Length > 7)
                        {
                            otherRows[5].CreateCell(5 + column).SetCellValue(dutyDes[6]);
                            otherRows[5].GetCell(5 + column).CellStyle = getStyle(dayRecord.OnDutyException4, 3, found);
                            otherRows[6].CreateCell(5 + column).SetCellValue(dutyDes[7]);
                            otherRows[6].GetCell(5 + column).CellStyle = getStyle(dayRecord.OffDutyException4, 3, found);
                        }
                    }
                }

                //统计数据
                var statistics = ConvertToStatisticsDes(records);
                // Statistics cells follow the day columns and are merged down the person's block.
                // Slots with a zero total hold null, so those cells show nothing.
                for (var i = 0; i < statisticsIndexes.Length; i++)
                {
                    var statisticsCell = 5 + dayCount + i;
                    firstRow.CreateCell(statisticsCell).SetCellValue(statistics[statisticsIndexes[i]]);
                    firstRow.GetCell(statisticsCell).CellStyle = contentStyle;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + rowSpan - 1, statisticsCell, statisticsCell));
                }
                // The next person's block starts directly below this one, and serialNo numbers
                // people across sheets.
                rowIndex += rowSpan;
                serialNo++;
            }

            //表尾
            var footRows = new List<HSSFRow>();
            // Four footer rows follow the last person's block on the current sheet. Only the first
            // two get text and a 30-point height.
            for (var i = 0; i < 4; i++)
            {
                footRows.Add(sheet.CreateRow(rowIndex + i) as HSSFRow);
            }
            footRows[0].HeightInPoints = 30;
            footRows[1].HeightInPoints = 30;
            var footTexts = new[] { LanguageManager.GetString(CommKey.Comm_Key2905), LanguageManager.GetString(CommKey.Comm_Key2906), "", "" };
            for (var i = 0; i < footRows.Count; i++)
            {
                footRows[i].CreateCell(0).SetCellValue(footTexts[i]);
                footRows[i].GetCell(0).CellStyle = footStyle;
                // Footer rows are merged across the same width as the statistics block, from
                // column 0 to 19+dayCount.
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex + i, rowIndex + i, 0, 19 + dayCount));
            }

            // The stream is rewound and returned, but the using disposes it as the method returns.
            // Callers must read it with ToArray, which works on a closed MemoryStream.
            using (var ms = new MemoryStream())
            {
                workbook.Write(ms);
                ms.Flush();
                ms.Position = 0;
                return ms;
            }
        }

        /// <summary>
        /// 创建文字样式
        /// </summary>
        private static HSSFCellStyle CreateTextStyle(HSSFWorkbook workbook, NPOI.SS.UserModel.HorizontalAlignment alignment, short fontHeight, short boldweight)
        {
            // Each style gets a new font set to the given point size and boldweight, centered
            // vertically. fontHeight is in points, not in the 1/20-point units used by FontHeight.
            var style = workbook.CreateCellStyle() as HSSFCellStyle;
            style.Alignment = alignment;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            var font = workbook.CreateFont() as HSSFFont;
            font.FontHeightInPoints = fontHeight;
            font.Boldweight = boldweight;
            style.SetFont(font);
            return style;
        }

        /// <summary>
        /// 创建考勤异常颜色样式
        /// </summary>
        /// <param name="workbook">工作簿</param>
        /// <param name="paletteIndex">调色板序号</param>
        /// <param name="colorKey">考勤颜色配置键</param>
        private HSSFCellStyle CreateExceptionStyle(HSSFWorkbook workbook, int paletteIndex, int colorKey)
        {
            // The color comes from the shared attendance color configuration by key. Only red,
            // green and blue are copied into the palette; alpha is dropped.
            var color = AttendanceColorConfig.Single.ColorDic[colorKey].Color.Color;
            var style = workbook.CreateCellStyle() as HSSFCellStyle;
            style.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            style.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            // GetXLColor writes the color into the workbook palette and returns the index this
            // style fills with.
            style.FillForegroundColor = GetXLColor(workbook, paletteIndex, System.Drawing.Color.FromArgb(color.R, color.G, color.B));
            style.FillPattern = FillPattern.SolidForeground;
            style.BorderBottom = NPOI.SS.UserModel.BorderStyle.Thin;
            style.BorderLeft = NPOI.SS.UserModel.BorderStyle.Thin;
            style.BorderRight = NPOI.SS.UserModel.BorderStyle.Thin;
            style.BorderTop = NPOI.SS.UserModel.BorderStyle.Thin;
            return style;
        }

        /// <summary>
        /// 转换每日签到签退描述
        /// </summary>
        private string[] ConvertToAttendanceDes(AttendanceStatisticsDayRecord record)
        {
            // The array is sized two entries per shift segment, on-duty and off-duty. For example,
            // a three-segment shift gives six entries. Entries that are never set stay null.
            var desArray = new string[record.ClassesObj.TimeList.Count * 2];
            if (record != null)
            {
                // setDes writes one punch's text into desArray at the given position.
                Action<AttendanceExceptionType, DateTime, int> setDes = (exceptionType, dTime, index) =>
                {
                    var des = string.Empty;
                    // The first matching flag decides the text: rest day, public holiday, the
                    // punch time, neglect, trip, then leave type. If nothing matches, the text is
                    // empty.
                    if (exceptionType.HasFlag(AttendanceExceptionType.Recess))
                    {
                        des = LanguageManager.GetString(CommKey.Comm_Key3132);
                    }
                    else if (exceptionType.HasFlag(AttendanceExceptionType.CommHoliday))
                    {
                        des = LanguageManager.GetString(CommKey.Comm_Key3133);
                    }
                    else if (exceptionType.HasFlag(AttendanceExceptionType.Normal)
                        || exceptionType.HasFlag(AttendanceExceptionType.WorkOvertime)
                        || exceptionType.HasFlag(AttendanceExceptionType.SignCard)
                        || exceptionType.HasFlag(AttendanceExceptionType.BeLate)
                        || exceptionType.HasFlag(AttendanceExceptionType.LeaveEarly))
                    {
                        // Normal, overtime, sign-card, late and early punches all show only the
                        // clock time. For example, 09:05 becomes "09:05", and the color comes from
                        // getStyle.
                        des = dTime.ToString("HH:mm");
                    }
                    else if (exceptionType.HasFlag(AttendanceExceptionType.NeglectWork))
                    {
                        des = LanguageManager.GetString(CommKey.Comm_Key3134);
                    }
                    else if (exceptionType.HasFlag(AttendanceExceptionType.Trip))
                    {
                        des = LanguageManager.GetString(CommKey.Comm_Key3135);
                    }
                    else if (exceptionType.HasFlag(AttendanceExceptionType.AskForLeave)
                        && record.AskForLeaveDetailedList != null && record.AskForLeaveDetailedList.Count > 0)
                    {
                        // Only the leave detail with Index 0 is used, so every leave segment of
                        // the day shows the same leave label.
                        var detailed = record.AskForLeaveDetailedList.Find(c => c.Index == 0);
                        if (detailed != null)
                        {
                            switch (detailed.Type)
                            {
                                case AskForLeaveType.CasualLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3136);
                                    break;
                                case AskForLeaveType.SickLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3137);
                                    break;
                                case AskForLeaveType.YearLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3138);
                                    break;
                                case AskForLeaveType.PaidLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3139);
                                    break;
                                case AskForLeaveType.AccompanyMaternityLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3140);
                                    break;
                                case AskForLeaveType.MarriageLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3141);
                                    break;
                                case AskForLeaveType.MaternityLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3142);
                                    break;
                                case AskForLeaveType.BereavementLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3143);
                                    break;
                                case AskForLeaveType.TakeWorkingDaysOff:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3144);
                                    break;
                                case AskForLeaveType.OtherLeave:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3145);
                                    break;
                                case AskForLeaveType.Injury:
                                    des = LanguageManager.GetString(CommKey.Comm_Key3146);
                                    break;
                            }
                        }
                    }
                    desArray[index] = des;
                };
                // Only shifts with 1 to 4 segments are described. Outside that range every entry
                // stays null.
                var timeCount = record.ClassesObj.TimeList.Count;
                if (timeCount >= 1 && timeCount <= 4)
                {
                    setDes(record.OnDutyException1, record.OnDuty1, 0);
                    setDes(record.OffDutyException1, record.OffDuty1, 1);
                    if (timeCount >= 2)
                    {
                        setDes(record.OnDutyException2, record.OnDuty2, 2);
                        setDes(record.OffDutyException2, record.OffDuty2, 3);
                    }
                    if (timeCount >= 3)
                    {
                        setDes(record.OnDutyException3, record.OnDuty3, 4);
                        setDes(record.OffDutyException3, record.OffDuty3, 5);
                    }
                    if (timeCount >= 4)
                    {
                        setDes(record.OnDutyException4, record.OnDuty4, 6);
                        setDes(record.OffDutyException4, record.OffDuty4, 7);
                    }
                }
            }
            return desArray;
        }

        /// <summary>
        /// 转换统计描述
        /// </summary>
        private string[] ConvertToStatisticsDes(List<AttendanceStatisticsDayRecord> recordList)
        {
            // Nineteen slots: 0 to 17 are numeric totals shown as text, and slot 18 is the
            // overtime "count/hours" text. statisticsIndexes in ExportDT decides which slots
            // become columns.
            var desArray = new string[19];
            var values = new double[19];
            var workOvertimeNum = 0;
            var workOvertimeTime = 0;
            foreach (var record in recordList)
            {
                // Slot assignments: 0 working days, 1 late count, 2 early-leave count, 5 trip
                // count, 6 neglect days, 16 and 17 the two late-time totals. Leave time goes to 3,
                // 4 and 7 to 15 by leave type.
                values[0] += record.WorkingDays;
                values[1] += record.BeLateNum;
                values[2] += record.LeaveEarlyNum;
                values[6] += record.NeglectWorkDay;
                values[5] += record.TripNum;
                values[16] += record.BelateTime10;
                values[17] += record.BelateTime30;
                workOvertimeNum += record.WorkOvertimeNum;
                workOvertimeTime += record.WorkOvertimeTime;
                // Each record's leave time counts toward one bucket only, chosen by its Index-0
                // detail. A leave type that is not listed adds nothing.
                if (record.AskForLeaveDetailedList != null && record.AskForLeaveDetailedList.Count > 0)
                {
                    var detailed = record.AskForLeaveDetailedList.Find(c => c.Index == 0);
                    if (detailed != null)
                    {
                        switch (detailed.Type)
                        {
                            case AskForLeaveType.CasualLeave:
                                values[3] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.SickLeave:
                                values[4] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.Injury:
                                values[7] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.YearLeave:
                                values[8] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.PaidLeave:
                                values[9] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.AccompanyMaternityLeave:
                                values[10] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.MarriageLeave:
                                values[11] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.MaternityLeave:
                                values[12] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.BereavementLeave:
                                values[13] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.TakeWorkingDaysOff:
                                values[14] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.OtherLeave:
                                values[15] += record.AskForLeaveTime;
                                break;
                        }
                    }
                }
            }
            // Slot 18 is left out of this loop because it is built separately below. Slots with a
            // total of zero or less stay null.
            for (var i = 0; i < values.Length - 1; i++)
            {
                if (values[i] > 0)
                {
                    // The default double formatting uses the current culture. For example, 1.5
                    // appears as "1,5" where the comma is the decimal separator.
                    desArray[i] = values[i].ToString();
                }
            }
            // Overtime shows as count/hours, with the time divided by 60 and rounded to one
            // decimal using Math.Round's default round-half-to-even. For example, 3 and 150 give
            // "3/2.5", and 2 and 135 give "2/2.2".
            desArray[18] = workOvertimeNum > 0 ? string.Format("{0}/{1}", workOvertimeNum, Math.Round(workOvertimeTime / 60d, 1)) : string.Empty;
            return desArray;
        }

        /// <summary>
        /// 设置调色板颜色并返回颜色序号
        /// </summary>
        private short GetXLColor(HSSFWorkbook workbook, int index, System.Drawing.Color systemColour)
        {
            // The custom palette belongs to the workbook, so a color set at an index applies to
            // every style in this workbook that uses that index.
            var palette = workbook.GetCustomPalette();
            short paletteIndex = 0;
            // Slots 0 to 11 each map to a different fixed HSSF palette index. Any other slot
            // leaves the index at 0.
            switch (index)
            {
                case 0:
                    paletteIndex = 49;
                    break;
                case 1:
                    paletteIndex = 64;
                    break;
                case 2:
                    paletteIndex = 56;
                    break;
                case 3:
                    paletteIndex = 12;
                    break;
                case 4:
                    paletteIndex = 54;
                    break;
                case 5:
                    paletteIndex = 11;
                    break;
                case 6:
                    paletteIndex = 60;
                    break;
                case 7:
                    paletteIndex = 29;
                    break;
                case 8:
                    paletteIndex = 24;
                    break;
                case 9:
                    paletteIndex = 18;
                    break;
                case 10:
                    paletteIndex = 58;
                    break;
                case 11:
                    paletteIndex = 16;
                    break;
            }
            // The chosen palette entry is overwritten with the requested RGB, and that index is
            // read back to return it.
            palette.SetColorAtIndex(paletteIndex, systemColour.R, systemColour.G, systemColour.B);
            var color = palette.GetColor(paletteIndex);
            if (color != null)
            {
                return color.Indexed;
            }
            // short.MinValue is returned only when the palette has no color at that index after
            // the write.
            return short.MinValue;
        }
    }
}
