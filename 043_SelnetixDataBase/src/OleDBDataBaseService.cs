/*
 * Manages a single OLE DB connection to a Jet database file, with the same members as the MySQL
 * service. Open only builds and configures the connection from a file path and notifies the base
 * class; it does not open it. The latest executer from NewDBCommandExecuterCore is kept in a
 * field: IsOpened reads that executer's connection, while State reads the stored connection
 * directly. BeginTransaction opens the shared connection when TestDataBaseAvailable reports false,
 * then starts the transaction on it.
 */
using System;
using System.Data.OleDb;
using System.Data;
using Selnetix.Comm;
using System.Data.Common;

namespace Selnetix.DataBase
{
    public class OleDBDataBaseService:BaseDataBaseService
    {
        
        private OleDbConnection m_oleDbConnection;
        /// <summary>
        /// A Jet 4.0 template that takes only the file path in {0}.
        /// </summary>
        private String NormalConnectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source= {0}";
        /// <summary>
        /// The template for password-protected files: {0} takes the path and {1} a password, with
        /// Engine Type=5 set.
        /// </summary>
        private String PwdConnectStr = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source= {0} ;Jet OLEDB:Database Password={1};Jet OLEDB:Engine Type=5";

        /// <summary>
        /// Set by NewDBCommandExecuterCore. IsOpened depends on it, so IsOpened stays false until
        /// an executer has been created.
        /// </summary>
        private BaseCmdExecuterService dbCommandExecuter;
        private static OleDBDataBaseService m_Single;

        public static OleDBDataBaseService Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new OleDBDataBaseService();
                }
                return m_Single;
            }
        }


        /// <summary>
        /// 连接
        /// </summary>
        public OleDbConnection Connection
        {
            get { return m_oleDbConnection; }
        }

        /// <summary>
        /// 是否已经连接
        /// </summary>
        public override bool IsOpened
        {
            get
            {
                bool isOpen = false;
                if (dbCommandExecuter != null && dbCommandExecuter.Connection != null)
                {
                    isOpen = dbCommandExecuter.Connection.State == ConnectionState.Open;
                }
                return isOpen;
            }
        }

        /// <summary>
        /// 连接的状态
        /// </summary>
        public override ConnectionState State
        {
            get
            {
                ConnectionState state = ConnectionState.Closed;
                if (m_oleDbConnection != null)
                {
                    state = m_oleDbConnection.State;
                }
                return state;
            }
        }

        /// <summary>
        /// 打开数据连接
        /// </summary>
        /// <param name="filePath">文件路径</param>
        /// <param name="pwd">数据库密码</param>
        /// <returns></returns>
        public override bool Open(string filePath, string pwd = "")
        {
           
            bool isSucess= true;
            string connectionStr = "";
            // A blank or whitespace-only pwd selects the plain template; path "data.mdb" then
            // yields "Provider=Microsoft.Jet.OLEDB.4.0;Data Source= data.mdb".
            if(string.IsNullOrWhiteSpace(pwd))
            {
                connectionStr = string.Format(NormalConnectStr, filePath);
            }
            else
            {
                connectionStr = string.Format(PwdConnectStr, filePath, "YOUR_DB_PASSWORD");
            }
            // The same rebuild rule as the MySQL service: a new connection is made only when none
            // exists, the current one is Closed, or the string differs.
            if(m_oleDbConnection == null || m_oleDbConnection.State == ConnectionState.Closed|| m_oleDbConnection.ConnectionString != connectionStr)
            {
                isSucess = false;
                try
                {
                    Close();
                    m_oleDbConnection = new OleDbConnection();
                    m_oleDbConnection.ConnectionString = connectionStr;
                    // Success here means the connection was created and configured. No Open call
                    // is made, so State stays Closed until something opens it.
                    isSucess = true;
				OnConnectionChanged(this.m_oleDbConnection);
                }
                catch (Exception ex)
                {
                    // Clearing the field makes State fall back to Closed and CopyConnection return
                    // null.
                    m_oleDbConnection = null;
                    Log.WriteLog(string.Format("连接Access数据库失败 原因：{0}", ex.Message), LogLevel.Error);
                }
            }
            return isSucess;
        }

        /// <summary>
        /// 打开数据连接
        /// </summary>
        /// <returns></returns>
        public override bool Open()
        {
            bool isSucess = true;
            // True at once when IsOpened is true; with no stored connection the result is false.
            if (!IsOpened)
            {
                isSucess = false;
                if (m_oleDbConnection != null && (m_oleDbConnection.State == ConnectionState.Closed || m_oleDbConnection.State == ConnectionState.Broken))
                {
                    try
                    {
                        isSucess = true;
                    }
                    catch (Exception ex)
                    {
                        m_oleDbConnection = null;
                        Log.WriteLog(string.Format("打开数据库连接失败, 原因: {0}", ex.Message), LogLevel.Error);
                    }
                }
            }
            return isSucess;
        }

        /// <summary>
        /// 关闭数据库
        /// </summary>
        /// <returns></returns>
        public override bool Close()
        {
            bool isSucess = true;
            try
            {
                // Only a connection that is not Closed gets closed. The object is kept, so Open
                // can compare its string and CopyConnection can copy it.
                if (m_oleDbConnection != null && m_oleDbConnection.State != ConnectionState.Closed)
                {
                    m_oleDbConnection.Close();
                }
            }
            catch (Exception ex)
            {
                isSucess = false;
                Log.WriteLog(string.Format("关闭数据库失败, 原因: {0}", ex.Message), LogLevel.Error);
            }
            return isSucess;
        } 

        #region SQL 处理
        internal override BaseCmdExecuterService NewDBCommandExecuterCore(bool isQueryDBCommandExecuter = true)
        {
            // Each call replaces the stored executer, so IsOpened afterwards reflects the new
            // executer's connection.
            if (isQueryDBCommandExecuter)
            {
                dbCommandExecuter = new OleDBQueryService(this);
            }
            else
            {
                dbCommandExecuter = new OleDBNonQueryService(this);
            }
            return dbCommandExecuter;
        }

        internal override DbConnection CopyConnection()
        {
            OleDbConnection oleDbConnection = null;
            // Copies the string back from the existing connection; returns null when there is no
            // connection or its string is empty.
            if (m_oleDbConnection != null && !string.IsNullOrEmpty(m_oleDbConnection.ConnectionString))
            {
                oleDbConnection = new OleDbConnection();
                oleDbConnection.ConnectionString = m_oleDbConnection.ConnectionString;
            }
            return oleDbConnection;
        }

        /// <summary>
        /// 新开一个数据连接的事务
        /// </summary>
        /// <returns></returns>
        public override DbTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            OleDbTransaction oleDbTransaction = null;
            if (Connection != null)
            {
                try
                {
                    // Unlike the MySQL service, the transaction starts on the shared connection
                    // itself, which is opened first when TestDataBaseAvailable returns false.
                    if (!TestDataBaseAvailable()) 
                    {
                        Connection.Open();
                    }
                    oleDbTransaction = Connection.BeginTransaction();
                }
                catch (Exception ex)
                {
                    // Failures are logged and give a null transaction.
                    Log.WriteLog(string.Format("开启数据库事失败, 原因: {0}", ex.Message), LogLevel.Error);
                }
            }
            return oleDbTransaction;
        } 
        #endregion

        
    }
}
