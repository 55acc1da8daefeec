/*
 * Creates an empty Access (Jet) database file for the cloud service when none exists yet. The file
 * path is the service directory from PathHelper plus the configured DBName with an .mdb extension.
 * That path is rebuilt from CloudServiceConfig on every use, so a config change takes effect at
 * the next call. InitDataBase picks one of the two connection strings and hands it to the ADOX
 * catalog held by the singleton, which writes the file.
 */
using ADOX;
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using System;
using System.IO;

namespace Selnetix.Cloud.DBManager
{
    /// <summary>
    /// Access数据库处理类
    /// </summary>
    public class AccessHelper
    {
        /// <summary>
        /// 单例
        /// </summary>
        private static AccessHelper m_Single;

        /// <summary>
        /// 单例
        /// </summary>
        public static AccessHelper Single
        {
            get
            {
                if (m_Single == null)
                {
                    // The catalog is attached only on this lazy path. An instance made with the
                    // public constructor has no CatalogObj until one is assigned, and InitDataBase
                    // would then end in its catch block.
                    m_Single = new AccessHelper();
                    m_Single.CatalogObj = new CatalogClass();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 实例化数据库类
        /// </summary>
        public CatalogClass CatalogObj { get; set; }

        /// <summary>
        /// 无密码连接字符串
        /// </summary>
        public string NormalConnectStr
        {
            get
            {
                var dbFile = Path.Combine(PathHelper.GetPath(PathType.Service), CloudServiceConfig.Single.DBName + ".mdb");
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source= {0}", dbFile);
            }
        }

        /// <summary>
        /// 带密码连接字符串
        /// </summary>
        public string PwdConnectStr
        {
            get
            {
                var dbFile = Path.Combine(PathHelper.GetPath(PathType.Service), CloudServiceConfig.Single.DBName + ".mdb");
                // Points at the same file as NormalConnectStr and adds a fixed Jet database
                // password and an engine type, so a file created with this string needs that
                // password to be opened.
                return string.Format("Provider=Microsoft.Jet.OLEDB.4.0;Data Source= {0} ;Jet OLEDB:Database Password={1};Jet OLEDB:Engine Type=5", dbFile, "<ACCESS_DB_PASSWORD>");
            }
        }

        /// <summary>
        /// 初始空数据库
        /// </summary>
        /// <param name="usePwd">是否使用密码</param>
        public void InitDataBase(bool usePwd)
        {
            try
            {
                var dbFile = Path.Combine(PathHelper.GetPath(PathType.Service), CloudServiceConfig.Single.DBName + ".mdb");
                // An existing file is left as it is whatever usePwd says, so changing usePwd later
                // neither adds nor removes a password.
                if (!File.Exists(dbFile))
                {
                    var connStr = usePwd ? PwdConnectStr : NormalConnectStr;
                    CatalogObj.Create(connStr);
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged; the caller gets no return value and cannot tell that
                // creation failed.
                Log.WriteLog(string.Format("初始化Access数据库失败 原因：{0}", ex.Message));
            }
        }

        public AccessHelper()
        {

        }
    }
}
