/*
 * Loads the authorization records behind an AuthorizePagingDataGrid and writes them to an .xls
 * file, one row per person. When the window loads, the grid's all-pages query is sent with
 * YKTCmdHelper.Cmd0x0008. Its callback turns each DataRow into an AuthorizeRecord in
 * ExportAuthorizeList, then sets IsFinished and clears IsInProcessOfLoading. The Export button
 * reads that list and groups records by PersonnelID. It resolves names through DeviceTreeHelper
 * and PersonnelTreeHelper and fills a DataTable that NPOIHelper saves. ProgressDescript,
 * ProgressValue, ExportEnabled and IsInProcessOfLoading are dependency properties for the view to
 * bind to.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 导出账户对照清单Dialog
    /// </summary>
    public partial class ExportAuthorizeBOMDialog : BasePopupWindow
    {
        /// <summary>
        /// Source grid; only its GetAllPageSql result is read here.
        /// </summary>
        AuthorizePagingDataGrid m_AuthorizePagingDataGrid;

        public ExportAuthorizeBOMDialog(AuthorizePagingDataGrid m_AuthorizePagingDataGrid)
        {
            this.InitializeComponent();
            this.Loaded += ExportAuthorizeBOMDialog_Loaded;
            this.m_AuthorizePagingDataGrid = m_AuthorizePagingDataGrid;
            this.ExcelObject = new ExcelHelper();
        }

        void ExportAuthorizeBOMDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1785);

            // With a blank query no command is sent: the list stays empty, IsFinished stays false,
            // and Export later shows the empty-list message.
            string select = this.m_AuthorizePagingDataGrid.GetAllPageSql();
            this.ExportAuthorizeList = new List<AuthorizeRecord>();
            this.IsFinished = false;

            if (!string.IsNullOrWhiteSpace(select))
            {
                // 正在执行异步加载线程
                this.IsInProcessOfLoading = true;

                // 200 账户对照清单
                YKTCmdHelper.Cmd0x0008((dataTable) =>
                {
                    AuthorizeRecord mainCard = null;
                    int id = 0;
                    int typeID = 0;
                    foreach (DataRow row in dataTable.Rows)
                    {
                        mainCard = new AuthorizeRecord();
                        mainCard.ID = DBHelper.GetData<int>(row["ID"]);
                        mainCard.CardID = DBHelper.GetData<int>(row["CardID"]);
                        mainCard.CardNo = DBHelper.GetData<string>(row["CardNo"]);
                        id = DBHelper.GetData<int>(row["DeviceID"]);
                        typeID = DBHelper.GetData<int>(row["DeviceTypeID"]);
                        mainCard.DeviceGuid = new IdentityGUID((ObjectType)typeID, id, 0);
                        // id and typeID are overwritten here after DeviceGuid was built from them;
                        // DoorGuid is built from these new values a few lines down, so the device
                        // pair must be consumed first.
                        id = DBHelper.GetData<int>(row["DoorID"]);
                        typeID = DBHelper.GetData<int>(row["DoorTypeID"]);
                        mainCard.PersonnelID = DBHelper.GetData<int>(row["PersonnelID"]);
                        mainCard.DoorGuid = new IdentityGUID((ObjectType)typeID, id, 0);
                        this.ExportAuthorizeList.Add(mainCard);
                    }

                    // Set only after every row has been added, so IsFinished true means the list
                    // is complete.
                    this.IsFinished = true;
                    this.IsInProcessOfLoading = false;

                    // 加载完,提示可以导出
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1786);
                }, select);
            }
        }

        /// <summary>
        /// 进度值描述依赖属性
        /// </summary>
        public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ExportAuthorizeBOMDialog), new PropertyMetadata(String.Empty));
        /// <summary>
        /// 进度值依赖属性
        /// </summary>
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(double), typeof(ExportAuthorizeBOMDialog), new PropertyMetadata(0d));
        /// <summary>
        /// 导出按钮可行性依赖属性
        /// </summary>
        public static readonly DependencyProperty ExportEnabledProperty = DependencyProperty.Register("ExportEnabled", typeof(bool), typeof(ExportAuthorizeBOMDialog), new PropertyMetadata(true));
        /// <summary>
        /// 是否处于加载进程依赖属性
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(ExportAuthorizeBOMDialog), new PropertyMetadata(false));

        /// <summary>
        /// 加载完成
        /// </summary>
        public bool IsFinished { get; private set; }
        public List<AuthorizeRecord> ExportAuthorizeList { get; private set; }

        public ExcelHelper ExcelObject { get; set; }
        public List<KeyValuePair<int, LocationInfo>> NativePlaceList { get; set; }
        /// <summary>
        /// 进度值描述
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
        /// <summary>
        /// 导出按钮可行性
        /// </summary>
        public bool ExportEnabled
        {
            get
            {
                return (bool)GetValue(ExportEnabledProperty);
            }
            set
            {
                SetValue(ExportEnabledProperty, value);
            }
        }
        /// <summary>
        /// 是否处于加载进程
        /// </summary>
        public bool IsInProcessOfLoading
        {
            get
            {
                return (bool)GetValue(IsInProcessOfLoadingProperty);
            }
            set
            {
                SetValue(IsInProcessOfLoadingProperty, value);
            }
        }

        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // A list that is null or empty, for example from a blank query or a query with no
            // rows, stops the export with a message.
            if (this.ExportAuthorizeList == null || this.ExportAuthorizeList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1939));
                return;
            }

            System.Windows.Forms.SaveFileDialog saveDlg = new System.Windows.Forms.SaveFileDialog();
            saveDlg.Filter = "xls file(*.xls)|*.xls";
            // Cancelling the save dialog leaves everything unchanged.
            if (System.Windows.Forms.DialogResult.OK == saveDlg.ShowDialog())
            {
                this.ExportEnabled = false;
                this.progressBar.Minimum = 0;
                int progress = 0;
                this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);
                DataTable dtExcelData = new DataTable();
                dtExcelData.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key425));
                dtExcelData.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key88));
                dtExcelData.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key66));
                dtExcelData.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key3262));
                dtExcelData.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key67));
                dtExcelData.Columns.Add(LanguageManager.GetString(CommKey.Comm_Key3263));
                // Records are grouped by PersonnelID, keeping their order within a group; records
                // for persons 7, 9, 7 give group 7 with two records and group 9 with one.
                Dictionary<int, List<AuthorizeRecord>> exportDic = new Dictionary<int, List<AuthorizeRecord>>();
                foreach (AuthorizeRecord record in this.ExportAuthorizeList)
                {
                    if (!exportDic.ContainsKey(record.PersonnelID))
                    {
                        exportDic.Add(record.PersonnelID, new List<AuthorizeRecord>() { record });
                    }
                    else
                    {
                        exportDic[record.PersonnelID].Add(record);
                    }
                }
                // Progress is counted in persons, not records: the bar's maximum is the number of
                // groups.
                this.progressBar.Maximum = exportDic.Count;
                foreach (KeyValuePair<int, List<AuthorizeRecord>> pair in exportDic)
                {
                    System.Text.StringBuilder strContr = new System.Text.StringBuilder();
                    List<AuthorizeRecord> authList = pair.Value;
                    BaseViewNode pNode = PersonnelTreeHelper.Single.GetNode(pair.Key);
                    foreach (AuthorizeRecord record in authList)
                    {
                        // A record whose device type is not Device contributes its door's name; a
                        // Device-typed record contributes the device's name. Names not found in
                        // the device tree are skipped.
                        if (ObjectType.Device != record.DeviceGuid.TypeID)
                        {
                            BaseViewNode doorNode = DeviceTreeHelper.Single.GetNode(record.DoorGuid);
                            if (doorNode != null)
                            {
                                strContr.Append(string.Format("{0}，", doorNode.NodeName));
                            }
                        }
                        else
                        {
                            BaseViewNode devNode = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                            if (devNode != null)
                            {
                                strContr.Append(string.Format("{0}，", devNode.NodeName));
                            }
                        }
                    }
                    // Every name was appended with a trailing full-width comma, so the last
                    // character is dropped: "A，B，" becomes "A，B".
                    if (strContr.Length > 0)
                    {
                        strContr.Remove(strContr.Length - 1, 1);//去掉最后一个，
                    }

                    // progress advances for every group, including groups skipped below, so it
                    // drives the bar and also numbers the rows. If the second of three persons is
                    // skipped, the rows are numbered 1 and 3.
                    this.ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++progress);
                    this.progressBar.Value = progress;

                    // A person missing from the personnel tree, or with no door or device name
                    // resolved, produces no row.
                    if (pNode != null && strContr.Length > 0)
                    {
                        // Only the first record's card number represents the person; a blank or
                        // whitespace number becomes an empty cell.
                        string authorPCard = string.IsNullOrWhiteSpace(pair.Value[0].CardNo) ? "" : pair.Value[0].CardNo;
                        Personnel pers = pNode.ObjectInfo as Personnel;

                        // Values follow the six header columns in order: number, parent node name,
                        // person name, PCode, card number and the joined names.
                        dtExcelData.Rows.Add(new object[]
                        {
                            progress,
                            pNode.Parent.NodeName,
                            pNode.NodeName,
                            pers.PCode,
                            authorPCard,
                            strContr.ToString()
                        });
                    }
                }
                
                this.ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key2903));

                DataSet dsExportData = new DataSet();
                dsExportData.Tables.Add(dtExcelData);
                try
                {
                    // Only the write is inside the try; on an exception the status text changes,
                    // the exception message is shown and the window stays open for another
                    // attempt.
                    NPOIHelper.ExportDTtoExcel(dtExcelData, null, saveDlg.FileName);

                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                    // On success the window closes once the message box is answered.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188), (dialogResult) =>
                    {
                        this.Close();
                    });

                }
                catch (Exception ex)
                {
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                }
                finally
                {
                    // Runs after success or failure and re-enables Export, which was turned off
                    // before the table was built.
                    this.ExportEnabled = true;
                }
            }
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without exporting, whether or not loading has finished.
            this.Close();
        }
    }
}
