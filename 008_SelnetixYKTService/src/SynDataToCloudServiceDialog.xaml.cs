/*
 * Uploads every local database table to the cloud service, one table at a time, from a popup
 * dialog. The sync button collects all TableType values and walks them through AsynForeachList.
 * For each table, GetTableByTableName can first stamp the current cloud service ID into the rows,
 * then reads the whole table and sends it with handler ID22, reporting one CloudResultCode back.
 * Each result is posted to the dialog's dispatcher, where the progress bar advances and, on
 * failure, the user chooses whether to continue. IsSynEnabled is cleared for the run and set again
 * when the walk completes or the user stops it.
 */
using Selnetix.Cloud.Comm;
using Selnetix.Cloud.Protocol;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataBase;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.DBManager;
using Selnetix.YKT.Handler;
using System;
using System.Collections.Generic;
using System.Data;

namespace Selnetix.YKT.Service
{
    public partial class SynDataToCloudServiceDialog : BasePopupWindow
    {
        /// <summary>
        /// Dependency properties back the bindable progress text, the progress bar value, the
        /// option to rewrite service IDs before upload, and the sync enabled state. Their defaults
        /// are empty text, 0, false and true.
        /// </summary>
        public static readonly System.Windows.DependencyProperty ProgressDescriptProperty = System.Windows.DependencyProperty.Register("ProgressDescript", typeof(string), typeof(SynDataToCloudServiceDialog), new System.Windows.PropertyMetadata(string.Empty));
        public static readonly System.Windows.DependencyProperty ProgressValueProperty = System.Windows.DependencyProperty.Register("ProgressValue", typeof(double), typeof(SynDataToCloudServiceDialog), new System.Windows.PropertyMetadata(0.0));
        public static readonly System.Windows.DependencyProperty UseUpdateServiceIDProperty = System.Windows.DependencyProperty.Register("UseUpdateServiceID", typeof(bool), typeof(SynDataToCloudServiceDialog), new System.Windows.PropertyMetadata(false));
        public static readonly System.Windows.DependencyProperty IsSynEnabledProperty = System.Windows.DependencyProperty.Register("IsSynEnabled", typeof(bool), typeof(SynDataToCloudServiceDialog), new System.Windows.PropertyMetadata(true));

        public SynDataToCloudServiceDialog()
        {
            this.InitializeComponent();
        }

        public string ProgressDescript
        {
            get { return (string)this.GetValue(SynDataToCloudServiceDialog.ProgressDescriptProperty); }
            set { this.SetValue(SynDataToCloudServiceDialog.ProgressDescriptProperty, value); }
        }

        public double ProgressValue
        {
            get { return (double)this.GetValue(SynDataToCloudServiceDialog.ProgressValueProperty); }
            set { this.SetValue(SynDataToCloudServiceDialog.ProgressValueProperty, value); }
        }

        public bool UseUpdateServiceID
        {
            get { return (bool)this.GetValue(SynDataToCloudServiceDialog.UseUpdateServiceIDProperty); }
            set { this.SetValue(SynDataToCloudServiceDialog.UseUpdateServiceIDProperty, value); }
        }

        public bool IsSynEnabled
        {
            get { return (bool)this.GetValue(SynDataToCloudServiceDialog.IsSynEnabledProperty); }
            set { this.SetValue(SynDataToCloudServiceDialog.IsSynEnabledProperty, value); }
        }

        /// <summary>
        /// Starts a sync run over every TableType value in enum order; index counts the tables
        /// handled so far and feeds the progress bar.
        /// </summary>
        private void btnSyn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            int index = 0;
            List<TableType> tableTypeList = new List<TableType>();
            foreach (TableType tableType in Enum.GetValues(typeof(TableType)))
            {
                tableTypeList.Add(tableType);
            }

