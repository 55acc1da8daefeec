/*
 * Exports the authorization records behind a paging grid to an .xls file. When the dialog loads,
 * it takes the grid's SQL for all pages and runs it with YKTCmdHelper.Cmd0x0008. It then turns
 * each returned row into an AuthorizeRecord whose device and door identities come from type-id and
 * id columns. The export click needs a non-empty list and a chosen file. It looks up each record's
 * device in the device tree and keeps rows only for net devices that have a serial number and own
 * the record's door. Each kept row goes into a DataTable that NPOIHelper writes out, and the
 * status text and progress bar are updated as it goes.
 */
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System.Data;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ExportAuthorizeDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ExportAuthorizeDialog : BasePopupWindow
    {
        #region Prop
        #region Dependency
        /// <summary>
        /// Status text updated at each stage of loading and exporting.
        /// </summary>
        public static readonly DependencyProperty ProgressDescriptProperty = DependencyProperty.Register("ProgressDescript", typeof(string), typeof(ExportAuthorizeDialog),
           new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty ProgressValueProperty = DependencyProperty.Register("ProgressValue", typeof(double), typeof(ExportAuthorizeDialog),
          new PropertyMetadata(0.0));

        /// <summary>
        /// Cleared while the export runs and set back afterwards, whether the export succeeds or
        /// fails.
        /// </summary>
        public static readonly DependencyProperty ExportEnabledProperty = DependencyProperty.Register("ExportEnabled", typeof(bool), typeof(ExportAuthorizeDialog),
          new PropertyMetadata(true));

        /// <summary>
        /// 是否正在加载数据 防止重复单击导出按钮
        /// </summary>
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(ExportAuthorizeDialog),
          new PropertyMetadata(false));


        #endregion Dependency

        /// <summary>
        /// Source of the SQL covering all pages; it is set in the constructor and read on Loaded.
        /// </summary>
        private AuthorizePagingDataGrid AuthorizeGrid;

        /// <summary>
        /// 授权记录是否已加载完成
        /// </summary>
        public bool IsFinished
        {
            get;
            private set;
        }

        /// <summary>
        /// 待导出的授权记录
        /// </summary>
        public List<AuthorizeRecord> ExportAuthorizeList
        {
            get;
            private set;
        }

        public ExcelHelper ExcelObject
        {
            get;
            set;
        }


        /// <summary>
        /// 籍贯列表
        /// </summary>
        public List<KeyValuePair<int, LocationInfo>> NativePlaceList
        {
            get;
            set;
        }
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


        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }
        #endregion Prop


        #region Ctor

        public ExportAuthorizeDialog(AuthorizePagingDataGrid m_AuthorizePagingDataGrid)
        {
            InitializeComponent();
            // Loading is deferred until the window is loaded, by which time the constructor has
            // stored the grid.
            this.Loaded += this.ExportAuthorizeDialog_Loaded;
            AuthorizeGrid = m_AuthorizePagingDataGrid;
            ExcelObject = new ExcelHelper();
        }
        #endregion Ctor

        #region CtrlEvent
        private void ExportAuthorizeDialog_Loaded(object sender, RoutedEventArgs e)
        {
            this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1785);

            // Uses the query for all pages, not just the page currently shown in the grid.
            string sqlString = this.AuthorizeGrid.GetAllPageSql();
            // The list is reset here, so an empty SQL string leaves it empty and a later export
            // click only shows the no-data message.
            ExportAuthorizeList = new List<AuthorizeRecord>();
            IsFinished = false;
            if (!string.IsNullOrWhiteSpace(sqlString))
            {
                // Stays true until the callback has turned every row into a record.
                IsInProcessOfLoading = true;
                YKTCmdHelper.Cmd0x0008((dataTable) =>
                {
                    // This variable is reused, holding the device id first and then the door id
                    // for each row.
                    int deviceId;
                    int moduleCode = 0;

                    foreach (DataRow row in dataTable.Rows)
                    {
                        AuthorizeRecord item = new AuthorizeRecord();
                        item.ID = DBHelper.GetData<int>(row["ID"]);
                        item.CardID =  DBHelper.GetData<int>(row["CardID"]);
                        item.CardNo = DBHelper.GetData<string>(row["CardNo"]);

                        deviceId = DBHelper.GetData<int>(row["DeviceID"]);
                        moduleCode =  DBHelper.GetData<int>(row["DeviceTypeID"]);
                        // Builds the identity from type and id, with 0 as the third argument. For
                        // example, DeviceTypeID 5 and DeviceID 12 give IdentityGUID((ObjectType)5,
                        // 12, 0).
                        item.DeviceGuid = new IdentityGUID((ObjectType)moduleCode, deviceId, 0);

                        deviceId = DBHelper.GetData<int>(row["DoorID"]);
                        moduleCode = DBHelper.GetData<int>(row["DoorTypeID"]);
                        item.DoorGuid = new IdentityGUID((ObjectType)moduleCode, deviceId, 0);

                        ExportAuthorizeList.Add(item);
                    }
                    // Both flags change only after every row has been added.
                    IsFinished = true;
                    IsInProcessOfLoading = false;
                    this.ProgressDescript = LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key1786);
                }, sqlString);
            }
        }


        #region Event
        private void btnExport_Click(object sender, RoutedEventArgs e)
        {
            // The list is also empty when loading has not finished yet or the query was blank.
            if (ExportAuthorizeList == null || ExportAuthorizeList.Count == 0)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1783));
                return;
            }
            System.Windows.Forms.SaveFileDialog saveFileObj = new System.Windows.Forms.SaveFileDialog();
            // Only .xls files are offered for saving.
            saveFileObj.Filter = "xls file(*.xls)|*.xls";
            if (saveFileObj.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ExportEnabled = false;

                this.progressBar.Minimum = 0;
                int index = 0;
                this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key2257);

                System.Data.DataTable exportDataTable = new System.Data.DataTable();
                exportDataTable.Columns.Add("Order");
                exportDataTable.Columns.Add("SN");
                exportDataTable.Columns.Add("Door");
                exportDataTable.Columns.Add("CardNo");

                // The bar runs from 0 to the record count and advances once per record, including
                // records that are later skipped.
                this.progressBar.Maximum = this.ExportAuthorizeList.Count;
                foreach (AuthorizeRecord record in ExportAuthorizeList)
                {
                    // Records whose device is not in the tree are skipped, but they still use up
                    // an index number.
                    BaseViewNode tempNode = DeviceTreeHelper.Single.GetNode(record.DeviceGuid);
                    // The index grows for every record, so the Order column can have gaps. For
                    // example, if record 2 is skipped, the exported orders are 1 and 3.
                    this.ProgressDescript = String.Format(LanguageManager.GetString(CommKey.Comm_Key2258), ++index);
                    this.progressBar.Value = index;

                    if (tempNode != null)
                    {
                        // Only MJNetDevice owners are exported; any other object type is skipped.
                        MJNetDevice mjNetDevice = tempNode.ObjectInfo as MJNetDevice;
                        if (mjNetDevice == null)
                            continue;

                        List<IdentityGUID> list = mjNetDevice.Childs.ToList<IdentityGUID>();

                        // The door's export number is its position in the device's child list, and
                        // -1 means the door does not belong to this device.
                        int doorIndex = list.FindIndex(c => c == record.DoorGuid);
                        // 若没有序列号 则不保存该行
                        if (doorIndex != -1 && !string.IsNullOrWhiteSpace(mjNetDevice.SerialNumber))
                        {
                            // ++doorIndex turns the zero-based position into a one-based door
                            // number, so the first child exports as door 1.
                            exportDataTable.Rows.Add(index, (tempNode.ObjectInfo as MJNetDevice).SerialNumber, ++doorIndex, record.CardNo);
                        }
                    }
                }
                this.ProgressDescript = String.Format(LanguageManager.GetString(Selnetix.Language.CommKey.Comm_Key2903));

                System.Data.DataSet dataSet = new DataSet();
                dataSet.Tables.Add(exportDataTable);
                try
                {
                    NPOIHelper.ExportDTtoExcel(exportDataTable, null, saveFileObj.FileName);    //导出
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1887);
                    // The dialog closes only after the user dismisses the success message.
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1188), (DialogResult) => { this.Close(); });
                }
                catch (Exception ex)
                {
                    // On failure the dialog stays open and the exception text is shown.
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1888);
                    MessageBoxEx.ShowDialog(String.Format(LanguageManager.GetString(CommKey.Comm_Key1189), ex.Message));
                }
                ExportEnabled = true;
            }
        }

        /// <summary>
        /// Closes the dialog without exporting.
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        #endregion Event
        #endregion CtrlEvent

    }
}
