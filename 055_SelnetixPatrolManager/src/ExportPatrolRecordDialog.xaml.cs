/*
 * Exports a list of patrol records to an .xls file chosen by the user, then closes. Nothing
 * happens until the window's Loaded event fires. The handler asks for a file name, then builds a
 * four-column DataTable with one row per record. The fourth column holds a multi-line text summary
 * of that record's detail entries. The table is written through NPOIHelper, and whether that
 * succeeds or throws, a message box is shown and the window closes once it is dismissed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Comm;
using System.Windows.Controls.Primitives;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using Selnetix.YKT.Windows;
using System.Windows.Threading;
using System.Data;

namespace Selnetix.PatrolManager
{
    /// <summary>
    /// Interaction logic for ExportPatrolRecordDialog.xaml
    /// </summary>
    public partial class ExportPatrolRecordDialog : BasePopupWindow
    {
        #region Dependency Property
        /// <summary>
        /// Dependency properties that back ProgressDescript and ProgressValue, so bound elements
        /// follow changes. They default to an empty string and 0.
        /// </summary>
        public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ExportPatrolRecordDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(double), typeof(ExportPatrolRecordDialog), new PropertyMetadata((double)0));
        #endregion

        #region 构造函数
        /// <summary>
        /// Keeps a reference to the caller's list and does no work here. The export runs in the
        /// Loaded handler, once the window is showing.
        /// </summary>
        public ExportPatrolRecordDialog(List<PatrolBOMRecord> recordList)
            : base()
        {
            InitializeComponent();
            RecordList = recordList;
            this.Loaded += ExportPatrolRecordDialog_Loaded;
        }
        #endregion

        #region Property
        public List<PatrolBOMRecord> RecordList { get; set; }



        public ExcelHelper ExcelObject { get; set; }

        /// <summary>
        /// 进度描述
        /// </summary>
        public string ProgressDescript
        {
            get { return (string)GetValue(ProgressDescriptProperty); }
            set { SetValue(ProgressDescriptProperty, value); }
        }

        /// <summary>
        /// 进度条的进度值
        /// </summary>
        public double ProgressValue
        {
            get { return (double)GetValue(ProgressValueProperty); }
            set { SetValue(ProgressValueProperty, value); }
        }

        #endregion

        #region Event处理
        void ExportPatrolRecordDialog_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribes first so the export runs only once, even if Loaded is raised again when
            // the window re-enters the visual tree.
            this.Loaded -= ExportPatrolRecordDialog_Loaded;


            ExcelObject = new ExcelHelper();            

            System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
            sfd.Filter = "xls file(*.xls)|*.xls";
            // If the save dialog is cancelled, nothing is exported and this window stays open with
            // no message.
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                progressBar.Minimum = 0;
                // The maximum equals the record count, and Value is raised by one per record, so
                // with 5 records the bar ends at 5 of 5.
                progressBar.Maximum = RecordList.Count;

                int count = 0;

                this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2789);

                // The columns are added in the same order as the four values given to Rows.Add
                // below, so the two lists must change together.
                DataTable dt = new DataTable();
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key196));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2294));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2764));

                // 第一列是序列号，第二列是 日期 ,第三列是 巡检计划名称, 第四列是巡更信息

                foreach (PatrolBOMRecord record in RecordList)
                {
                    // Incremented before use, so the serial column starts at 1 for the first
                    // record.
                    count++;

                    progressBar.Value += 1;

                    // Collects one text block per record: a line with RouteLineTimeDes for each
                    // detail entry, then one line per point time, built from four localized
                    // labels, each followed by its value and six spaces.
                    StringBuilder sb = new StringBuilder();
                    foreach(PatrolBOMItemRecord itembom in record.PatrolDetailRecord)
                    {
                        sb.AppendLine(itembom.RouteLineTimeDes);
                        foreach (PatrolPointTimeRecord ptr in itembom.PatrolPointTimeList)
                        {
                            sb.AppendLine
                                (LanguageManager.GetString(CommKey.Comm_Key2765)+
                                ptr.PatrolPersonnelName +
                                   "      " +
                                  LanguageManager.GetString(CommKey.Comm_Key2356) +
                                ptr.PatrolPointName +
                                "      " +
                                LanguageManager.GetString(CommKey.Comm_Key2766) +
                                ptr.DTimeDes +
                                "      " +
                                LanguageManager.GetString(CommKey.Comm_Key32)+
                                ptr.Result +
                                "      ");
                        }
                        // A blank line separates one detail entry's block from the next within the
                        // same cell.
                        sb.AppendLine();
                    }
                    
                    // The StringBuilder itself is passed as the fourth value, not its ToString
                    // result.
                    dt.Rows.Add(count, record.DateDes,record.PlanName, sb );
                    
                }

                // Save to XLS
                try
                {
                    // The sheet name comes from a language key and the path from the save dialog.
                    // On success, the window closes only after the confirmation box is dismissed.
                    NPOIHelper.ExportDTtoExcel(dt, LanguageManager.GetString(CommKey.Comm_Key3245),sfd.FileName);
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188), delegate (DialogResultEx dualogResult)
                    {
                        this.Close();
                    });
                }
                catch (Exception ex)
                {
                    // Any exception from the export lands here. Its message is formatted into the
                    // localized error text, and the window still closes afterwards.
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);

                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message), delegate(DialogResultEx dualogResult)
                    {
                        this.Close();
                    });
                }
            }
        }
        #endregion
    }
}
