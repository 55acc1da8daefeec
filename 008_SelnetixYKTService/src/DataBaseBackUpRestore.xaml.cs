/*
 * Lets the user back up or restore the application's database from a popup window, choosing a file
 * path first and then running the operation for whichever engine DBHandler reports as current. The
 * constructor fixes the mode (backup or restore) and the title. PathButton_Click fills DBLocation
 * from a save or open dialog, and OnOKClick reads DBLocation and dispatches on the database type.
 * SQL Server work runs as SQL batches through the shared DBService, with callbacks posted back to
 * the UI thread through the Dispatcher. Access work copies the .mdb file in the service directory,
 * and MySQL work runs MySqlBackup over the service's open connection.
 */
using System;
using System.Windows;
using Selnetix.Config;
using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.Comm.Helper;
using System.Collections.Generic;
using System.Text;
using Selnetix.YKT.DBManager;
using System.IO;
using System.Data;
using Selnetix.DataBase;
using MySql.Data.MySqlClient;
using Selnetix.YKT.Handler;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Windows.Forms;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// 数据库备份还原窗体
    /// </summary>
    public partial class DataBaseBackUpRestore : BasePopupWindowV2
    {
        /// <summary>
        /// Dependency property behind DBLocation, so the path can take part in WPF binding; it
        /// defaults to an empty string, which OnOKClick treats as no path chosen.
        /// </summary>
        public static readonly DependencyProperty DBLocationProperty = DependencyProperty.Register("DBLocation", typeof(string), typeof(DataBaseBackUpRestore), new PropertyMetadata(string.Empty));
        
        /// <summary>
        /// The mode is fixed here for the window's whole life, since IsBackUp has a private setter;
        /// the title is picked from one of two localized strings to match it.
        /// </summary>
        public DataBaseBackUpRestore(bool m_IsBackUp)
        {
            InitializeComponent();

            this.IsBackUp = m_IsBackUp;
            this.Title = this.IsBackUp ? LanguageManager.GetString(CommKey.Comm_Key1864) : LanguageManager.GetString(CommKey.Comm_Key1865);
        }

        /// <summary>
        /// 是否是备份
        /// </summary>
        public bool IsBackUp { get; private set; }

        /// <summary>
        /// Full path of the backup file: the target file when backing up, the source file when
        /// restoring.
        /// </summary>
        public string DBLocation
        {
            get { return (string)GetValue(DBLocationProperty); }
            set { SetValue(DBLocationProperty, value); }
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' T-SQL string literal, e.g.
        /// a path containing O'Neil becomes O''Neil; null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Wraps a name in square brackets as a T-SQL identifier and doubles any ] inside it, e.g.
        /// ab]c becomes [ab]]c]; null is returned unchanged.
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return name == null ? name : "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Backup mode shows a Windows Forms save dialog and restore mode an open dialog; each
        /// takes a localized filter for the current database type.
        /// </summary>
        private void PathButton_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsBackUp)
            {
                SaveFileDialog dialog = new SaveFileDialog();
                DataBaseType dbType = DBHandler.Single.CurrentDBType;
                switch (dbType)
                {
                    case DataBaseType.SqlServer:
                        // The suggested name is a prefix plus the current time as yyyy-MM-dd
                        // HHmmss; the time part has no colons, which Windows file names cannot
                        // hold.
                        dialog.FileName = string.Format("SQLDB{0}", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));
                        dialog.Filter = LanguageManager.GetString(CommKey.Comm_Key1866);
                        break;
                    case DataBaseType.Access:
                        dialog.FileName = string.Format("ACCESSDB{0}", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));
                        dialog.Filter = LanguageManager.GetString(CommKey.Comm_Key1867);
                        break;
                    case DataBaseType.MySql:
                        dialog.FileName = string.Format("MySSQLDB{0}", DateTime.Now.ToString("yyyy-MM-dd HHmmss"));
                        dialog.Filter = LanguageManager.GetString(CommKey.Comm_Key1868);
                        break;
                    // For any other database type the dialog opens with no suggested name and no
                    // filter.
                    default:
                        break;
                }
                // Cancelling the dialog leaves DBLocation as it was.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.DBLocation = dialog.FileName;
                }
            }
            else
            {
                OpenFileDialog dialog = new OpenFileDialog();
                DataBaseType dbType = DBHandler.Single.CurrentDBType;
                switch (dbType)
                {
                    case DataBaseType.SqlServer:
                        dialog.Filter = LanguageManager.GetString(CommKey.Comm_Key1869);
                        break;
                    case DataBaseType.Access:
                        dialog.Filter = LanguageManager.GetString(CommKey.Comm_Key1870);
                        break;
                    case DataBaseType.MySql:
                        dialog.Filter = LanguageManager.GetString(CommKey.Comm_Key1871);
                        break;
                    default:
                        break;
                }
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.DBLocation = dialog.FileName;
                }
            }
        }

        /// <summary>
        /// Checks that a path is set and that the shared database service is open, then runs the
        /// backup or restore for the current database type.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            string sql = string.Empty;
            // An empty or whitespace-only path stops here with a prompt, before the database is
            // touched.
            if (string.IsNullOrWhiteSpace(this.DBLocation))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1459));
                return;
            }

            // All three engines need the shared service open; the MySQL branch checks again
            // against its own service type.
            if (DBHandler.Single.DBService.IsOpened)
            {
                try
                {
                    // Disabled before any work starts so a second click cannot launch another
                    // operation.
                    this.OKButton.IsEnabled = false;
                    DataBaseType dbType = DBHandler.Single.CurrentDBType;
                    switch (dbType)
                    {
                        case DataBaseType.SqlServer:
                            {                                
                                if (this.IsBackUp)
                                {
                                    // One batch that switches to master and then runs BACKUP
                                    // DATABASE to the chosen path; the configured name goes
                                    // through QuoteIdentifier and the path through
                                    // EscapeSqlLiteral.
                                    sql = "use master backup database " + QuoteIdentifier(YKTServiceConfig.Single.DBName) + " to disk='" + EscapeSqlLiteral(this.DBLocation) + "'";
                                    // Whatever the backup's outcome, this callback then switches
                                    // the session back to the configured database before
                                    // reporting, so later statements on the shared service run
                                    // there again; the report uses ex from the backup, not from
                                    // the use statement.
                                    DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc, ex) =>
                                    {
                                        sql = string.Format("use {0}", QuoteIdentifier(YKTServiceConfig.Single.DBName));
                                        DBHandler.Single.DBService.ExcuteSqlNonQuery(sql, (erc2, ex2) =>
                                        {
                                            // The result handling is posted to the UI thread,
                                            // because the message box and the button are UI
                                            // elements.
                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                            {
                                                if (ex == null)
                                                {
                                                    // A successful backup closes the window with Cancel
                                                    // and a failed one with NO; a successful restore
                                                    // closes with OK.
                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1460), dialogResult => this.DialogResult = DialogResultEx.Cancel);
                                                }
                                                else
                                                {
                                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1461), ex.Message), dialogResult => this.DialogResult = DialogResultEx.NO);
                                                }
                                                this.OKButton.IsEnabled = true;
                                            }));
                                        }, false);
                                    }, false);
                                }
                                else
                                {
                                    // Restore first asks for confirmation in a warning box,
                                    // because it replaces the database in place.
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1462), Selnetix.CustomControl.MessageBoxButtons.OKCancel, MessageBoxType.Warning, dialogResult =>
                                        {
                                            if (dialogResult == DialogResultEx.OK)
                                            {
                                                // Copies the path into a local before the
                                                // asynchronous query, so the callbacks use the path
                                                // that was confirmed even if DBLocation changes
                                                // meanwhile.
                                                string tmpLocation = this.DBLocation;
                                                // RESTORE FILELISTONLY returns one row per file in
                                                // the backup set, with the logical file name in the
                                                // first column.
                                                string fileListSql = string.Format("restore  filelistonly from disk = '{0}'", EscapeSqlLiteral(tmpLocation));
                                                DBHandler.Single.DBService.ExcuteSqlQuery(fileListSql, (dataTable, ex) =>
                                                    {
                                                        if (ex == null)
                                                        {
                                                            // Row 0 is taken as the data file and row 1 as the
                                                            // log file; with fewer than two rows no restore is
                                                            // sent.
                                                            if (dataTable.Rows.Count > 1)
                                                            {
                                                                object dataLogicalName = dataTable.Rows[0][0];
                                                                object logLogicalName = dataTable.Rows[1][0];
                                                                // The files are placed in the service directory
                                                                // under the configured name, e.g. a DBName of MyDb
                                                                // gives MyDb.mdf and MyDb.ldf there.
                                                                string dataFilePath = Path.Combine(PathHelper.GetPath(PathType.Service), string.Format("{0}.mdf", YKTServiceConfig.Single.DBName));
                                                                string logFilePath = Path.Combine(PathHelper.GetPath(PathType.Service), string.Format("{0}.ldf", YKTServiceConfig.Single.DBName));
                                                                // Setting the database offline with rollback
                                                                // immediate ends other sessions' open transactions
                                                                // so the restore can take the database; the online
                                                                // statement brings it back after the restore.
                                                                string offlineSql = string.Format("Alter database {0} Set Offline With rollback immediate ", QuoteIdentifier(YKTServiceConfig.Single.DBName));
                                                                string onlineSql = string.Format(" Alter database {0} Set Online With Rollback immediate", QuoteIdentifier(YKTServiceConfig.Single.DBName));
                                                                // WITH REPLACE lets the restore overwrite the
                                                                // existing database, and each MOVE maps a logical
                                                                // name from the file list to its new physical path.
                                                                sql = "use master restore database " + QuoteIdentifier(YKTServiceConfig.Single.DBName) + " from disk='" + EscapeSqlLiteral(tmpLocation) + "'"
                                                                    + string.Format(" with REPLACE, MOVE '{0}' TO '{1}',", EscapeSqlLiteral(Convert.ToString(dataLogicalName)), EscapeSqlLiteral(dataFilePath))
                                                                    + string.Format(" MOVE '{0}' TO '{1}'", EscapeSqlLiteral(Convert.ToString(logLogicalName)), EscapeSqlLiteral(logFilePath));
                                                                // Sent as one batch in this order: offline, switch
                                                                // to master and restore, online.
                                                                string tmpSql = offlineSql + sql + onlineSql;
                                                                DBHandler.Single.DBService.ExcuteSqlNonQuery(tmpSql, (erc, ex2) =>
                                                                    {
                                                                        this.Dispatcher.BeginInvoke(new Action(() =>
                                                                            {
                                                                                if (ex2 == null)
                                                                                {
                                                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1463), dialogResult2 => this.DialogResult = DialogResultEx.OK);
                                                                                }
                                                                                else
                                                                                {
                                                                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1464), ex2.Message), dialogResult2 => this.DialogResult = DialogResultEx.NO);
                                                                                }
                                                                                this.OKButton.IsEnabled = true;
                                                                            }));
                                                                    }, false);
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // Marshalled to the UI thread as the restore callback is; OK is usable again.
                                                            this.Dispatcher.BeginInvoke(new Action(() =>
                                                                {
                                                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1872) + ex.Message);
                                                                    this.OKButton.IsEnabled = true;
                                                                }));
                                                        }
                                                    }, false);                                                
                                            }
                                            else
                                            {
                                                // Cancel runs nothing, so OK is usable again.
                                                this.OKButton.IsEnabled = true;
                                            }
                                        });                                    
                                }
                            }
                            break;
                        // Access has no server-side backup here, so backup and restore are plain
                        // file copies of the .mdb file.
                        case DataBaseType.Access:
                            {                                
                                if (this.IsBackUp)
                                {
                                    // The live database file is taken to be the configured name
                                    // with .mdb in the service directory.
                                    string accessFullPath = Path.Combine(PathHelper.GetPath(PathType.Service), string.Format("{0}.mdb", YKTServiceConfig.Single.DBName));
                                    FileInfo accessFile = new FileInfo(accessFullPath);
                                    if (accessFile.Exists)
                                    {
                                        // The copy runs synchronously with overwrite on, so an
                                        // existing file at the chosen path is replaced; an
                                        // exception from it goes to the catch below.
                                        accessFile.CopyTo(this.DBLocation, true);
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1460), dialogResult => this.DialogResult = DialogResultEx.Cancel);
                                    }
                                    else
                                    {
                                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1465), dialogResult => this.DialogResult = DialogResultEx.NO);
                                    }
                                    // Both outcomes have already been reported, so the button is
                                    // usable again.
                                    this.OKButton.IsEnabled = true;
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1462), Selnetix.CustomControl.MessageBoxButtons.OKCancel, MessageBoxType.Warning, dialogResult =>
                                    {
                                        if (dialogResult == DialogResultEx.OK)
                                        {
                                            // The chosen backup file must exist; copying it over
                                            // the live .mdb with overwrite on replaces the current
                                            // database.
                                            FileInfo sourceFile = new FileInfo(this.DBLocation);
                                            string accessFullPath = Path.Combine(PathHelper.GetPath(PathType.Service), string.Format("{0}.mdb", YKTServiceConfig.Single.DBName));
                                            if (sourceFile.Exists)
                                            {
                                                sourceFile.CopyTo(accessFullPath, true);
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1463), dialogResult2 => this.DialogResult = DialogResultEx.OK);
                                            }
                                            else
                                            {
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1465), dialogResult2 => this.DialogResult = DialogResultEx.NO);
                                            }
                                        }
                                        // OK is usable again after the copy and after Cancel.
                                        this.OKButton.IsEnabled = true;
                                    });
                                }                                
                            }
                            break;
                        case DataBaseType.MySql:
                            {
                                // Casting with as gives null for a service of any other type,
                                // which leads to the not-connected message rather than an
                                // exception.
                                MySqlDataBaseService mysqlService = DBHandler.Single.DBService as MySqlDataBaseService;
                                if (mysqlService != null && mysqlService.IsOpened)
                                {
                                    if (this.IsBackUp)
                                    {
                                        // MySqlBackup runs through this command, so the command's
                                        // connection is set to the service's open connection
                                        // before the export.
                                        using (MySqlCommand cmd = new MySqlCommand())
                                        {
                                            using (MySqlBackup mb = new MySqlBackup(cmd))
                                            {
                                                cmd.Connection = mysqlService.Connection;
                                                // ExportToFile writes a SQL dump of the connection's
                                                // database to the chosen file, synchronously on the
                                                // UI thread.
                                                mb.ExportToFile(this.DBLocation);
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1460), dialogResult => this.DialogResult = DialogResultEx.Cancel);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        using (MySqlCommand cmd = new MySqlCommand())
                                        {
                                            using (MySqlBackup mb = new MySqlBackup(cmd))
                                            {
                                                cmd.Connection = mysqlService.Connection;
                                                // ImportFromFile runs the statements in the chosen
                                                // dump file against the connection's database,
                                                // synchronously on the UI thread.
                                                mb.ImportFromFile(this.DBLocation);
                                                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1466), dialogResult => this.DialogResult = DialogResultEx.OK);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1467)));
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ec)
                {
                    // Exceptions thrown while starting an operation are reported by mode; a
                    // restore error uses the same prefix-plus-message form as a failed file list
                    // query.
                    if (this.IsBackUp)
                    {
                        MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1468), ec.Message));
                    }
                    else
                    {
                        MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1872) + ec.Message);
                    }
                    // After a thrown exception no operation is running, so the button is enabled
                    // again.
                    this.OKButton.IsEnabled = true;
                }
            }
            else
            {
                // The service is not open, so only a message is shown; the button was never
                // disabled on this path.
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1469));
            }
        }

    }
}
