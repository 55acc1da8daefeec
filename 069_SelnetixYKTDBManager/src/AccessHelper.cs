/*
 * Creates the local Access .mdb database file when it is missing, through an ADOX catalog held by
 * a lazily built shared instance. The file sits in the service folder under the configured
 * database name. Each connection-string property rebuilds that path on every read, so a changed
 * name in YKTServiceConfig takes effect on the next call. InitDataBase picks the password or plain
 * connection string and logs failures rather than throwing them.
 */
using ADOX;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using System;
using System.Data.OleDb;
using System.IO;

namespace Selnetix.YKT.DBManager
{
    public class AccessHelper
    {
        private static AccessHelper m_Single;

        public static AccessHelper Single
        {
            get
            {
                if (null == m_Single)
                {
                    m_Single = new AccessHelper();

                    m_Single.CatalogObj = new CatalogClass();
                }

                return m_Single;
            }
        }

        public CatalogClass CatalogObj { get; set; }

        /// <summary>
        /// 非加密的数据库
        /// </summary>
        public string NormalConnectStr
        {
            get
            {
                string dbPath = Path.Combine(PathHelper.GetPath(PathType.Service), $"{YKTServiceConfig.Single.DBName}.mdb");

                return $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source= {dbPath}";
            }
        }

        /// <summary>
        /// 加密的数据库
        /// </summary>
        public string PwdConnectStr
        {
            get
            {
                string dbPath = Path.Combine(PathHelper.GetPath(PathType.Service), $"{YKTServiceConfig.Single.DBName}.mdb");

                return $"Provider=Microsoft.Jet.OLEDB.4.0;Data Source= {dbPath} ;Jet OLEDB:Database Password={"<ACCESS_DB_PASSWORD>"};Jet OLEDB:Engine Type=5";
            }
        }

        /// <summary>
        /// 初始化数据库
        /// </summary>
        /// <param name="usePwd">是否需要设置密码</param>
        public void InitDataBase(bool usePwd)
        {
            try
            {
                string dbPath = Path.Combine(PathHelper.GetPath(PathType.Service), $"{YKTServiceConfig.Single.DBName}.mdb");

                // Create runs only for a missing file, so an existing database is left as it is
                // and usePwd has no effect on it.
                if (!File.Exists(dbPath))
                {
                    var connectStr = usePwd ? this.PwdConnectStr : this.NormalConnectStr;

                    CatalogObj.Create(connectStr);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"初始化Access数据库失败 原因：{ex.Message}", LogLevel.Error);
            }
        }
    }
}
