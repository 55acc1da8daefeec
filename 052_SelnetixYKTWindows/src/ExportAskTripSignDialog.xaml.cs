/*
 * Exports leave, trip or sign-card records to an .xls file. The constructor fixes the record type
 * and sets a localized title, and the Export button picks one of three export methods by that
 * type. Each method asks for a file path, builds a DataTable with localized headers, and adds one
 * row per record while advancing progressBar and ProgressDescript. It then writes the table with
 * NPOIHelper.ExportDTtoExcel. ExportEnabled is cleared for the duration and restored afterwards.
 * On success a message is shown whose callback closes the dialog; on failure the exception text is
 * shown and the dialog stays open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Windows.Helper;
using Forms =  System.Windows.Forms;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ExportAskTripSignDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportAskTripSignDialog : BasePopupWindow
    {
        /// <summary>
        /// Every record in recordList must really be of the class that matches type, because each
        /// export loop casts every element to it; a mismatch throws InvalidCastException. A type
        /// outside the three cases leaves Title unchanged.
        /// </summary>
        public ExportAskTripSignDialog(AttendanceSignCardType type, List<BaseTagRecord> recordList)
        {
            InitializeComponent();
            BaseTagRecordList = recordList;
            CurrentType = type;
            ExcelObject = new Selnetix.Comm.ExcelHelper();
            switch (type)
            {
                case AttendanceSignCardType.AskForLeave:
                    Title = LanguageManager.GetString(CommKey.Comm_Key2987);
                    break;
                case AttendanceSignCardType.Trip:
                    Title = LanguageManager.GetString(CommKey.Comm_Key2988);
                    break;
                case AttendanceSignCardType.SignCard:
                    Title = LanguageManager.GetString(CommKey.Comm_Key2989);
                    break;
            }
        }

        public ExcelHelper ExcelObject { get; set; }
        public BaseViewNode CurrentNode { get; set; }
        public List<BaseTagRecord> BaseTagRecordList { get; set; }
        public AttendanceSignCardType CurrentType { get; set; }

        #region DependencyProperty
        /// <summary>
        /// Holds the status text, which steps from a start message, to per-row counts, to a final
        /// success or failure message.
        /// </summary>
        public static readonly DependencyProperty ProgressDescriptProperty =
            DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ExportAskTripSignDialog), new PropertyMetadata(string.Empty));

        public string ProgressDescript
        {
            get { return (string)GetValue(ProgressDescriptProperty); }
            set { SetValue(ProgressDescriptProperty, value); }
        }

        public static readonly DependencyProperty ProgressValueProperty =
            DependencyProperty.Register("ProgressValue", typeof(double), typeof(ExportAskTripSignDialog), new PropertyMetadata((double)0));

        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        /// <summary>
        /// Starts true and is set to false only while an export method is writing rows and the
        /// file.
        /// </summary>
        public static readonly DependencyProperty ExportEnabledProperty =
            DependencyProperty.Register("ExportEnabled", typeof(bool), typeof(ExportAskTripSignDialog), new PropertyMetadata(true));

        public bool ExportEnabled
        {
            get { return (bool)GetValue(ExportEnabledProperty); }
            set { SetValue(ExportEnabledProperty, value); }
        } 
        #endregion

        /// <summary>
        /// Any type other than the three listed does nothing when Export is clicked.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            switch (CurrentType)
            {
                case AttendanceSignCardType.AskForLeave:
                    ExportAskForLeave();
                    break;
                case AttendanceSignCardType.Trip:
                    ExportTrip();
                    break;
                case AttendanceSignCardType.SignCard:
                    ExportSign();
                    break;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }


        /// <summary>
        /// Returns without showing a dialog when the list is null or empty, and does nothing if the
        /// user cancels the save dialog. The table has nine columns, and each row supplies its
        /// values in that same order.
        /// </summary>
        private void ExportAskForLeave()
        {
            if (BaseTagRecordList != null && BaseTagRecordList.Count > 0)
            {
                Forms.SaveFileDialog sfd = new Forms.SaveFileDialog();
                // The filter offers only .xls files, which is the format written below.
                sfd.Filter = "xls Files(*.xls)|*.xls";
                if (sfd.ShowDialog() == Forms.DialogResult.OK)
                {
                    ExportEnabled = false;
                    progressBar.Minimum = 0;
                    int index = 0;
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key3255);
                    DataTable dt = new DataTable();
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key861));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key188));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key189));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key862));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key3256));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key863));
                    // Maximum equals the record count and Value is set to the 1-based row number,
                    // so the bar is full on the last row; with 4 records Value goes 1, 2, 3, 4 out
                    // of 4.
                    progressBar.Maximum = BaseTagRecordList.Count;

                    // The explicit element type makes foreach cast each BaseTagRecord to
                    // AskForLeaveRecord.
                    foreach (AskForLeaveRecord rcd in BaseTagRecordList)
                    {
                        // Pre-incrementing means the first row is numbered 1; the same number
                        // feeds the status text, the bar and the first column.
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                        progressBar.Value = index;
                        // rcd.Type is passed to GetString, so the exported type is localized text.
                        // Times use a 24-hour yyyy-MM-dd HH:mm:ss format.
                        dt.Rows.Add(index, rcd.Name, rcd.Department, LanguageManager.GetString(rcd.Type), rcd.BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.TimeDuration, rcd.Cause);
                    }
                    ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
                    DataSet set = new DataSet();
                    set.Tables.Add(dt);
                    try
                    {
                        // The file goes to the path chosen in the save dialog. Any exception
                        // thrown while writing lands in the catch below.
                        NPOIHelper.ExportDTtoExcel(dt, null, sfd.FileName);
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                        // The dialog closes through the message box callback, whichever button
                        // dismisses it.
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1887), new Action<DialogResultEx>((dialogResult) =>
                        {
                            Close();
                        }));
                    }
                    catch (Exception ex)
                    {
                        // The dialog is left open, so the user can pick another path and export
                        // again.
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                    }
                    // This runs after both the success path and the failure path, so the Export
                    // button is enabled again either way.
                    ExportEnabled = true;
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the leave export, but each element is cast to TripRecord and
        /// there is no type column, which gives eight columns.
        /// </summary>
        private void ExportTrip()
        {
            if (BaseTagRecordList != null && BaseTagRecordList.Count > 0)
            {
                Forms.SaveFileDialog sfd = new Forms.SaveFileDialog();
                sfd.Filter = "xls Files(*.xls)|*.xls";
                if (sfd.ShowDialog() == Forms.DialogResult.OK)
                {
                    ExportEnabled = false;
                    progressBar.Minimum = 0;
                    int index = 0;
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key3257);
                    DataTable dt = new DataTable();
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key188));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key189));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key862));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key3256));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key869));

                    // As with leave records, the bar reaches Maximum exactly on the last row.
                    progressBar.Maximum = BaseTagRecordList.Count;

                    foreach (TripRecord rcd in BaseTagRecordList)
                    {
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                        progressBar.Value = index;
                        // Values follow the eight headers: number, name, department, begin, end,
                        // creation time, duration and cause.
                        dt.Rows.Add(index, rcd.Name, rcd.Department, rcd.BeginTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.EndTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.TimeDuration, rcd.Cause);
                    }
                    ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
                    DataSet set = new DataSet();
                    set.Tables.Add(dt);
                    try
                    {
                        NPOIHelper.ExportDTtoExcel(dt, null, sfd.FileName);
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1887), new Action<DialogResultEx>((dialogResult) =>
                        {
                            Close();
                        }));
                    }
                    catch (Exception ex)
                    {
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                        // The exception message is placed into the localized failure text, and the
                        // dialog stays open for another try.
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                    }
                    // Export is re-enabled after either outcome.
                    ExportEnabled = true;
                }
            }
        }

        /// <summary>
        /// Follows the same flow for sign-card records, cast to SignCardRecord. There are seven
        /// columns: a single sign-card time replaces the begin and end times, and there is no
        /// duration.
        /// </summary>
        private void ExportSign()
        {
            if (BaseTagRecordList != null && BaseTagRecordList.Count > 0)
            {
                Forms.SaveFileDialog sfd = new Forms.SaveFileDialog();
                sfd.Filter = "xls Files(*.xls)|*.xls";
                if (sfd.ShowDialog() == Forms.DialogResult.OK)
                {
                    ExportEnabled = false;
                    progressBar.Minimum = 0;
                    int index = 0;
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key3258);
                    DataTable dt = new DataTable();
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key865));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key866));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key862));
                    dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key867));

                    progressBar.Maximum = BaseTagRecordList.Count;

                    foreach (SignCardRecord rcd in BaseTagRecordList)
                    {
                        ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                        progressBar.Value = index;
                        // The localized type is followed by the sign-card time and then the
                        // creation time, both formatted as yyyy-MM-dd HH:mm:ss.
                        dt.Rows.Add(index, rcd.Name, rcd.Department, LanguageManager.GetString(rcd.Type), rcd.SignCardTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.CreateTime.ToString("yyyy-MM-dd HH:mm:ss"), rcd.Cause);
                    }
                    ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));
                    DataSet set = new DataSet();
                    set.Tables.Add(dt);
                    try
                    {
                        NPOIHelper.ExportDTtoExcel(dt, null, sfd.FileName);
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1887), new Action<DialogResultEx>((dialogResult) =>
                        {
                            Close();
                        }));
                    }
                    catch (Exception ex)
                    {
                        ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                    }
                    // Export is re-enabled whether or not the file was written.
                    ExportEnabled = true;
                }
            }
        }
    }
}
