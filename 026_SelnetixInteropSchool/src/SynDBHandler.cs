/*
 * Keeps one shared, lazily created handler that holds the connection details and the service for
 * the current database. Setting CurrentDBType picks a service for that type and opens it from Info
 * if it is not already open, so Info must be assigned first. IsExistByDataBase reports through a
 * callback whether the database named in Info exists. Access is checked as a file, while MySql and
 * SqlServer are checked by query.
 */
using Selnetix.DataBase;
using System;
using System.IO;
using System.Linq;
using Selnetix.Comm.Helper;
using Selnetix.Config;

namespace Selnetix.Interop.School
{
    public class SynDBHandler
    {
        #region 单例
        private static SynDBHandler m_Single;
        public static SynDBHandler Single
        {
            get
            {
                // The instance is created on the first read of Single.
                if (m_Single == null)
                {
                    m_Single = new SynDBHandler();
                }
                return m_Single;

            }
        }
        #endregion

        #region 属性
        /// <summary>
        /// 当前操作的数据库信息
        /// </summary>
        public DBInfo Info
        {
            get;
            set;
        }
        private DataBaseType m_CurrentDBType;
        public DataBaseType CurrentDBType
        {
            get
            {
                return m_CurrentDBType;
            }
            set
            {
                m_CurrentDBType = value;
                // Access reuses the shared OleDB service, while SqlServer and MySql each get a new
                // instance. Any other type leaves DBService as it was before.
                switch (m_CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                        this.DBService = new SqlDataBaseService();
                        break;
                    case DataBaseType.Access:
                        this.DBService = OleDBDataBaseService.Single;
                        break;
                    case DataBaseType.MySql:
                        this.DBService = new MySqlDataBaseService();
                        break;
                }
                // Open reads Info, so assigning this property while Info is null throws.
                if (this.DBService != null && !DBService.IsOpened)
                {
                    Open();
                }
            }
        }
        
        /// <summary>
        /// 当前数据源的服务
        /// </summary>
        public BaseDataBaseService DBService { get; set; }
        #endregion

        #region 方法
        public bool Open(string dbPath = "")
        {
            // This switch branches on Info.CurrentDBType, not on this handler's CurrentDBType
            // property, and the two can differ. Access opens by file path and password, and any
            // unlisted type returns false.
            switch (Info.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                case DataBaseType.MySql:
                    return DBService.Open(Info.DBServiceName, Info.DBName, Info.UserName, Info.Pwd,Info.IsUseUserName);
                case DataBaseType.Access:
                    return DBService.Open(Info.DBPath, Info.Pwd);
                default:
                    return false;
            }
        }

        public bool Open(string server,string dataBaseName,string userName,string password,bool shouldUseUserName)
        {
            // This passes straight through to DBService, which must already be set through
            // CurrentDBType.
            return DBService.Open(server, dataBaseName, userName, password, shouldUseUserName);
        }

        /// <summary>
        /// The answer goes to resultAction instead of being returned. For a type not listed below,
        /// resultAction is never called.
        /// </summary>
        public void IsExistByDataBase(Action<bool> resultAction)
        {
            switch (CurrentDBType)
            {
                case DataBaseType.Access:
                    // The file is looked up by DBName, not DBPath, in the service folder. For
                    // example, "school" is checked as school.mdb there.
                    var path = Path.Combine(PathHelper.GetPath(PathType.Service), Info.DBName + ".mdb");
                    var result = File.Exists(path);
                    resultAction(result);
                    break;
                case DataBaseType.MySql:
                    var queryAccess = String.Format("show databases like '{0}'", EscapeSqlLiteral(Info.DBName, true));
                    Single.DBService.ExcuteSqlQuery(queryAccess, (table, excepction) =>
                    {
                        // A query error is reported as false rather than thrown. For MySql, any
                        // returned row counts as existing.
                        if (excepction == null)
                        {
                            bool isExisted = table != null && table.Rows.Count > 0;
                            resultAction(isExisted);
                        }
                        else resultAction(false);
                    }, false);
                    break;
                case DataBaseType.SqlServer:
                    var queryString = String.Format("select count(*) from sys.databases where name='{0}'", EscapeSqlLiteral(Info.DBName, false));
                    Single.DBService.ExcuteSqlQuery(queryString, (table, excepction) =>
                    {
                        if (excepction == null)
                        {
                            // count(*) returns one row, so the first cell decides the result, and
                            // DBNull or 0 gives false.
                            bool isExisted = table != null && table.Rows.Count > 0
                                && table.Rows[0][0] != DBNull.Value && Convert.ToInt32(table.Rows[0][0]) > 0;
                            resultAction(isExisted);
                        }
                        else resultAction(false);
                    }, false);
                    break;
            }
        }

        /// <summary>
        /// Single quotes are doubled, so O'Brien becomes O''Brien. For MySql, backslashes are
        /// doubled too because they act as escapes there, so a\b becomes a\\b. A null value is
        /// returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value, bool escapeBackslash)
        {
            if (value == null)
                return value;
            if (escapeBackslash)
                value = value.Replace("\\", "\\\\");
            return value.Replace("'", "''");
        }
        #endregion
    }
}
