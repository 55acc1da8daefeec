/*
 * Holds one SqlConnection behind a shared instance created on first use, and offers synchronous
 * open, close, status and execute operations on it. Open builds an integrated-security connection
 * string from a server and database name, and reuses a connection that is still usable. The
 * execute methods run only while IsOpened reports a usable connection. Errors become return
 * values: Open and Close log them and return false, while the execute methods return false and
 * pass the exception back through an out parameter.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Selnetix.DataBase
{
    /// <summary>
    /// 数据库操作
    /// </summary>
    public class DataBaseManager
    {
        /// <summary>
        /// (Sql)数据库连接
        /// </summary>
        private SqlConnection m_sqlConnection = null;
        /// <summary>
        /// 数据库操作处理器的单例
        /// </summary>
        private static DataBaseManager m_Single;

        /// <summary>
        /// 得到数据库操作处理器的单例
        /// </summary>
        public static DataBaseManager Single
        {
            get 
            {
                // The instance is created on first access and then kept in the static field.
                if (m_Single == null)
                {
                    m_Single = new DataBaseManager();
                }
                return m_Single;
            }
        }
        /// <summary>
        /// 返回数据库连接是否打开
        /// </summary>
        /// <remarks>数据库连接状态可能是closed, open, connecting, executing, fetching, broken</remarks>
        public bool IsOpened
        {
            get
            {
                bool bResult = false;
                if (m_sqlConnection != null)
                {
                    // ConnectionState is a flags enum with Closed as zero. Open combined with
                    // Executing or Fetching counts as opened, but any state carrying the Broken or
                    // Connecting flag does not.
                    bResult = m_sqlConnection.State != ConnectionState.Closed
                            && (m_sqlConnection.State & ConnectionState.Broken) != ConnectionState.Broken
                            && (m_sqlConnection.State & ConnectionState.Connecting) != ConnectionState.Connecting;
                }

                return bResult;
            }
        }
        /// <summary>
        /// 返回数据库连接的状态
        /// </summary>
        /// <remarks>数据库连接状态可能是closed, open, connecting, executing, fetching, broken</remarks>
        public ConnectionState State
        {
            get
            {
                // With no connection object yet, Closed is reported rather than null.
                ConnectionState state = ConnectionState.Closed;
                if (m_sqlConnection != null)
                {
                    state = m_sqlConnection.State;
                }

                return state;
            }
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <param name="server">数据库服务器名字</param>
        /// <param name="dataBaseName">数据库名字</param>
        public bool Open(string server, string dataBaseName)
        {
            bool result = true;
            // A connection that is open or connecting is reused as is, and the method
            // reports success without reconnecting.
            if (m_sqlConnection == null
                || m_sqlConnection.State == ConnectionState.Closed
                || (m_sqlConnection.State & ConnectionState.Broken) == ConnectionState.Broken)
            {
                //出错标志,只有查询执行失败后才会打印出错日志
                result = false;
                try
                {
                    //新建一个Sql连接 
                    m_sqlConnection = new SqlConnection();

                    //设置连接数据库需要的信息
                    m_sqlConnection.ConnectionString = string.Format("data source={0};initial catalog={1};Integrated Security=SSPI",
                                                                        server,
                                                                        dataBaseName);

                    //打开连接准备通信
                    m_sqlConnection.Open();

                    result = true;
                }
                catch (Exception e)
                {
                    // Clearing the field makes State report Closed and IsOpened false until a
                    // later Open succeeds.
                    m_sqlConnection = null;
                    Comm.Log.WriteLog(string.Format("打开服务器\"{0}\"上的数据库\"{1}\"失败, 原因: {2}",
                                            server,
                                            dataBaseName,
                                            e.Message), Comm.LogLevel.Error);
                }
            }

            return result;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public bool Close()
        {
            bool result = true;
            try
            {
                // The connection object is kept after closing, so a later Open sees Closed and
                // builds a new SqlConnection.
                if (m_sqlConnection != null
                    && m_sqlConnection.State != ConnectionState.Closed)
                {
                    m_sqlConnection.Close();
                }
            }
            catch (Exception e)
            {
                // false comes only from an exception thrown by Close; a missing or already closed
                // connection counts as success.
                result = false;
                Comm.Log.WriteLog(string.Format("关闭数据库失败, 原因: {0}",
                    e.Message), Comm.LogLevel.Error);
            }

            return result;
        }

        /// <summary>
        /// 执行Sql语句
        /// </summary>
        /// <param name="sql">要执行的Sql语句</param>
        public bool ExcuteSqlNonQuery(string sql, out int effectCount, out Exception exception)
        {
            bool bResult = false;
            effectCount = -1;
            exception = null;

            //执行Sql语句
            try
            {
                // An unusable connection and null or empty text both give false with a null
                // exception, so the result alone cannot tell them apart; effectCount then stays
                // -1.
                if (IsOpened)
                {
                    if (!string.IsNullOrEmpty(sql))
                    {
                        // The command runs on the shared connection with no parameters, so the SQL
                        // text must be complete as given.
                        SqlCommand sqlCmd = new SqlCommand(sql, m_sqlConnection);
                        effectCount = sqlCmd.ExecuteNonQuery();
                        bResult = true;
                    }
                }
            }
            catch (Exception e)
            {
                exception = e;
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// 执行Sql查询语句
        /// </summary>
        /// <param name="sql">要执行的Sql语句</param>
        public bool ExcuteSqlQuery(string sql, out DataTable dataTable, out Exception exception)
        {
            bool bResult = false;
            // The out table is always a new object, and it stays empty when the connection is not
            // usable.
            dataTable = new DataTable();
            exception = null;

            //执行Sql语句
            try
            {
                // Unlike ExcuteSqlNonQuery, this method does not check the text for null or empty.
                // Any error raised by the adapter comes back through exception, with false as the
                // result.
                if (IsOpened)
                {
                    SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sql, m_sqlConnection);
                    sqlDataAdapter.Fill(dataTable);
                    bResult = true;
                }
            }
            catch (Exception e)
            {
                exception = e;
                bResult = false;
            }

            return bResult;
        }
    }
}
