/*
 * Picks a database service by type, opens it with the connection settings held in a DBInfo, and
 * reports whether the configured database exists. Setting CurrentDBType creates or picks the
 * service and opens it at once using Info, so Info must be assigned before that setter runs. Open
 * picks its argument set from Info.CurrentDBType, while IsExistByDataBase branches on the
 * handler's own CurrentDBType and gives its answer through a callback. Callers share one handler
 * through the lazily created Single instance.
 */
using System;
using System.IO;
using System.Linq;

using Selnetix.Comm.Helper;
using Selnetix.DataBase;

namespace SyleFen
{
    /// <summary>
    /// Connection settings read by SynDBHandler.Open and IsExistByDataBase. Server-based types use
    /// the service name, database name and credentials, and Access uses DBPath and Pwd.
    /// </summary>
    public class DBInfo
    {
        /// <summary>
        /// 当前数据库类型
        /// </summary>
        public DataBaseType CurrentDBType { get; set; }

        /// <summary>
        /// 数据库路径
        /// </summary>
        public string DBPath { get; set; }

        /// <summary>
        /// 服务名
        /// </summary>
        public string DBServiceName { get; set; }

        /// <summary>
        /// 数据库名
        /// </summary>
        public string DBName { get; set; }

        /// <summary>
        /// 数据库用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 登入数据库密码
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// Passed as the last argument to DBService.Open for MySql and SqlServer and not used for
        /// Access.
        /// </summary>
        public bool IsUseUserName { get; set; }
    }

    /// <summary>
    /// 处理和数据库的交互
    /// </summary>
    public class SynDBHandler
    {
        #region 单例

        private static SynDBHandler m_Single;
        /// <summary>
        /// Created on the first read and then returned on every later read.
        /// </summary>
        public static SynDBHandler Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SynDBHandler();
                }
                return m_Single;
            }
        }
        #endregion

        #region 数据库信息

        /// <summary>
        /// Must be set before CurrentDBType, because that setter may call Open, which reads Info.
        /// </summary>
        public DBInfo Info { get; set; }

        private DataBaseType m_CurrentDBType;

        /// <summary>
        /// 当前数据库类型
        /// </summary>
        public  DataBaseType CurrentDBType
        {
            get { return m_CurrentDBType; }
            // Each set replaces DBService. A type outside the three cases leaves the previous
            // service in place, and the open check below still applies to it.
            set
            {
                m_CurrentDBType = value;
                switch (m_CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                        DBService = new SqlDataBaseService();
                        break;
                    case DataBaseType.Access:
                        // Access reuses one shared OleDB service, while the other types get a
                        // fresh service each time this is set.
                        DBService = OleDBDataBaseService.Single;
                        break;
                    case DataBaseType.MySql:
                        DBService = new MySqlDataBaseService();
                        break;
                }
                // Only a service that is not yet open is opened, so reusing the shared Access
                // service does not open it a second time.
                if (DBService != null && !DBService.IsOpened)
                {
                    Open();
                }
            }
        }
        #endregion

        #region 当前数据库服务

        public BaseDataBaseService DBService { get; set; }

        #region 加载数据库

        /// <summary>
        /// 打开数据库
        /// </summary>
        /// <param name="dbPath"></param>
        /// <returns></returns>
        public bool Open(string dbPath = "")
        {
            // Uses Info.CurrentDBType rather than the handler's property, so the two must agree or
            // the arguments will not match the service.
            switch (Info.CurrentDBType)
            {
                case DataBaseType.MySql:
                case DataBaseType.SqlServer:
                    return DBService.Open( Info.DBServiceName, Info.DBName, Info.UserName, Info.Pwd, Info.IsUseUserName);
                case DataBaseType.Access:
                    return DBService.Open(Info.DBPath, Info.Pwd);
                default:
                    return false;
            }
        }

        /// <summary>
        /// 采集库打开
        /// </summary>
        /// <param name="server"></param>
        /// <param name="dataBaseName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <param name="shouldUseUserName"></param>
        /// <returns></returns>
        public bool Open(string server, string dataBaseName, string userName,
            string password, bool shouldUseUserName)
        {
            // Forwards to whichever service the last CurrentDBType assignment chose, so that
            // property must be set first.
            return DBService.Open(server, dataBaseName, userName, password, shouldUseUserName);
        }
        /// <summary>
        /// 指定数据库是否存在
        /// </summary>
        /// <param name="resultAction"></param>
        public void IsExistByDataBase(Action<bool> resultAction)
        {
            string sql;
            // For any type other than these three, resultAction is never invoked.
            switch (CurrentDBType)
            {
                case DataBaseType.Access:
                    {
                        // The local-file case checks the Service path plus DBName plus ".mdb" and
                        // ignores Info.DBPath. It never queries a database.
                        string path = Path.Combine(PathHelper.GetPath(PathType.Service), Info.DBName + ".mdb");
                        bool result = File.Exists(path);
                        resultAction.Invoke(result);
                    }
                    break;
                case DataBaseType.MySql:
                    {
                        // The MySQL statement returns one row per matching database name, so any
                        // row at all counts as existing.
                        sql = string.Format("show databases like '{0}'", EscapeMySqlString(Info.DBName));
                        Single.DBService.ExcuteSqlQuery(sql, (table, excepction) =>
                            {
                                if (excepction == null)
                                {
                                    bool isExist = table != null && table.Rows.Count > 0;
                                    resultAction.Invoke(isExist);
                                }
                                else
                                    resultAction.Invoke(false);
                            });
                    }
                    break;
                case DataBaseType.SqlServer:
                    {
                        // The count query always returns one row, so existence depends on its
                        // value: 0 gives false and 1 gives true.
                        sql = string.Format("select count(*) from sys.databases where name='{0}'", EscapeSqlString(Info.DBName));
                        Single.DBService.ExcuteSqlQuery(sql, (table, excepction) =>
                        {
                            if (excepction == null)
                            {
                                bool isExist = table != null && table.Rows.Count > 0
                                    && table.Rows[0][0] != DBNull.Value && Convert.ToInt32(table.Rows[0][0]) > 0;
                                resultAction.Invoke(isExist);
                            }
                            else
                                resultAction.Invoke(false);
                        });
                    }
                    break;
            }
        }

        /// <summary>
        /// Doubles single quotes so the name stays inside its literal, e.g. a'b becomes a''b.
        /// </summary>
        private static string EscapeSqlString(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        private static string EscapeMySqlString(string value)
        {
            // Backslashes are doubled before quotes, e.g. a\b'c becomes a\\b''c. Doing it in this
            // order keeps the added quotes from being affected by the backslash step.
            return value == null ? null : value.Replace("\\", "\\\\").Replace("'", "''");
        }
        #endregion
        #endregion
    }
}
