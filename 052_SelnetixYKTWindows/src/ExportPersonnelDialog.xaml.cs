/*
 * Writes every personnel record below a chosen tree node into an .xls file. The constructor
 * captures the personnel tree's focus node once, so later focus changes do not alter what is
 * exported. The export click collects the personnel nodes and asks for a file name. It then fills
 * a DataTable with localized column headers and one row per person, and hands the table to
 * NPOIHelper for saving. ProgressDescript, ProgressValue and ExportEnabled are dependency
 * properties that carry status and the enabled state of the export action while the work runs.
 */
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Collections.Generic;
using System.Windows;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System.Data;
using NPOI.Util;
using System.Windows.Controls;
using System.Windows.Forms;

namespace Selnetix.YKT.Windows
{
    public partial class ExportPersonnelDialog : BasePopupWindow
    {
        public ExportPersonnelDialog()
        {
            InitializeComponent();
            CurrentNode = PersonnelTreeHelper.Single.TreeView.FocusNode;
            ExcelObject = new Selnetix.Comm.ExcelHelper();
        }

        public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ExportPersonnelDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(double), typeof(ExportPersonnelDialog), new PropertyMetadata(0d));

        public static readonly DependencyProperty ExportEnabledProperty = DependencyProperty.Register("ExportEnabled", typeof(bool), typeof(ExportPersonnelDialog), new PropertyMetadata(true));

        public ExcelHelper ExcelObject { get; set; }

        public BaseViewNode CurrentNode{get;set;}//创建时，是焦点结点。

        public List<KeyValuePair<int, LocationInfo>> NativePlaceList { get; set; }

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

        public bool ExportEnabled
        {
            get { return (bool)GetValue(ExportEnabledProperty); }
            set { SetValue(ExportEnabledProperty, value); }
        }

        /// <summary>
        /// The order of work matters. The node is checked first, then the person list, and the file
        /// name is asked for only when there is something to export.
        /// </summary>
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            if (CurrentNode == null)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1196));
                return;
            }
            // An empty result shows Comm_Key1197 and returns before any file dialog appears.
            List<BaseViewNode> personList = PersonnelTreeHelper.Single.GetSpecifyTypeNodes(CurrentNode, ObjectType.Personnel, true);
            if (personList.Count == 0)
            {
                //没有数据
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1197));
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            // The filter limits the save dialog to .xls names. Cancelling the dialog skips the
            // whole export and leaves ExportEnabled untouched.
            dialog.Filter = "xls file(*.xls)|*.xls";
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // ExportEnabled is set back to true after the try/catch on both outcomes. Only the
                // save step is inside the try, so an exception while building rows leaves the
                // table code unprotected.
                ExportEnabled = false;
                progressBar.Minimum = 0;
                int index = 0;
                ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
                // The 22 header columns added here must stay in the same order as the 22 values
                // passed to dt.Rows.Add below. Reordering one without the other shifts every later
                // cell.
                DataTable dt = new DataTable();
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key67));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key1791));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key90));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key89));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2610));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key91));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key92));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key93));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key94));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key95));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2602));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2604));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2605));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2606));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2607));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2608));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2609));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2603));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2611));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key2612));
                dt.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key193));
                // Progress runs from 0 to the person count. Because index is incremented before
                // use, three persons move the bar to 1, 2 and 3, ending exactly at Maximum.
                progressBar.Maximum = personList.Count;

                foreach (BaseViewNode node in personList)
                {
                    ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                    progressBar.Value = index;
                
                    // The row code relies on each returned node carrying a Personnel object, since
                    // record is used without a null check.
                    Personnel record = node.ObjectInfo as Personnel;

                    //卡号
                    string tmpCardNo = string.Empty;
                    List<Card> cardList = CardHelper.Single.GetBindingCardInfo(record.ID);
                    if (cardList != null && cardList.Count > 0)
                    {
                        // Each card number gets a trailing slash, and the last one is cut off. For
                        // example, cards 1001 and 1002 give "1001/1002/" and then "1001/1002"; a
                        // person without cards keeps an empty string.
                        cardList.ForEach(d => tmpCardNo += string.Format("{0}/", d.CardNo));
                        if (tmpCardNo.Length > 0)
                            tmpCardNo = tmpCardNo.Substring(0, tmpCardNo.Length - 1);
                    }
                    //国籍
                    string strNation = string.Empty;
                    string strRegion = string.Empty;
                    // The native place is searched only inside the matched nationality's Items by
                    // ID. An unknown nationality leaves both names empty; a known nationality with
                    // an unmatched place fills only the nation name.
                    if (LocationHelper.Single.NationlityDic.ContainsKey(record.Nationality))
                    {
                        strNation = LocationHelper.Single.NationlityDic[record.Nationality].Name;
                        LocationInfo item = LocationHelper.Single.NationlityDic[record.Nationality].Items.Find(c => c.ID == record.NativePlace);
                        if (item != null)
                            strRegion = item.Name;
                    }
                    // Coded fields such as Sex, Nation and Education go through the language
                    // table. Birthday and GraduateTime are written as year-month-day with dashes.
                    dt.Rows.Add(record.Name, tmpCardNo, record.PCode, record.PhoneNumber, LanguageManager.GetString(record.Sex), record.Email, LanguageManager.GetString(record.CredentialsType), record.CredentialsNum, strNation, strRegion, LanguageManager.GetString(record.Nation), record.Birthday.ToString("yyyy-MM-dd"), LanguageManager.GetString(record.PoliticalStatus), LanguageManager.GetString(record.Household), record.RegisteredResidence, record.IssuingAuthority, LanguageManager.GetString(record.Education), LanguageManager.GetString(record.AcademicDegree), record.GraduateTime.ToString("yyyy-MM-dd"), record.GraduateSchool, record.Location, record.Remark);
                }

                ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));

                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                try
                {
                    //保存导出的文件
                    NPOIHelper.ExportDTtoExcel(dt, null, dialog.FileName);
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188), dialogResult => Close());
                }
                catch (Exception ex)
                {
                    // On failure the dialog stays open, and the exception message is inserted into
                    // the Comm_Key1189 text.
                    ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                }
                ExportEnabled = true;
            }
        }

        /// <summary>
        /// Closes without exporting anything.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
