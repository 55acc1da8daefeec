/*
 * Exports attendance data to an Excel workbook from a popup window. Once the window loads, it asks
 * for an .xls path and then runs one of four export routines chosen by BOMType. Two routines query
 * AttendanceDayRecord row by row through YKTCmdHelper callbacks, one sums per person in SQL, and
 * one writes the record list handed to the constructor. Three of them write a flat DataTable
 * through NPOIHelper. The Day routine sorts its records and draws a per-person, per-day grid with
 * ExportDT. Progress appears in ProgressDescript and the progressBar as rows are converted.
 */
#region using

using Selnetix.CustomControl;
using Selnetix.DataStructure;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using Selnetix.Comm;
using Selnetix.Language;
using Selnetix.Communication;
using Selnetix.DataBase;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.Util;
using Selnetix.Config;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;
using VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;
using FillPattern = NPOI.SS.UserModel.FillPattern;

#endregion

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ExportAttendanceRecordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportAttendanceRecordDialog : BasePopupWindow
    {
        #region DependencyProperty

        /// <summary>
        /// Backing store for ProgressDescript, with an empty string as the default. Every export
        /// step writes a localized status text through the wrapper property. Because it is a
        /// dependency property, any XAML binding on ProgressDescript sees each assignment.
        /// </summary>
        public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register(
             "ProgressDescript", typeof(string), typeof(ExportAttendanceRecordDialog), new PropertyMetadata(string.Empty));


        /// <summary>
        /// Backing store for ProgressValue. It is typed double with a default of 0.0, so the
        /// getter's cast to double always has a value to unbox.
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register(
          "ProgressValue", typeof(double), typeof(ExportAttendanceRecordDialog), new PropertyMetadata(0.0));


        #endregion


        #region  构造函数

        /// <summary>
        /// Passed to AttendanceStatisticsDayRecord.CreateRecord for each day row in both day-record
        /// exports. Export starts in the Loaded handler, so a caller must change this field after
        /// construction and before the window is shown for the new value to apply.
        /// </summary>
        public bool UseRuleClasses = true;
        /// <summary>
        /// Constructor for the query-driven exports. conditionStr is a filter whose first three
        /// characters are dropped before it is placed after WHERE; an empty or blank value becomes
        /// 1=1. CacheDepList stays null, so a StatisticsDep export started through this constructor
        /// returns without output.
        /// </summary>
        public ExportAttendanceRecordDialog(AttendanceBOMType bomType, string conditionStr = "")
        {
            InitializeComponent();
            this.BOMType = bomType;
            this.ConditionStr = conditionStr;
            this.ExcelObject = new ExcelHelper();
            // The file prompt and the export are deferred to Loaded, so they run once the window
            // is being shown rather than during construction.
            this.Loaded += ExportAttendanceRecordDialog_Loaded;
        }

        /// <summary>
        /// Constructor for the StatisticsDep export, which writes recordList as given with no
        /// database query. ConditionStr stays null here; the query routines treat null like a blank
        /// filter and select all rows.
        /// </summary>
        public ExportAttendanceRecordDialog(AttendanceBOMType bomType, List<AttendanceStatisticsRecord> recordList)
        {
            InitializeComponent();
            this.BOMType = bomType;
            this.CacheDepList = recordList;
            this.ExcelObject = new ExcelHelper();
            this.Loaded += ExportAttendanceRecordDialog_Loaded;
        }

        #endregion


        #region Property

        /// <summary>
        /// Per-department statistics rows, read only by ExportAttendanceStatisticsRecordV2. When it
        /// is null or empty, that export does nothing.
        /// </summary>
        public List<AttendanceStatisticsRecord> CacheDepList { get; set; }

        /// <summary>
        /// Raw filter text. Each query routine removes its first three characters with
        /// Substring(3). A non-blank value shorter than three characters therefore throws
        /// ArgumentOutOfRangeException before any query is sent; a value of exactly three
        /// characters leaves an empty condition.
        /// </summary>
        public string ConditionStr { get; set; }

        /// <summary>
        /// Chooses the export routine in the Loaded handler. A value outside the four handled cases
        /// still shows the file prompt but exports nothing.
        /// </summary>
        public AttendanceBOMType BOMType { get; set; }

        public ExcelHelper ExcelObject { get; set; }

        /// <summary>
        /// BeginTime and EndTime are passed to AttendanceStatisticsRecord.CreateRecord for each
        /// aggregated row in the Statistics export. Both stay DateTime.MinValue unless the caller
        /// sets them before the window loads.
        /// </summary>
        public DateTime BeginTime { get; set; }

        public DateTime EndTime { get; set; }

        /// <summary>
        /// Status text shown during an export. It is set at the start, once for each converted row,
        /// before writing, and to the success or failure text at the end.
        /// </summary>
        public string ProgressDescript
        {
            get { return (string)GetValue(ProgressDescriptProperty); }
            set { SetValue(ProgressDescriptProperty, value); }
        }

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        #endregion


        #region  private function

        /// <summary>
        /// Runs the chosen export once. Watch the mapping: BOMType Day runs
        /// ExportAttendanceDayRecordV2, the sorted grid workbook, and DayV2 runs
        /// ExportAttendanceDayRecord, the flat table. Statistics runs the SQL aggregate export and
        /// StatisticsDep runs the cached-list export.
        /// </summary>
        private void ExportAttendanceRecordDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF can raise Loaded again when an element is reloaded into the visual tree.
            // Unsubscribing first keeps a second Loaded from opening another save prompt and
            // starting another export.
            this.Loaded -= ExportAttendanceRecordDialog_Loaded;

            // The filter offers only .xls. ExportDTtoExcel can still switch to an .xlsx name when
            // the data exceeds the .xls row or column limits.
            SaveFileDialog m_SaveFileDialog = new SaveFileDialog
            {
                Filter = "xls file(*.xls)|*.xls",
            };
            // Cancelling the prompt leaves the window open, with nothing exported and no message
            // shown.
            if (m_SaveFileDialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            switch (this.BOMType)
            {
                case AttendanceBOMType.Day:
                    this.ExportAttendanceDayRecordV2(m_SaveFileDialog);
                    break;
                case AttendanceBOMType.DayV2:
                    this.ExportAttendanceDayRecord(m_SaveFileDialog);
                    break;
                case AttendanceBOMType.Statistics:
                    this.ExportAttendanceStatisticsRecord(m_SaveFileDialog);
                    break;
                case AttendanceBOMType.StatisticsDep:
                    this.ExportAttendanceStatisticsRecordV2(m_SaveFileDialog);
                    break;
            }
        }

        /// <summary>
        /// 导出考勤统计导出
        /// </summary>
        /// <param name="m_SaveFileDialog"></param>
        private void ExportAttendanceStatisticsRecord(SaveFileDialog m_SaveFileDialog)
        {
            // Builds one row per person from a GROUP BY query over AttendanceDayRecord and writes
            // it flat through NPOIHelper. DataRowCollection.Add fills columns by position, so the
            // sixteen columns added below must stay in the same order as the sixteen values passed
            // to Rows.Add in the callback.
            string condition = string.Empty;
            string sql2 = string.Empty;
            // Only Minimum is set here, because the row count that gives Maximum is not known
            // until the query result arrives in the callback.
            this.progressBar.Minimum = 0;
            // index drives the progress text and bar, and order fills the serial-number column.
            // Both start at 0 and are incremented before use, so the first person is numbered 1.
            // The callback closure captures both.
            int index = 0;
            int order = 0;
            // The first status text appears before the query is sent, so the user sees it while
            // waiting for the result.
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            DataTable resultTable = new DataTable();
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

            //去掉 where
            condition = string.IsNullOrWhiteSpace(this.ConditionStr) ? "1=1" : this.ConditionStr.Substring(3);
            // Each measure is summed per PersonnelID over the filtered day rows, so one output row
            // covers the whole filtered range for one person. The AS aliases keep each sum under
            // its source column name. For example, three day rows with WorkLong 8, 8 and 7.5 give
            // one row with WorkLong 23.5.
            sql2 = string.Format(@" SELECT PersonnelID, 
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
                            group by PersonnelID  ", condition);
            // The rest of the export runs inside the callback given to Cmd0x0008 together with
            // sql2. Nothing after this call in the method uses the result.
            YKTCmdHelper.Cmd0x0008((dataTable2) =>
            {
                // A null table or row collection ends the export silently, with no message and no
                // further status change.
                if (dataTable2 == null || dataTable2.Rows == null)
                {
                    return;
                }
                // Maximum is set before the empty check. With zero rows it becomes 0 and the
                // no-data message Comm_Key1190 is shown instead of writing a file.
                this.progressBar.Maximum = dataTable2.Rows.Count;
                if (dataTable2.Rows.Count == 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                    return;
                }

                foreach (DataRow row in dataTable2.Rows)
                {
                    // Comm_Key2258 is formatted with the running count, so the status reads with
                    // 1, 2, 3 for the first three people while progressBar.Value follows the same
                    // number.
                    ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                    this.progressBar.Value = index;
                    // The range in BeginTime and EndTime is passed together with the aggregated
                    // row, so every output row is built against the same two dates.
                    var recordObj = AttendanceStatisticsRecord.CreateRecord(this.BeginTime, this.EndTime, row);
                    order++;
                    // Sixteen positional values, in the same order as the columns declared above:
                    // serial number, time text, name, department, three working-day texts, work
                    // length, then the late, early, overtime, absence, leave, trip, missed-card
                    // and sign-card figures.
                    resultTable.Rows.Add(order, recordObj.TimeDes,
                        recordObj.CurrentPersonnel.Name,
                        recordObj.Department,
                        recordObj.PrimaryWorkingDaysDes,
                        recordObj.RecessDayDes,
                        recordObj.RealityWorkingDaysDes, recordObj.WorkLong,
                        recordObj.BeLateDes, recordObj.LeaveEarlyDes,
                        recordObj.WorkOvertimeDes, recordObj.NeglectWorkDes,
                        recordObj.AskForLeaveDes, recordObj.TripDes, recordObj.UnBrushCardNumDes, recordObj.SignCardNum);
                }
                ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
                DataSet ds = new DataSet();
                ds.Tables.Add(resultTable);
                try
                {
                    // Writes resultTable to the chosen path with Comm_Key3259 as the header text.
                    // Any exception while writing is caught, and its message is shown through the
                    // Comm_Key1189 format.
                    NPOIHelper.ExportDTtoExcel(resultTable, LanguageManager.GetString(CommKey.Comm_Key3259), m_SaveFileDialog.FileName);
                    // On success, the status and the message box both show Comm_Key1188.
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1188);
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                }
                catch (Exception err)
                {
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), err.Message));
                }
            }, sql2);

        }


        /// <summary>
        /// Exports the department statistics list given to the second constructor. No query is
        /// made, so the whole method runs synchronously inside the Loaded handler. Twelve columns
        /// are defined, and each Rows.Add below passes twelve values in the same order.
        /// </summary>
        private void ExportAttendanceStatisticsRecordV2(SaveFileDialog m_SaveFileDialog)
        {
            // An absent or empty list returns before any status text is set, leaving the window
            // with no message.
            if (this.CacheDepList == null || this.CacheDepList.Count <= 0)
            {
                return;
            }
            this.progressBar.Minimum = 0;
            int index = 0;
            int order = 0;
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            DataTable resultTable = new DataTable();
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key196));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1981));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key814));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key815));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key816));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key817));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key818));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key819));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key820));
            resultTable.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key821));
            // The list size is known up front, so Maximum is set before the loop and Value reaches
            // Count on the last item.
            this.progressBar.Maximum = this.CacheDepList.Count;
            foreach (var recordObj in this.CacheDepList)
            {
                // Comm_Key2840 is this routine's own per-item status format, filled with the
                // running item number.
                ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2840), ++index);
                this.progressBar.Value = index;
                order++;
                resultTable.Rows.Add(order, recordObj.TimeDes, recordObj.Department, recordObj.PersonnelCount,
                    recordObj.BeLateDes, recordObj.LeaveEarlyDes, recordObj.WorkOvertimeDes,
                    recordObj.NeglectWorkDes, recordObj.AskForLeaveDes, recordObj.TripDes,
                    recordObj.UnBrushCardNumDes, recordObj.SignCardNum);
            }
            ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
            DataSet ds = new DataSet();
            ds.Tables.Add(resultTable);
            try
            {
                // The header text here is Comm_Key3260. On success, the status is set to
                // Comm_Key1887 while the message box shows Comm_Key1188.
                NPOIHelper.ExportDTtoExcel(resultTable, LanguageManager.GetString(CommKey.Comm_Key3260),
                    m_SaveFileDialog.FileName);
                ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
            }
            catch (Exception err)
            {
                // Any write failure sets the failure status Comm_Key1888 and shows the exception
                // message through Comm_Key1189.
                ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), err.Message));
            }
        }

        /// <summary>
        /// 导出考勤记录
        /// </summary>
        /// <param name="m_SaveFileDialog"></param>
        private void ExportAttendanceDayRecord(SaveFileDialog m_SaveFileDialog)
        {
            // Exports one row per day record as a flat table, using two round trips. A COUNT query
            // sizes the progress bar, then the row query delivers its results through a callback
            // that may run several times. resultTable, index and order are captured by the nested
            // callbacks, so rows build up across calls and the serial numbers continue from one
            // call to the next.
            string sql = string.Empty;
            string sql2 = string.Empty;
            this.progressBar.Minimum = 0;
            int index = 0;
            int order = 0;
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            DataTable resultTable = new DataTable();
            // Twenty-five columns, filled by position from the values in Rows.Add below: serial
            // number, date text, name, department, weekday, shift name, four clock-in and
            // clock-out pairs, total duration, working days, attendance type and eight exception
            // figures.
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

            //去掉 where
            string condition = string.IsNullOrWhiteSpace(this.ConditionStr) ? "1=1" : this.ConditionStr.Substring(3);
            // The count query is built from the trimmed condition.
            sql = string.Format("SELECT count(*) FROM AttendanceDayRecord WHERE {0}", condition);
            // A blank condition selects every day record.
            sql2 = string.Format(@"SELECT * FROM AttendanceDayRecord  WHERE {0} order by Date asc ", condition);
            // The first callback handles the count query. Its first cell is parsed with int.Parse,
            // so the result must contain at least one row with an integer in column 0.
            YKTCmdHelper.Cmd0x0008((dataTable2) =>
            {
                if (dataTable2 == null || dataTable2.Rows == null)
                {
                    return;
                }
                // For example, a count of 120 sets Maximum to 120, and the row callbacks then move
                // Value from 1 to 120 as rows arrive. A count table with no rows throws
                // IndexOutOfRangeException at Rows[0].
                int count = int.Parse(dataTable2.Rows[0][0].ToString());
                if (count <= 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                    return;
                }
                this.progressBar.Maximum = count;
                // Cmd0x0008V2 may call back more than once. Each call's rows are appended to the
                // same resultTable, and the file is written only during a call whose hasFollowMsg
                // is false.
                YKTCmdHelper.Cmd0x0008V2((hasFollowMsg, dataTable) =>
                {
                    // A null table ends that call silently. No file is written unless a later call
                    // arrives with hasFollowMsg false.
                    if (dataTable == null)
                    {
                        return;
                    }
                    // An empty row set shows the no-data message and returns before the
                    // hasFollowMsg check, so nothing is written during that call.
                    if (dataTable.Rows == null || dataTable.Rows.Count <= 0)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                        return;
                    }
                    foreach (DataRow row in dataTable.Rows)
                    {
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                        this.progressBar.Value = index;
                        // The description properties used in Rows.Add come from this object, not
                        // from the raw row. UseRuleClasses is read here for each row.
                        var recordObj = AttendanceStatisticsDayRecord.CreateRecord(row, UseRuleClasses);
                        order++;
                        resultTable.Rows.Add(order, recordObj.CreateTimeDes,
                            recordObj.CurrentPersonnel.Name,
                            recordObj.Department,
                            recordObj.WeekDes,
                            recordObj.ClassesObj.Name,
                            recordObj.OnDutyDes1,
                            recordObj.OffDutyDes1,
                            recordObj.OnDutyDes2,
                            recordObj.OffDutyDes2, recordObj.OnDutyDes3, recordObj.OffDutyDes3, recordObj.OnDutyDes4, recordObj.OffDutyDes4,
                            recordObj.TotalDuration, recordObj.WorkingDays, recordObj.AttendanceTypeDes,
                            recordObj.BeLateDes, recordObj.LeaveEarlyDes, recordObj.WorkOvertimeDes,
                            recordObj.NeglectWorkDes, recordObj.AskForLeaveDes, recordObj.TripDes,
                            recordObj.UnBrushCardNumDes, recordObj.SignCardNum);
                    }
                    // Writing waits for the call with hasFollowMsg false. The status changes to
                    // Comm_Key1891 for the write step.
                    if (!hasFollowMsg)
                    {
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key1891));
                        DataSet ds = new DataSet();
                        ds.Tables.Add(resultTable);
                        try
                        {
                            // The header text is Comm_Key2904. FileName comes from the save dialog
                            // confirmed in the Loaded handler.
                            NPOIHelper.ExportDTtoExcel(resultTable, LanguageManager.GetString(CommKey.Comm_Key2904),
                                m_SaveFileDialog.FileName);
                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                        }
                        catch (Exception err)
                        {
                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), err.Message));
                        }
                    }
                }, sql2);
            }, sql);
        }


        /// <summary>
        /// 导出考勤记录
        /// </summary>
        /// <param name="m_SaveFileDialog"></param>
        private void ExportAttendanceDayRecordV2(SaveFileDialog m_SaveFileDialog)
        {
            // Uses the same count query and repeated row callbacks as ExportAttendanceDayRecord,
            // but also keeps each record object. After the final call it orders the records by
            // department, then by personnel code, and passes them to ExportDTtoExcel. That method
            // draws the per-person grid with ExportDT when the .xls limits allow, and otherwise
            // writes resultTable flat.
            string sql = string.Empty;
            string sql2 = string.Empty;
            this.progressBar.Minimum = 0;
            int index = 0;
            int order = 0;
            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
            // Collects every converted record across all callbacks for the grid export.
            // resultTable is still filled, because ExportDTtoExcel checks its size against the
            // .xls limits and writes it in the fallback branch.
            List<AttendanceStatisticsDayRecord> recordList = new List<AttendanceStatisticsDayRecord>();
            DataTable resultTable = new DataTable();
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

            //去掉 where
            string condition = string.IsNullOrWhiteSpace(this.ConditionStr) ? "1=1" : this.ConditionStr.Substring(3);
            sql = string.Format("SELECT count(*) FROM AttendanceDayRecord WHERE {0}", condition);
            sql2 = string.Format(@"SELECT * FROM AttendanceDayRecord  WHERE {0} order by Date asc ", condition);
            YKTCmdHelper.Cmd0x0008((dataTable2) =>
            {
                if (dataTable2 == null || dataTable2.Rows == null)
                {
                    return;
                }
                // The count handling is the same as in the flat day export. The first cell of the
                // count result sizes the progress bar, and a zero or negative count ends with the
                // no-data message.
                int count = int.Parse(dataTable2.Rows[0][0].ToString());
                if (count <= 0)
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                    return;
                }
                this.progressBar.Maximum = count;
                // Rows from every call go into both resultTable and recordList. Sorting and
                // writing happen only in the call whose hasFollowMsg is false.
                YKTCmdHelper.Cmd0x0008V2((hasFollowMsg, dataTable) =>
                {
                    if (dataTable == null)
                    {
                        return;
                    }
                    if (dataTable.Rows == null || dataTable.Rows.Count <= 0)
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1190));
                        return;
                    }
                    foreach (DataRow row in dataTable.Rows)
                    {
                        // Comm_Key2902 is this routine's per-row status format, also filled with
                        // the running index.
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2902), ++index);
                        this.progressBar.Value = index;
                        var recordObj = AttendanceStatisticsDayRecord.CreateRecord(row, UseRuleClasses);
                        order++;
                        resultTable.Rows.Add(order, recordObj.CreateTimeDes,
                            recordObj.CurrentPersonnel.Name,
                            recordObj.Department,
                            recordObj.WeekDes,
                            recordObj.ClassesObj.Name,
                            recordObj.OnDutyDes1,
                            recordObj.OffDutyDes1,
                            recordObj.OnDutyDes2,
                            recordObj.OffDutyDes2, recordObj.OnDutyDes3, recordObj.OffDutyDes3, recordObj.OnDutyDes4, recordObj.OffDutyDes4,
                            recordObj.TotalDuration, recordObj.WorkingDays, recordObj.AttendanceTypeDes,
                            recordObj.BeLateDes, recordObj.LeaveEarlyDes, recordObj.WorkOvertimeDes,
                            recordObj.NeglectWorkDes, recordObj.AskForLeaveDes, recordObj.TripDes,
                            recordObj.UnBrushCardNumDes, recordObj.SignCardNum);
                        // The record is added right after its table row, so both collections hold
                        // the same records in arrival order until the sort below.
                        recordList.Add(recordObj);
                    }
                    if (!hasFollowMsg)
                    {
                        // Comm_Key2903 marks the sort-and-write stage that starts once all rows
                        // are collected.
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
                        DataSet ds = new DataSet();
                        ds.Tables.Add(resultTable);
                        try
                        {
                            //按部门和考勤号排序
                            Dictionary<string, List<AttendanceStatisticsDayRecord>> tmpDic = new Dictionary<string, List<AttendanceStatisticsDayRecord>>();
                            // Orders records by Department with OrderByHelper.StrCmpLogicalW
                            // before grouping, so each department's bucket is created when its
                            // first record is reached in that order.
                            recordList.Sort((obj1, obj2) =>
                            {
                                return OrderByHelper.StrCmpLogicalW(obj1.Department, obj2.Department);
                            });
                            // Buckets records by department. ContainsKey decides between appending
                            // to an existing bucket and creating a new one with the record as its
                            // first element.
                            recordList.ForEach(c =>
                            {
                                if (tmpDic.ContainsKey(c.Department))
                                {
                                    tmpDic[c.Department].Add(c);
                                }
                                else
                                {
                                    tmpDic.Add(c.Department, new List<AttendanceStatisticsDayRecord>() { c });
                                }
                            });
                            // Within each department, records are sorted by CurrentPersonnel.PCode
                            // parsed as an int. For codes 12 and 3 the comparer returns 1, putting
                            // 3 first. If either record is null or either code is not an integer,
                            // it returns 0 and treats the pair as equal.
                            tmpDic.ToList().ForEach(c =>
                            {
                                c.Value.Sort((obj1, obj2) =>
                                {
                                    int x, y;
                                    if (obj1 == null || obj2 == null || !int.TryParse(obj1.CurrentPersonnel.PCode, out x) || !int.TryParse(obj2.CurrentPersonnel.PCode, out y))
                                    {
                                        return 0;
                                    }
                                    return x > y ? 1 : x < y ? (-1) : 0;
                                });
                            });
                            // Concatenates the department buckets in the dictionary's enumeration
                            // order, so recordList becomes the sorted sequence that ExportDT then
                            // groups by person.
                            recordList = tmpDic.SelectMany(c => c.Value).ToList();
                            // The sorted recordList drives the grid. resultTable, still in arrival
                            // order, is used only for the limit check and the .xlsx fallback.
                            ExportDTtoExcel(recordList, resultTable, LanguageManager.GetString(CommKey.Comm_Key2904),
                                m_SaveFileDialog.FileName);
                            ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1188);
                            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188));
                        }
                        catch (Exception err)
                        {
                            // On failure, the formatted error message also becomes the status
                            // text, where the other routines use a fixed failure status.
                            ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), err.Message);
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), err.Message));
                        }
                    }
                }, sql2);
            }, sql);
        }

        #endregion

        #region  public function

        /// <summary>
        /// 导出Excel
        /// </summary>
        /// <param name="recordList"></param>
        /// <param name="dtSource"></param>
        /// <param name="strHeaderText"></param>
        /// <param name="strFileName"></param>
        public void ExportDTtoExcel(List<AttendanceStatisticsDayRecord> recordList, DataTable dtSource, string strHeaderText, string strFileName)
        {
            // A null list returns without writing a file or throwing, so the caller goes on to
            // show its success message.
            if (recordList == null)
            {
                return;
            }
            // The extension is the text after the last dot, compared case-sensitively with xls.
            // The name a.b.xls yields xls, while report.XLS does not match, goes to the else
            // branch and keeps its name.
            string[] strNam = strFileName.Split('.');
            // The grid path needs an .xls name and a DataTable within the .xls limits of 256
            // columns and 65536 rows. The check uses dtSource's size, even though the grid itself
            // is drawn from recordList.
            if (strNam[strNam.Length - 1] == "xls" && dtSource.Columns.Count < 256 && dtSource.Rows.Count < 65536)
            {
                // ExportDT returns its MemoryStream from inside a using block, so the stream
                // arrives already closed. ToArray still returns the bytes of a closed
                // MemoryStream, whereas reading from it or calling CopyTo would throw.
                using (MemoryStream ms = ExportDT(recordList, strHeaderText))
                {
                    // FileMode.Create replaces any existing file at the chosen path with the
                    // workbook bytes.
                    using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Create, FileAccess.Write))
                    {
                        byte[] data = ms.ToArray();
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                    }
                }
            }
            else
            {
                // Data over the limits under an .xls name is saved under the name plus x, so
                // report.xls becomes report.xlsx. This branch writes dtSource flat with
                // NPOIHelper.ExportDTI and does not draw the per-person grid.
                if (strNam[strNam.Length - 1] == "xls")
                {
                    strFileName = strFileName + "x";
                }
                using (FileStream fs = new FileStream(strFileName, System.IO.FileMode.Create, FileAccess.Write))
                {
                    NPOIHelper.ExportDTI(dtSource, strHeaderText, fs);
                }
            }
        }


        /// <summary>
        /// Builds the per-person grid workbook in memory. Each person gets one block of rows, with
        /// one column per calendar day from the earliest to the latest CreateTime and fifteen
        /// summary columns after the days. A block is twice as tall as the largest shift-slot count
        /// among that person's days, giving one row per clock-in and clock-out. Returns the
        /// workbook bytes in a MemoryStream.
        /// </summary>
        public MemoryStream ExportDT(List<AttendanceStatisticsDayRecord> recordList, string strHeaderText)
        {
            if (recordList == null)
            {
                return null;
            }
            //根据人员分组
            Dictionary<Personnel, List<AttendanceStatisticsDayRecord>> outDic = new Dictionary<Personnel, List<AttendanceStatisticsDayRecord>>();
            // Groups records with the CurrentPersonnel object as the dictionary key, so two
            // records share a block only when Personnel's equality treats their objects as equal.
            // Records without personnel are skipped.
            foreach (var record in recordList)
            {
                if (record.CurrentPersonnel == null)
                {
                    continue;
                }
                if (outDic.ContainsKey(record.CurrentPersonnel))
                {
                    outDic[record.CurrentPersonnel].Add(record);
                }
                else
                {
                    outDic.Add(record.CurrentPersonnel, new List<AttendanceStatisticsDayRecord>() { record });
                }
            }
            //获取日期间隔
            var beginTime = recordList.Min(c => c.CreateTime);
            var endTime = recordList.Max(c => c.CreateTime);
            // Counts the days from the first to the last record, inclusive, with the fraction
            // truncated. If the last CreateTime is 30.4 days after the first, TotalDays + 1 is
            // 31.4 and dayInterval is 31, giving day columns 5 through 35.
            int dayInterval = (int)((endTime - beginTime).TotalDays + 1);

            // The count of required attendance days shown in the third title row uses the
            // non-holiday records of whichever person comes first in outDic, and that one figure
            // is used for all people.
            int totalCount = outDic.ToList()[0].Value.Count(c => !c.IsHoliday);

            var book = new HSSFWorkbook();
            HSSFSheet sheet = (HSSFSheet)book.CreateSheet();
            HSSFCellStyle dataStyle = (HSSFCellStyle)book.CreateCellStyle();
            HSSFDataFormat format = (HSSFDataFormat)book.CreateDataFormat();
            dataStyle.DataFormat = format.GetFormat("yyyy-mm-dd");

            // rowIndex is the next free sheet row. colIndex numbers the slot labels in column 4
            // and is reset for each person. textIndex is the serial number written in column 0,
            // and tmpDep holds the department of the latest block.
            int rowIndex = 0;
            int colIndex = 1;
            int textIndex = 1;
            string tmpDep = string.Empty;
            //标题行
            HSSFCellStyle headerStyle = (HSSFCellStyle)book.CreateCellStyle();
            headerStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headerStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            HSSFCellStyle TitleStyle2 = (HSSFCellStyle)book.CreateCellStyle();
            TitleStyle2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
            TitleStyle2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            // A Boldweight of 700 is the bold font weight. This 15-point bold font belongs to
            // TitleStyle2, used for the date-range title row.
            HSSFFont boldFont = (HSSFFont)book.CreateFont();
            boldFont.FontHeightInPoints = 15;
            boldFont.Boldweight = 700;
            TitleStyle2.SetFont(boldFont);

            HSSFCellStyle TitleStyle3 = (HSSFCellStyle)book.CreateCellStyle();
            TitleStyle3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
            TitleStyle3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            HSSFFont boldFont2 = (HSSFFont)book.CreateFont();
            boldFont2.FontHeightInPoints = 15;
            boldFont2.Boldweight = 700;
            TitleStyle3.SetFont(boldFont2);

            HSSFCellStyle TitleHeaderStyle = (HSSFCellStyle)book.CreateCellStyle();
            TitleHeaderStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            TitleHeaderStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            HSSFFont boldFont1 = (HSSFFont)book.CreateFont();
            boldFont1.FontHeightInPoints = 12;
            boldFont1.Boldweight = 700;
            TitleHeaderStyle.SetFont(boldFont1);

            // Date headers on weekdays use this wrapped style, so the two-line label of day number
            // and weekday shows both lines.
            HSSFCellStyle TitleHeaderFFStyle = (HSSFCellStyle)book.CreateCellStyle();
            TitleHeaderFFStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            TitleHeaderFFStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            TitleHeaderFFStyle.WrapText = true;

            HSSFCellStyle headStyleFF = (HSSFCellStyle)book.CreateCellStyle();
            headStyleFF.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyleFF.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

            // Weekend date headers use this style: wrapped text for the two-line label, a solid
            // fill from palette index 40 and thin borders on all four sides.
            HSSFCellStyle headStyleFF2 = (HSSFCellStyle)book.CreateCellStyle();
            headStyleFF2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyleFF2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyleFF2.WrapText = true;
            headStyleFF2.FillForegroundColor = 40;
            headStyleFF2.FillPattern = FillPattern.SolidForeground;
            headStyleFF2.BorderBottom = BorderStyle.Thin;
            headStyleFF2.BorderLeft = BorderStyle.Thin;
            headStyleFF2.BorderRight = BorderStyle.Thin;
            headStyleFF2.BorderTop = BorderStyle.Thin;

            // Each colour style takes its fill from AttendanceColorConfig.Single.ColorDic at a
            // power-of-two key, and each gets its own palette slot through the index passed to
            // GetXLColor, 0 to 11. Later styles therefore do not overwrite earlier colours. Every
            // key used here must be present in ColorDic.
            var tmpColorObj = AttendanceColorConfig.Single.ColorDic[0].Color.Color;
            HSSFCellStyle headStyle_1 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_1.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_1.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            // The configured colour's R, G and B become a System.Drawing.Color. GetXLColor writes
            // it into the workbook palette and returns the palette index that FillForegroundColor
            // stores.
            headStyle_1.FillForegroundColor = GetXLColor(book, 0, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_1.FillPattern = FillPattern.SolidForeground;
            headStyle_1.BorderBottom = BorderStyle.Thin;
            headStyle_1.BorderLeft = BorderStyle.Thin;
            headStyle_1.BorderRight = BorderStyle.Thin;
            headStyle_1.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[1].Color.Color;
            HSSFCellStyle headStyle_12 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_12.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_12.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_12.FillForegroundColor = GetXLColor(book, 1, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_12.FillPattern = FillPattern.SolidForeground;
            headStyle_12.BorderBottom = BorderStyle.Thin;
            headStyle_12.BorderLeft = BorderStyle.Thin;
            headStyle_12.BorderRight = BorderStyle.Thin;
            headStyle_12.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[2].Color.Color;
            HSSFCellStyle headStyle_2 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_2.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_2.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_2.FillForegroundColor = GetXLColor(book, 2, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_2.FillPattern = FillPattern.SolidForeground;
            headStyle_2.BorderBottom = BorderStyle.Thin;
            headStyle_2.BorderLeft = BorderStyle.Thin;
            headStyle_2.BorderRight = BorderStyle.Thin;
            headStyle_2.BorderTop = BorderStyle.Thin;

            // ColorDic key 4 goes to GetXLColor index 3. The index follows the key's position in
            // the sequence 0, 1, 2, 4, 8, and so on, so keys 2, 4 and 8 map to indices 2, 3 and 4.
            tmpColorObj = AttendanceColorConfig.Single.ColorDic[4].Color.Color;
            HSSFCellStyle headStyle_3 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_3.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_3.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_3.FillForegroundColor = GetXLColor(book, 3, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_3.FillPattern = FillPattern.SolidForeground;
            headStyle_3.BorderBottom = BorderStyle.Thin;
            headStyle_3.BorderLeft = BorderStyle.Thin;
            headStyle_3.BorderRight = BorderStyle.Thin;
            headStyle_3.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[8].Color.Color;
            HSSFCellStyle headStyle_4 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_4.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_4.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_4.FillForegroundColor = GetXLColor(book, 4, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_4.FillPattern = FillPattern.SolidForeground;
            headStyle_4.BorderBottom = BorderStyle.Thin;
            headStyle_4.BorderLeft = BorderStyle.Thin;
            headStyle_4.BorderRight = BorderStyle.Thin;
            headStyle_4.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[16].Color.Color;
            HSSFCellStyle headStyle_5 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_5.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_5.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_5.FillForegroundColor = GetXLColor(book, 5, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_5.FillPattern = FillPattern.SolidForeground;
            headStyle_5.BorderBottom = BorderStyle.Thin;
            headStyle_5.BorderLeft = BorderStyle.Thin;
            headStyle_5.BorderRight = BorderStyle.Thin;
            headStyle_5.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[32].Color.Color;
            HSSFCellStyle headStyle_6 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_6.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_6.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_6.FillForegroundColor = GetXLColor(book, 6, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_6.FillPattern = FillPattern.SolidForeground;
            headStyle_6.BorderBottom = BorderStyle.Thin;
            headStyle_6.BorderLeft = BorderStyle.Thin;
            headStyle_6.BorderRight = BorderStyle.Thin;
            headStyle_6.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[64].Color.Color;
            HSSFCellStyle headStyle_7 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_7.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_7.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_7.FillForegroundColor = GetXLColor(book, 7, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_7.FillPattern = FillPattern.SolidForeground;
            headStyle_7.BorderBottom = BorderStyle.Thin;
            headStyle_7.BorderLeft = BorderStyle.Thin;
            headStyle_7.BorderRight = BorderStyle.Thin;
            headStyle_7.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[128].Color.Color;
            HSSFCellStyle headStyle_8 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_8.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_8.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_8.FillForegroundColor = GetXLColor(book, 8, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_8.FillPattern = FillPattern.SolidForeground;
            headStyle_8.BorderBottom = BorderStyle.Thin;
            headStyle_8.BorderLeft = BorderStyle.Thin;
            headStyle_8.BorderRight = BorderStyle.Thin;
            headStyle_8.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[256].Color.Color;
            HSSFCellStyle headStyle_9 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_9.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_9.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_9.FillForegroundColor = GetXLColor(book, 9, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_9.FillPattern = FillPattern.SolidForeground;
            headStyle_9.BorderBottom = BorderStyle.Thin;
            headStyle_9.BorderLeft = BorderStyle.Thin;
            headStyle_9.BorderRight = BorderStyle.Thin;
            headStyle_9.BorderTop = BorderStyle.Thin;


            tmpColorObj = AttendanceColorConfig.Single.ColorDic[512].Color.Color;
            HSSFCellStyle headStyle_10 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_10.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_10.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_10.FillForegroundColor = GetXLColor(book, 10, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_10.FillPattern = FillPattern.SolidForeground;
            headStyle_10.BorderBottom = BorderStyle.Thin;
            headStyle_10.BorderLeft = BorderStyle.Thin;
            headStyle_10.BorderRight = BorderStyle.Thin;
            headStyle_10.BorderTop = BorderStyle.Thin;

            tmpColorObj = AttendanceColorConfig.Single.ColorDic[1024].Color.Color;
            HSSFCellStyle headStyle_11 = (HSSFCellStyle)book.CreateCellStyle();
            headStyle_11.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
            headStyle_11.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            headStyle_11.FillForegroundColor = GetXLColor(book, 11, System.Drawing.Color.FromArgb((int)tmpColorObj.R, tmpColorObj.G, tmpColorObj.B));
            headStyle_11.FillPattern = FillPattern.SolidForeground;
            headStyle_11.BorderBottom = BorderStyle.Thin;
            headStyle_11.BorderLeft = BorderStyle.Thin;
            headStyle_11.BorderRight = BorderStyle.Thin;
            headStyle_11.BorderTop = BorderStyle.Thin;

            // This 20-point bold font belongs to headerStyle, the centred month title in row 0.
            HSSFFont titleFont = (HSSFFont)book.CreateFont();
            titleFont.FontHeightInPoints = 20;
            titleFont.Boldweight = 700;
            headerStyle.SetFont(titleFont);

            // A Boldweight of 300 is below the normal weight of 400. cellFont is used by
            // headStyleFF, the plain style for fixed data cells, summary totals and any clock cell
            // whose flags match no colour.
            HSSFFont cellFont = (HSSFFont)book.CreateFont();
            cellFont.FontHeightInPoints = 10;
            cellFont.Boldweight = 300;
            headStyleFF.SetFont(cellFont);

            HSSFFont dayFont = (HSSFFont)book.CreateFont();
            dayFont.FontHeightInPoints = 10;
            dayFont.Boldweight = 300;
            TitleHeaderFFStyle.SetFont(dayFont);

            //附注说明样式
            HSSFCellStyle remarkStyle = (HSSFCellStyle)book.CreateCellStyle();
            remarkStyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Left;
            remarkStyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;
            HSSFFont remarkFont = (HSSFFont)book.CreateFont();
            remarkFont.FontHeightInPoints = 12;
            remarkFont.Boldweight = 700;
            remarkStyle.SetFont(remarkFont);

            // Runs once per person, in the order outDic enumerates. The header block is drawn
            // before the first person, and again whenever rowIndex equals 65535; in that case a
            // new sheet is created first.
            foreach (var record in outDic)
            {
                // Resetting colIndex restarts the slot numbering in column 4 at 1 for each person.
                colIndex = 1;
                if (rowIndex == 65535 || rowIndex == 0)
                {
                    if (rowIndex != 0)
                    {
                        sheet = (HSSFSheet)book.CreateSheet();
                    }

                    #region 标题行
                    // The three title rows are written only when strHeaderText is not blank. Their
                    // text comes from beginTime, endTime and totalCount, not from strHeaderText.
                    if (!string.IsNullOrWhiteSpace(strHeaderText))
                    {
                        HSSFRow polkadotRow = (HSSFRow)sheet.CreateRow(0);
                        polkadotRow.HeightInPoints = 25;
                        // Formatting Year and Month with string.Format adds no zero padding, so a
                        // month of 4 appears as 4, not 04, ahead of the Comm_Key2899 text.
                        polkadotRow.CreateCell(0).SetCellValue(string.Format("{0}-{1} {2}", beginTime.Year, beginTime.Month, LanguageManager.GetString(CommKey.Comm_Key2899)));
                        polkadotRow.GetCell(0).CellStyle = headerStyle;
                        // CellRangeAddress takes first row, last row, first column and last
                        // column, so this merges row 0 across columns 0 to 50.
                        sheet.AddMergedRegion(new CellRangeAddress(0, 0, 0, 50));
                    }

                    if (!string.IsNullOrWhiteSpace(strHeaderText))
                    {
                        HSSFRow TimespanRow = (HSSFRow)sheet.CreateRow(1);
                        TimespanRow.HeightInPoints = 25;
                        // The date range uses yyyy-MM-dd with the Comm_Key2900 label first,
                        // because argument 2 is placed before arguments 0 and 1 in the format
                        // string.
                        TimespanRow.CreateCell(0).SetCellValue(string.Format("{2}{0} - {1}", beginTime.ToString("yyyy-MM-dd"), endTime.ToString("yyyy-MM-dd"), LanguageManager.GetString(CommKey.Comm_Key2900)));//日期区间:
                        TimespanRow.GetCell(0).CellStyle = TitleStyle2;
                        sheet.AddMergedRegion(new CellRangeAddress(1, 1, 0, 50));
                    }
                    if (!string.IsNullOrWhiteSpace(strHeaderText))
                    {
                        HSSFRow dateRow = (HSSFRow)sheet.CreateRow(2);
                        dateRow.HeightInPoints = 25;
                        // Shows totalCount between the Comm_Key2901 and Comm_Key894 texts. For
                        // example, a first person with 22 non-holiday records gives 22 here.
                        dateRow.CreateCell(0).SetCellValue(string.Format("{0}{1} {2}", LanguageManager.GetString(CommKey.Comm_Key2901), totalCount, LanguageManager.GetString(CommKey.Comm_Key894)));//应出勤:
                        dateRow.GetCell(0).CellStyle = TitleStyle3;
                        sheet.AddMergedRegion(new CellRangeAddress(2, 2, 0, 50));
                    }
                    // Rows 3, 4 and 5 carry the three header levels: fixed labels in columns 0 to
                    // 4, then the day columns, then the summary labels from column 5 +
                    // dayInterval.
                    HSSFRow dataRow4 = (HSSFRow)sheet.CreateRow(3);//第一行
                    HSSFRow dataRow5 = (HSSFRow)sheet.CreateRow(3);
                    HSSFRow dataRow6 = (HSSFRow)sheet.CreateRow(4);//第二行
                    HSSFRow dataRow7 = (HSSFRow)sheet.CreateRow(4);
                    HSSFRow dataRow8 = (HSSFRow)sheet.CreateRow(5);//第三行
                    HSSFRow dataRow9 = (HSSFRow)sheet.CreateRow(5);

                    dataRow4.CreateCell(0).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key425));
                    dataRow4.GetCell(0).CellStyle = TitleHeaderStyle;
                    // SetColumnWidth counts in units of 1/256 of a character width, so 256 * 8
                    // makes column 0 eight characters wide.
                    sheet.SetColumnWidth(0, 256 * 8);
                    // Each of columns 0 to 4 is merged down rows 3 to 5, so each fixed label spans
                    // all three header levels.
                    sheet.AddMergedRegion(new CellRangeAddress(3, 5, 0, 0));

                    dataRow4.CreateCell(1).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key88));
                    dataRow4.GetCell(1).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(1, 256 * 15);
                    sheet.AddMergedRegion(new CellRangeAddress(3, 5, 1, 1));

                    dataRow4.CreateCell(2).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key1791));
                    dataRow4.GetCell(2).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(2, 256 * 13);
                    sheet.AddMergedRegion(new CellRangeAddress(3, 5, 2, 2));

                    dataRow4.CreateCell(3).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key66));
                    dataRow4.GetCell(3).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(3, 256 * 13);
                    sheet.AddMergedRegion(new CellRangeAddress(3, 5, 3, 3));

                    dataRow4.CreateCell(4).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key1061));
                    dataRow4.GetCell(4).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(4, 256 * 8);
                    sheet.AddMergedRegion(new CellRangeAddress(3, 5, 4, 4));
                    // With colIndex still 1, this merges row 3 from column 5 to dayInterval + 4,
                    // the span of the day columns. For a dayInterval of 31, that is columns 5 to
                    // 35.
                    sheet.AddMergedRegion(new CellRangeAddress(3, 3, colIndex + 4, dayInterval + 4));

                    // The year-month label over the day columns comes from beginTime only, so a
                    // range that crosses a month boundary is still labelled with the first month.
                    dataRow6.CreateCell(5).SetCellValue(string.Format("{0}-{1}", beginTime.Year, beginTime.Month));//日期
                    dataRow6.GetCell(5).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(5, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(4, 4, 5, dayInterval + 4));


                    //日期行

                    int tmpWeekDay = 1;
                    // Writes one header per day in row 5. Column 4 + tmpWeekDay is 5 for beginTime
                    // and advances one column per day. The number of loop passes equals
                    // dayInterval, because both count the whole days from beginTime up to endTime,
                    // plus one.
                    DateTime tmpDate = beginTime;
                    while (tmpDate <= endTime)
                    {
                        var dayOfWeek = tmpDate.DayOfWeek;
                        // CommHelper.WeekToChineseV2 supplies the weekday text. The cell shows the
                        // day of the month and that text on two lines, split by a newline that the
                        // wrapping styles display.
                        string dateStr = CommHelper.WeekToChineseV2(dayOfWeek);
                        dataRow8.CreateCell(4 + tmpWeekDay).SetCellValue(string.Format("{0}\n{1}", tmpDate.Day, dateStr));
                        // Saturday and Sunday columns get the filled, bordered weekend style.
                        // Other days get the plain wrapped style.
                        dataRow8.GetCell(4 + tmpWeekDay).CellStyle = (dayOfWeek == DayOfWeek.Saturday) || (dayOfWeek == DayOfWeek.Sunday) ? headStyleFF2 : TitleHeaderFFStyle;
                        sheet.SetColumnWidth(4 + tmpWeekDay, 256 * 9);
                        tmpDate = tmpDate.AddDays(1);
                        tmpWeekDay++;
                    }



                    // Summary headers start right after the last day column, at 5 + dayInterval.
                    // Rows 3 and 4 each merge fifteen columns there, from 5 + dayInterval to 19 +
                    // dayInterval.
                    dataRow5.CreateCell(5 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2909));
                    dataRow5.GetCell(5 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(5 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(3, 3, 5 + dayInterval, 5 + dayInterval + 14));

                    dataRow7.CreateCell(5 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2910));
                    dataRow7.GetCell(5 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(5 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(4, 4, 5 + dayInterval, 5 + dayInterval + 14));

                    dataRow9.CreateCell(5 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2911));
                    dataRow9.GetCell(5 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(5 + dayInterval, 256 * 10);
                    // Row 5 gives each summary column its own label, Comm_Key2911 through
                    // Comm_Key2925. These fifteen labels line up with the fifteen totals written
                    // for each person below.
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 5 + dayInterval, 5 + dayInterval));

                    dataRow9.CreateCell(6 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2912));
                    dataRow9.GetCell(6 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(6 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 6 + dayInterval, 6 + dayInterval));


                    dataRow9.CreateCell(7 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2913));
                    dataRow9.GetCell(7 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(7 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 7 + dayInterval, 7 + dayInterval));


                    dataRow9.CreateCell(8 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2914));
                    dataRow9.GetCell(8 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(8 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 8 + dayInterval, 8 + dayInterval));


                    dataRow9.CreateCell(9 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2915));
                    dataRow9.GetCell(9 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(9 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 9 + dayInterval, 9 + dayInterval));


                    dataRow9.CreateCell(10 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2916));
                    dataRow9.GetCell(10 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(10 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 10 + dayInterval, 10 + dayInterval));


                    dataRow9.CreateCell(11 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2917));
                    dataRow9.GetCell(11 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(11 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 11 + dayInterval, 11 + dayInterval));


                    dataRow9.CreateCell(12 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2918));
                    dataRow9.GetCell(12 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(12 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 12 + dayInterval, 12 + dayInterval));


                    dataRow9.CreateCell(13 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2919));
                    dataRow9.GetCell(13 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(13 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 13 + dayInterval, 13 + dayInterval));


                    dataRow9.CreateCell(14 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2920));
                    dataRow9.GetCell(14 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(14 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 14 + dayInterval, 14 + dayInterval));


                    dataRow9.CreateCell(15 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2921));
                    dataRow9.GetCell(15 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(15 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 15 + dayInterval, 15 + dayInterval));


                    dataRow9.CreateCell(16 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2922));
                    dataRow9.GetCell(16 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(16 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 16 + dayInterval, 16 + dayInterval));


                    dataRow9.CreateCell(17 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2923));
                    dataRow9.GetCell(17 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(17 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 17 + dayInterval, 17 + dayInterval));


                    dataRow9.CreateCell(18 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2924));
                    dataRow9.GetCell(18 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(18 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 18 + dayInterval, 18 + dayInterval));

                    dataRow9.CreateCell(19 + dayInterval).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2925));
                    dataRow9.GetCell(19 + dayInterval).CellStyle = TitleHeaderStyle;
                    sheet.SetColumnWidth(19 + dayInterval, 256 * 10);
                    sheet.AddMergedRegion(new CellRangeAddress(5, 5, 19 + dayInterval, 19 + dayInterval));

                    // Data starts at row 6, below the header rows. Without header text it starts
                    // at row 1.
                    rowIndex = string.IsNullOrWhiteSpace(strHeaderText) ? 1 : 6;
                    #endregion
                }

                // A block is twice as tall as the largest shift-slot count among this person's
                // days. With two slots, the person takes four rows, one each for the first
                // clock-in, first clock-out, second clock-in and second clock-out.
                int recordMaxCount = record.Value.Max(c => c.ClassesObj.TimeList.Count) * 2;

                List<HSSFRow> rowList = new List<HSSFRow>();
                // dataRow is the first row of the block, and rowList holds the other
                // recordMaxCount - 1 rows, so rowList[0] is the block's second row.
                var dataRow = (HSSFRow)sheet.CreateRow(rowIndex);
                for (int i = 1; i < recordMaxCount; i++)
                {
                    rowList.Add((HSSFRow)sheet.CreateRow(rowIndex + i));
                }
                dataRow.CreateCell(0).SetCellValue(textIndex.ToString());
                dataRow.GetCell(0).CellStyle = headStyleFF;
                // The serial number, department, personnel code and name are each merged down the
                // whole block, from rowIndex to rowIndex + recordMaxCount - 1.
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, 0, 0));

                if (tmpDep != record.Value[0].Department)
                {
                    tmpDep = record.Value[0].Department;
                }
                dataRow.CreateCell(1).SetCellValue(record.Value[0].Department);
                dataRow.GetCell(1).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, 1, 1));

                dataRow.CreateCell(2).SetCellValue(record.Value[0].CurrentPersonnel.PCode);
                dataRow.GetCell(2).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, 2, 2));

                dataRow.CreateCell(3).SetCellValue(record.Value[0].CurrentPersonnel.Name);
                dataRow.GetCell(3).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, 3, 3));

                // Column 4 labels each row of the block. The first row gets Comm_Key803 when the
                // block has more than two rows, and Comm_Key2907 otherwise.
                dataRow.CreateCell(4).SetCellValue(recordMaxCount > 2 ? LanguageManager.GetString(CommKey.Comm_Key803) : LanguageManager.GetString(CommKey.Comm_Key2907));
                dataRow.GetCell(4).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 4, 4));
                // The other rows alternate. An odd i uses Comm_Key2908 with colIndex and then
                // increments it; an even i uses Comm_Key2907 with the new colIndex. For four rows:
                // i = 1 gives 2908 with 1, i = 2 gives 2907 with 2, and i = 3 gives 2908 with 2.
                for (int i = 1; i < recordMaxCount; i++)
                {
                    string dateText = string.Empty;
                    if (i % 2 == 0)
                    {
                        dateText = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key2907), colIndex);
                    }
                    else
                    {
                        dateText = string.Format("{0}{1}", LanguageManager.GetString(CommKey.Comm_Key2908), colIndex);
                        colIndex++;
                    }
                    // A two-row block drops the number and uses plain Comm_Key2908 for its second
                    // row.
                    if (recordMaxCount == 2)
                    {
                        dateText = LanguageManager.GetString(CommKey.Comm_Key2908);
                    }
                    rowList[i - 1].CreateCell(4).SetCellValue(dateText);
                    rowList[i - 1].GetCell(4).CellStyle = headStyleFF;
                    sheet.AddMergedRegion(new CellRangeAddress(rowIndex + i, rowIndex + i, 4, 4));
                }


                // Chooses the fill style for one clock cell from its exception flags, checked in a
                // fixed order: NeglectWork, WorkOvertime, BeLate, LeaveEarly, AskForLeave, Trip,
                // SignCard, NoBrushCard, Recess, CommHoliday, and otherwise the plain style.
                // timeInterval is the shift slot, 0 to 3, and index is the record's position in
                // this person's list.
                Func<AttendanceExceptionType, int, int, HSSFCellStyle> tmpFunc = new Func<AttendanceExceptionType, int, int, HSSFCellStyle>((m_AttendanceExceptionType, timeInterval, index) =>
                {
                    // The late test compares only the time of day of the clock-in with the slot's
                    // OnDutyTime. Any positive difference, such as 09:01 against 09:00, gives the
                    // late colour; an on-time or early clock-in gives the plain style.
                    Func<int, DateTime, HSSFCellStyle> tmpLateFunc = new Func<int, DateTime, HSSFCellStyle>((tmp, dtime) =>
                    {
                        TimeSpan tmpTimeSpan = dtime.TimeOfDay;
                        if ((tmpTimeSpan - record.Value[index].ClassesObj.TimeList[tmp].OnDutyTime.TimeOfDay).TotalMinutes > 0)
                        {
                            return headStyle_4;
                        }
                        return headStyleFF;
                    });
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.NeglectWork) == AttendanceExceptionType.NeglectWork)
                    {
                        return headStyle_2;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.WorkOvertime) == AttendanceExceptionType.WorkOvertime)
                    {
                        return headStyle_3;
                    }
                    // When BeLate is set, slots 0 to 3 always return from this branch with either
                    // the late colour or the plain style, so the flags further down are not
                    // checked for that cell.
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.BeLate) == AttendanceExceptionType.BeLate)
                    {
                        switch (timeInterval)
                        {
                            case 0:
                                return tmpLateFunc(0, record.Value[index].OnDuty1);
                            case 1:
                                return tmpLateFunc(1, record.Value[index].OnDuty2);
                            case 2:
                                return tmpLateFunc(2, record.Value[index].OnDuty3);
                            case 3:
                                return tmpLateFunc(3, record.Value[index].OnDuty4);
                        }
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.LeaveEarly) == AttendanceExceptionType.LeaveEarly)
                    {
                        return headStyle_5;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.AskForLeave) == AttendanceExceptionType.AskForLeave)
                    {
                        return headStyle_6;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.Trip) == AttendanceExceptionType.Trip)
                    {
                        return headStyle_7;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.SignCard) == AttendanceExceptionType.SignCard)
                    {
                        return headStyle_8;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.NoBrushCard) == AttendanceExceptionType.NoBrushCard)
                    {
                        return headStyle_9;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.Recess) == AttendanceExceptionType.Recess)
                    {
                        return headStyle_10;
                    }
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.CommHoliday) == AttendanceExceptionType.CommHoliday)
                    {
                        return headStyle_11;
                    }
                    return headStyleFF;
                });

                // tmpDate2 walks the same days as the header loop, so dayIndex + 5 is the column
                // whose header shows that date.
                DateTime tmpDate2 = beginTime;
                int dayIndex = 0;
                string[] desResultArray;

                #region  循环
                while (tmpDate2 <= endTime)
                {
                    // Days are matched on the full calendar date, so each date header column
                    // lines up with that date's record even across months.
                    var tmpRecord = record.Value.FindIndex(c => c.CreateTime.Date == tmpDate2.Date);
                    // A date with no record for this person leaves its cells uncreated, which
                    // shows as blank cells in that column.
                    if (tmpRecord != -1)
                    {
                        // desResultArray holds one text per clock event of that day's shift, two
                        // per slot. A two-slot shift gives four entries.
                        desResultArray = ConvertToAttendanceDes(record.Value[tmpRecord]);
                        dataRow.CreateCell(dayIndex + 5).SetCellValue(desResultArray[0]);
                        // Slot 1 always fills the first two rows of the block: the on-duty flags
                        // colour the first row and the off-duty flags colour the second.
                        dataRow.GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OnDutyException1, 0, tmpRecord);
                        rowList[0].CreateCell(dayIndex + 5).SetCellValue(desResultArray[1]);
                        rowList[0].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OffDutyException1, 0, tmpRecord);

                        // A later slot is written only when the block has rows for it and this
                        // day's shift has that many slots. A one-slot day inside a two-slot block
                        // leaves the third and fourth rows empty for that date.
                        if (rowList.Count > 2 && desResultArray.Length > 3)
                        {
                            rowList[1].CreateCell(dayIndex + 5).SetCellValue(desResultArray[2]);
                            rowList[1].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OnDutyException2, 1, tmpRecord);

                            rowList[2].CreateCell(dayIndex + 5).SetCellValue(desResultArray[3]);
                            rowList[2].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OffDutyException2, 1, tmpRecord);
                        }

                        // The third slot uses rowList[3] and rowList[4], the fourth and fifth rows
                        // of the block, with timeInterval 2 for the late check.
                        if (rowList.Count > 4 && desResultArray.Length > 5)
                        {
                            rowList[3].CreateCell(dayIndex + 5).SetCellValue(desResultArray[4]);
                            rowList[3].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OnDutyException3, 2, tmpRecord);

                            rowList[4].CreateCell(dayIndex + 5).SetCellValue(desResultArray[5]);
                            rowList[4].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OffDutyException3, 2, tmpRecord);
                        }

                        if (rowList.Count > 6 && desResultArray.Length > 7)
                        {
                            rowList[5].CreateCell(dayIndex + 5).SetCellValue(desResultArray[6]);
                            rowList[5].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OnDutyException4, 3, tmpRecord);

                            rowList[6].CreateCell(dayIndex + 5).SetCellValue(desResultArray[7]);
                            rowList[6].GetCell(dayIndex + 5).CellStyle = tmpFunc(record.Value[tmpRecord].OffDutyException4, 3, tmpRecord);
                        }
                      
                    }
                    tmpDate2 = tmpDate2.AddDays(1);
                    dayIndex++;
                }
                #endregion

                // ConvertToStatisticsDes returns 19 slots. The columns below take them in the
                // order 0, 1, 16, 17, 2, 18, then 3 through 11, so the summary header labels must
                // follow that order.
                string[] tmpResult = ConvertToStatisticsDes(record.Value);


                //合计行

                dataRow.CreateCell(dayInterval + 5).SetCellValue(tmpResult[0]);
                dataRow.GetCell(dayInterval + 5).CellStyle = headStyleFF;
                // Each total is merged down the whole block, so the figure sits beside all of the
                // person's clock rows.
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 5, dayInterval + 5));

                dataRow.CreateCell(dayInterval + 6).SetCellValue(tmpResult[1]);
                dataRow.GetCell(dayInterval + 6).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 6, dayInterval + 6));

                dataRow.CreateCell(dayInterval + 7).SetCellValue(tmpResult[16]);
                dataRow.GetCell(dayInterval + 7).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 7, dayInterval + 7));

                dataRow.CreateCell(dayInterval + 8).SetCellValue(tmpResult[17]);
                dataRow.GetCell(dayInterval + 8).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 8, dayInterval + 8));

                dataRow.CreateCell(dayInterval + 9).SetCellValue(tmpResult[2]);
                dataRow.GetCell(dayInterval + 9).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 9, dayInterval + 9));

                dataRow.CreateCell(dayInterval + 10).SetCellValue(tmpResult[18]);
                dataRow.GetCell(dayInterval + 10).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 10, dayInterval + 10));

                dataRow.CreateCell(dayInterval + 11).SetCellValue(tmpResult[3]);
                dataRow.GetCell(dayInterval + 11).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 11, dayInterval + 11));

                dataRow.CreateCell(dayInterval + 12).SetCellValue(tmpResult[4]);
                dataRow.GetCell(dayInterval + 12).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 12, dayInterval + 12));

                dataRow.CreateCell(dayInterval + 13).SetCellValue(tmpResult[5]);
                dataRow.GetCell(dayInterval + 13).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 13, dayInterval + 13));

                dataRow.CreateCell(dayInterval + 14).SetCellValue(tmpResult[6]);
                dataRow.GetCell(dayInterval + 14).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 14, dayInterval + 14));

                dataRow.CreateCell(dayInterval + 15).SetCellValue(tmpResult[7]);
                dataRow.GetCell(dayInterval + 15).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 15, dayInterval + 15));

                dataRow.CreateCell(dayInterval + 16).SetCellValue(tmpResult[8]);
                dataRow.GetCell(dayInterval + 16).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 16, dayInterval + 16));

                dataRow.CreateCell(dayInterval + 17).SetCellValue(tmpResult[9]);
                dataRow.GetCell(dayInterval + 17).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 17, dayInterval + 17));

                dataRow.CreateCell(dayInterval + 18).SetCellValue(tmpResult[10]);
                dataRow.GetCell(dayInterval + 18).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 18, dayInterval + 18));

                dataRow.CreateCell(dayInterval + 19).SetCellValue(tmpResult[11]);
                dataRow.GetCell(dayInterval + 19).CellStyle = headStyleFF;
                sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex + recordMaxCount - 1, dayInterval + 19, dayInterval + 19));


                // The next person's block starts directly below this one, and the serial number
                // goes up by one.
                rowIndex += recordMaxCount;
                textIndex++;
            }

            #region  附注说明
            // Four remark rows follow the last block. The first two are 30 points high and hold
            // Comm_Key2905 and Comm_Key2906; the last two are empty. Each is merged from column 0
            // to 19 + dayInterval, the last summary column.
            var dataRow1 = (HSSFRow)sheet.CreateRow(rowIndex);
            var dataRow2 = (HSSFRow)sheet.CreateRow(rowIndex + 1);
            var dataRow3 = (HSSFRow)sheet.CreateRow(rowIndex + 2);
            var dataRow10 = (HSSFRow)sheet.CreateRow(rowIndex + 3);
            dataRow1.HeightInPoints = 30;
            dataRow2.HeightInPoints = 30;
            dataRow1.CreateCell(0).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2905));
            dataRow1.GetCell(0).CellStyle = remarkStyle;
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex, rowIndex, 0, 19 + dayInterval));

            dataRow2.CreateCell(0).SetCellValue(LanguageManager.GetString(CommKey.Comm_Key2906));
            dataRow2.GetCell(0).CellStyle = remarkStyle;
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex + 1, rowIndex + 1, 0, 19 + dayInterval));

            dataRow3.CreateCell(0).SetCellValue("");
            dataRow3.GetCell(0).CellStyle = remarkStyle;
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex + 2, rowIndex + 2, 0, 19 + dayInterval));
            dataRow10.CreateCell(0).SetCellValue("");
            dataRow10.GetCell(0).CellStyle = remarkStyle;
            sheet.AddMergedRegion(new CellRangeAddress(rowIndex + 3, rowIndex + 3, 0, 19 + dayInterval));
            #endregion

            // The workbook is written into the stream, which is rewound to position 0. The using
            // block closes the stream on return, so callers take its bytes with ToArray.
            using (MemoryStream ms = new MemoryStream())
            {
                book.Write(ms);
                ms.Flush();
                ms.Position = 0;
                return ms;
            }
        }


        #endregion

        #region private function

        /// <summary>
        /// Turns one day record into display texts, two per shift slot: index 2k holds the clock-in
        /// text of slot k and 2k + 1 the clock-out. Flags are checked in the order Recess,
        /// CommHoliday, then Normal, WorkOvertime, SignCard, BeLate or LeaveEarly (shown as the
        /// clock time), then NeglectWork, Trip and AskForLeave. No match leaves an empty string.
        /// </summary>
        private string[] ConvertToAttendanceDes(AttendanceStatisticsDayRecord record)
        {
            // The length follows the record's own shift, so a two-slot shift gives four entries.
            string[] desArray = new string[record.ClassesObj.TimeList.Count * 2];
            if (record != null)
            {
                Action<AttendanceExceptionType, DateTime, int> action = (m_AttendanceExceptionType, dTime, index) =>
                {
                    string dtDes = string.Empty;
                    if ((m_AttendanceExceptionType & AttendanceExceptionType.Recess) == AttendanceExceptionType.Recess)
                    {
                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3132);
                    }
                    else if ((m_AttendanceExceptionType & AttendanceExceptionType.CommHoliday) == AttendanceExceptionType.CommHoliday)
                    {
                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3133);
                    }
                    else if ((m_AttendanceExceptionType & AttendanceExceptionType.Normal) == AttendanceExceptionType.Normal || (m_AttendanceExceptionType & AttendanceExceptionType.WorkOvertime) == AttendanceExceptionType.WorkOvertime || (m_AttendanceExceptionType & AttendanceExceptionType.SignCard) == AttendanceExceptionType.SignCard || (m_AttendanceExceptionType & AttendanceExceptionType.BeLate) == AttendanceExceptionType.BeLate || (m_AttendanceExceptionType & AttendanceExceptionType.LeaveEarly) == AttendanceExceptionType.LeaveEarly)
                    {
                        // HH:mm is 24-hour time, so a clock-in at 1:05 pm shows as 13:05.
                        dtDes = dTime.ToString("HH:mm");
                    }
                    else if ((m_AttendanceExceptionType & AttendanceExceptionType.NeglectWork) == AttendanceExceptionType.NeglectWork)
                    {
                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3134);
                    }
                    else if ((m_AttendanceExceptionType & AttendanceExceptionType.Trip) == AttendanceExceptionType.Trip)
                    {
                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3135);
                    }
                    else if ((m_AttendanceExceptionType & AttendanceExceptionType.AskForLeave) == AttendanceExceptionType.AskForLeave)
                    {
                        // Leave text comes from the leave detail whose Index is 0, so each leave
                        // slot of the day shows that detail's type. A type not in the switch, or
                        // no such detail, leaves the text empty.
                        if (record.AskForLeaveDetailedList != null && record.AskForLeaveDetailedList.Count > 0)
                        {
                            var tmpItemObj = record.AskForLeaveDetailedList.Find(c => c.Index == 0);
                            if (tmpItemObj != null)
                            {
                                switch (tmpItemObj.Type)
                                {
                                    case AskForLeaveType.SickLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3136);
                                        break;
                                    case AskForLeaveType.MarriageLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3137);
                                        break;
                                    case AskForLeaveType.MaternityLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3138);
                                        break;
                                    case AskForLeaveType.AccompanyMaternityLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3140);
                                        break;
                                    case AskForLeaveType.BereavementLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3141);
                                        break;
                                    case AskForLeaveType.YearLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3142);
                                        break;
                                    case AskForLeaveType.PaidLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3143);
                                        break;
                                    case AskForLeaveType.Injury:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3144);
                                        break;
                                    case AskForLeaveType.TakeWorkingDaysOff:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3145);
                                        break;
                                    case AskForLeaveType.CasualLeave:
                                        dtDes = LanguageManager.GetString(CommKey.Comm_Key3146);
                                        break;
                                }
                            }

                        }
                    }
                    // The action writes by position, so each call fills exactly one entry of
                    // desArray.
                    desArray[index] = dtDes;
                };
                // Only slot counts 1 to 4 are filled. Any other count leaves all entries null.
                if (record.ClassesObj.TimeList.Count == 1)
                {
                    action(record.OnDutyException1, record.OnDuty1, 0);
                    action(record.OffDutyException1, record.OffDuty1, 1);
                }
                else if (record.ClassesObj.TimeList.Count == 2)
                {
                    action(record.OnDutyException1, record.OnDuty1, 0);
                    action(record.OffDutyException1, record.OffDuty1, 1);
                    action(record.OnDutyException2, record.OnDuty2, 2);
                    action(record.OffDutyException2, record.OffDuty2, 3);
                }
                else if (record.ClassesObj.TimeList.Count == 3)
                {
                    action(record.OnDutyException1, record.OnDuty1, 0);
                    action(record.OffDutyException1, record.OffDuty1, 1);
                    action(record.OnDutyException2, record.OnDuty2, 2);
                    action(record.OffDutyException2, record.OffDuty2, 3);
                    action(record.OnDutyException3, record.OnDuty3, 4);
                    action(record.OffDutyException3, record.OffDuty3, 5);
                }
                else if (record.ClassesObj.TimeList.Count == 4)
                {
                    action(record.OnDutyException1, record.OnDuty1, 0);
                    action(record.OffDutyException1, record.OffDuty1, 1);
                    action(record.OnDutyException2, record.OnDuty2, 2);
                    action(record.OffDutyException2, record.OffDuty2, 3);
                    action(record.OnDutyException3, record.OnDuty3, 4);
                    action(record.OffDutyException3, record.OffDuty3, 5);
                    action(record.OnDutyException4, record.OnDuty4, 6);
                    action(record.OffDutyException4, record.OffDuty4, 7);
                }
            }
            return desArray;
        }

        /// <summary>
        /// Sums one person's day records into 19 text slots: 0 working days, 1 BeLateNum, 2
        /// LeaveEarlyNum, 5 TripNum, 6 NeglectWorkDay, 16 BelateTime10, 17 BelateTime30 and 18
        /// overtime. Slots 3, 4, 7, 8 and 10 to 15 hold leave time by leave type.
        /// </summary>
        private string[] ConvertToStatisticsDes(List<AttendanceStatisticsDayRecord> recordList)
        {
            string[] tmpResultArray = new string[19];
            double[] tmpArray = new double[19];
            double tmpOverTimeFirst = 0;
            double tmpOverTimeSecond = 0;
            foreach (var record in recordList)
            {
                tmpArray[0] += record.WorkingDays;
                tmpArray[1] += record.BeLateNum;
                tmpArray[2] += record.LeaveEarlyNum;
                tmpArray[6] += record.NeglectWorkDay;
                tmpArray[5] += record.TripNum;
                tmpArray[16] += record.BelateTime10;
                tmpArray[17] += record.BelateTime30;

                // Overtime is totalled separately because slot 18 combines the count and the time
                // into one text.
                tmpOverTimeFirst += record.WorkOvertimeNum;
                tmpOverTimeSecond += record.WorkOvertimeTime;
                // A day's whole AskForLeaveTime is added under the type of its Index 0 leave
                // detail. Days without such a detail add no leave time.
                if (record.AskForLeaveDetailedList != null && record.AskForLeaveDetailedList.Count > 0)
                {
                    var tmpItemObj = record.AskForLeaveDetailedList.Find(c => c.Index == 0);
                    if (tmpItemObj != null)
                    {
                        switch (tmpItemObj.Type)
                        {
                            case AskForLeaveType.SickLeave:
                                tmpArray[3] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.MarriageLeave:
                                tmpArray[4] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.CasualLeave:
                                tmpArray[7] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.MaternityLeave:
                                tmpArray[8] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.AccompanyMaternityLeave:
                                tmpArray[10] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.BereavementLeave:
                                tmpArray[11] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.YearLeave:
                                tmpArray[12] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.PaidLeave:
                                tmpArray[13] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.Injury:
                                tmpArray[14] += record.AskForLeaveTime;
                                break;
                            case AskForLeaveType.TakeWorkingDaysOff:
                                tmpArray[15] += record.AskForLeaveTime;
                                break;
                        }
                    }
                }
            }
            // Converts slots 0 to 17. Only positive totals become text through double.ToString, so
            // 21.5 working days gives 21.5; zero or negative totals leave the slot null.
            for (int i = 0; i < tmpArray.Length - 1; i++)
            {
                if (tmpArray[i] > 0)
                {
                    tmpResultArray[i] = tmpArray[i] > 0 ? tmpArray[i].ToString() : string.Empty;
                }
            }
            // Overtime is shown as count/hours: the WorkOvertimeTime total is divided by 60 and
            // rounded to one decimal. Three overtimes totalling 150 give 3/2.5. With no overtime
            // count, the slot is an empty string.
            tmpResultArray[18] = tmpOverTimeFirst > 0 ? string.Format("{0}/{1}", tmpOverTimeFirst, Math.Round(tmpOverTimeSecond / 60, 1)) : string.Empty;
            return tmpResultArray;
        }

        /// <summary>
        /// Writes the given RGB into the workbook's custom palette at a fixed slot chosen by index,
        /// and returns that slot's palette index for use as a fill colour. Indices 0 to 11 map to
        /// different slots; any other index leaves the slot at 0. Overwriting a slot changes that
        /// colour for every cell in the workbook that uses the same palette index.
        /// </summary>
        private short GetXLColor(HSSFWorkbook workbook, int index, System.Drawing.Color SystemColour)
        {

            HSSFPalette XlPalette = workbook.GetCustomPalette();

            HSSFColor XlColour = XlPalette.FindColor(SystemColour.R, SystemColour.G, SystemColour.B);

            short newColour = 0;
            switch (index)
            {
                case 0:
                    newColour = 49;
                    break;
                case 1:
                    newColour = 64;
                    break;
                case 2:
                    newColour = 56;
                    break;
                case 3:
                    newColour = 12;
                    break;
                case 4:
                    newColour = 54;
                    break;
                case 5:
                    newColour = 11;
                    break;
                case 6:
                    newColour = 60;
                    break;
                case 7:
                    newColour = 29;
                    break;
                case 8:
                    newColour = 24;
                    break;
                case 9:
                    newColour = 18;
                    break;
                case 10:
                    newColour = 58;
                    break;
                case 11:
                    newColour = 16;
                    break;
            }
            // SetColorAtIndex replaces the palette entry in place. GetColor then reads the entry
            // back to get the index to return.
            XlPalette.SetColorAtIndex(
                newColour,
                SystemColour.R,
                SystemColour.G,
                SystemColour.B
            );
            XlColour = XlPalette.GetColor(newColour);

            // If the palette has no colour at that slot, short.MinValue is returned and becomes
            // the style's fill index.
            if (XlColour != null)
                return XlColour.Indexed;

            return short.MinValue;
        }


        #endregion


        /// <summary>
        /// Only closes the window. It does nothing to stop an export whose query callback is still
        /// pending.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