            // IsSynEnabled stays false for the whole run. Maximum equals the table count, so with
            // 12 table types the bar is full when index reaches 12.
            this.IsSynEnabled = false;
            this.progressBar.Maximum = tableTypeList.Count;
            tableTypeList.AsynForeachList<TableType>(
                (tableName, nextAction) =>
                {
                    GetTableByTableName(tableName, 
                        resultCode => 
                        { 
                            // The result callback can arrive from the database or cloud layer, so
                            // the progress update and any message box are posted to the dialog's
                            // dispatcher before dependency properties are touched.
                            this.Dispatcher.BeginInvoke(
                                new Action(
                                    () => 
                                    { 
                                        // This is incremented for every table, whether it
                                        // succeeded or failed, so the bar measures tables
                                        // attempted, not tables uploaded.
                                        this.ProgressValue = ++index;

                                        if (CloudResultCodeHelper.IsOK(resultCode))
                                        {
                                            nextAction();
                                        }
                                        else
                                        {
                                            // On failure the user is asked, with the table name in
                                            // the message, whether to go on. Yes calls nextAction
                                            // just as a success would; No skips nextAction, leaves
                                            // the remaining tables unvisited and re-enables sync
                                            // without the finished message.
                                            string code = string.Format(LanguageManager.GetString(CommKey.Comm_Key1497), tableName);
                                            MessageBoxEx.ShowDialog(code, MessageBoxButtons.YesNO, 
                                                dialogResult => 
                                                {
                                                    if (dialogResult == DialogResultEx.Yes)
                                                    {
                                                        nextAction();
                                                    }
                                                    else
                                                    {
                                                        this.IsSynEnabled = true;
                                                    }
                                                });
                                        }
                                    }));
                        });
                }, 
                () => 
                {
                    // The second callback given to AsynForeachList re-enables sync, sets the
                    // finished text and shows the done message.
                    this.IsSynEnabled = true;
                    this.ProgressDescript = LanguageManager.GetString(CommKey.Comm_Key1609);
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1498));
                });
        }

        private void btnCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Reports one CloudResultCode through resultAction for the given table. It reports
        /// NotUpload when the database service is missing or closed, when the ServiceID update
        /// throws, or when the query yields no table; otherwise it reports the result code in the
        /// cloud reply's head.
        /// </summary>
        private void GetTableByTableName(TableType tableType, Action<CloudResultCode> resultAction)
        {
            if (DBHandler.Single.DBService != null && DBHandler.Single.DBService.IsOpened)
            {
                // All three statements use the enum member name as the table name, so TableType
                // members must match database table names; the service ID is inserted unquoted.
                string sql = string.Format("select * from {0}", tableType.ToString());
                string updateSql = string.Format("update {0} set ServiceID={1}", tableType.ToString(), CloudServiceManager.Single.Service.ID);
                // BC_TURN7 is updated through ParentServiceID and ChildServiceID, both set to the
                // current service ID, rather than through ServiceID.
                string updateServiceIDandChildIDSql = string.Format("update {0} set ParentServiceID={1},ChildServiceID={1}", tableType.ToString(), CloudServiceManager.Single.Service.ID);
                this.Dispatcher.BeginInvoke(new Action(
                    () =>
                    {
                        this.ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key3283), LanguageManager.GetString(tableType));
                    }));
                // Reads the full table and uploads it; it is defined once so it can run either
                // directly or after the ServiceID update succeeds.
                Action uploadAction = 
                    () => 
                    { 
                        DBHandler.Single.DBService.ExcuteSqlQuery(sql, 
                            (dataTable, exception) => 
                            {
                                if (dataTable != null)
                                {
                                    dataTable.TableName = tableType.ToString();
                                    this.Dispatcher.BeginInvoke(new Action(
                                        () =>
                                        {
                                            this.ProgressDescript = string.Format(LanguageManager.GetString(CommKey.Comm_Key3284), LanguageManager.GetString(tableType));
                                        }));

                                    CloudCmdHelper.Excute(CloudHandlerID.ID22_HandleImportTableData, 
                                        (resultCode, resultBag) => 
                                        {
                                            // A missing reply bag is reported as NotUpload instead
                                            // of passing on the outer resultCode.
                                            if (resultBag != null)
                                            {
                                                resultAction(resultBag.Head.ResultCode);
                                            }
                                            else
                                            {
                                                resultAction(CloudResultCode.ResultCode_UnExcuteCmd_NotUpload);
                                            }
                                        }, 
                                        dataTable); 
                                }
                                else
                                {
                                    resultAction(CloudResultCode.ResultCode_UnExcuteCmd_NotUpload);
                                }
                            }, false);
                    };

                // With UseUpdateServiceID set, the rows are rewritten to the current service ID
                // first, and the upload runs only if that statement raises no exception; otherwise
                // the upload starts at once.
                if (this.UseUpdateServiceID)
                {
                    string sqlEx = string.Empty;
                    if (tableType != TableType.BC_TURN7)
                    {
                        sqlEx = updateSql;
                    }
                    else
                    {
                        sqlEx = updateServiceIDandChildIDSql;
                    }

                    DBHandler.Single.DBService.ExcuteSqlNonQuery(sqlEx, 
                        (result, exception) => 
                        { 
                            if (exception == null)
                            {
                                uploadAction();
                            }
                            else
                            {
                                resultAction(CloudResultCode.ResultCode_UnExcuteCmd_NotUpload);
                            }
                        }, false);
                }
                else
                {
                    uploadAction();
                }
            }
            else
            {
                resultAction(CloudResultCode.ResultCode_UnExcuteCmd_NotUpload);
            } 
        }
    }
}
