/*
 * Opens the old DK database so its rows can be read. Callers reach the shared instance through
 * Single, fill Info, and then set CurrentDBType. That setter picks the service for the type and
 * calls Open when the service is not already open. Open reads its connection values from Info and
 * hands them to the matching BaseDataBaseService.Open overload. DBService then holds the live
 * connection for whoever reads the old data.
 */
using Selnetix.DataBase;

namespace SynDKDataBaseTool
{
    /// <summary>
    /// 老版数据库的连接信息
    /// </summary>
    public class DBInfo
    {
        /// <summary>
        /// 数据库类型（Access 或 SqlServer）
        /// </summary>
        public DataBaseType CurrentDBType { get; set; }

        /// <summary>
        /// Access数据库文件路径
        /// </summary>
        public string DBPath { get; set; }

        /// <summary>
        /// SqlServer服务名（地址,端口）
        /// </summary>
        public string DBServiceName { get; set; }

        /// <summary>
        /// 数据库名
        /// </summary>
        public string DBName { get; set; }

        /// <summary>
        /// 用户名
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 密码（Access 为文件密码）
        /// </summary>
        public string Pwd { get; set; }

        /// <summary>
        /// 是否用用户名密码登入（否则 Windows 身份验证）
        /// </summary>
        public bool IsUseUserName { get; set; }
    }

    /// <summary>
    /// 老版（DK）软件数据库的访问，读出的数据再写入新版一卡通数据库（DBHandler）
    /// </summary>
    public class SynDBHandler
    {
        private static SynDBHandler m_Single;
        public static SynDBHandler Single
        {
            get
            {
                // The instance is created on first access and reused after that.
                if (m_Single == null)
                {
                    m_Single = new SynDBHandler();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 当前操作的数据库信息，须在 CurrentDBType 之前设置
        /// </summary>
        public DBInfo Info { get; set; }

        /// <summary>
        /// 设置数据库类型时生成对应的服务并按 Info 打开
        /// </summary>
        private DataBaseType m_CurrentDBType;
        public DataBaseType CurrentDBType
        {
            get { return m_CurrentDBType; }
            set
            {
                m_CurrentDBType = value;
                // SqlServer gets a new service object on each assignment, while Access reuses the
                // shared OleDBDataBaseService.Single. Any other value leaves DBService as it was,
                // so a previous service may be reopened below.
                switch (m_CurrentDBType)
                {
                    case DataBaseType.SqlServer:
                        DBService = new SqlDataBaseService();
                        break;
                    case DataBaseType.Access:
                        DBService = OleDBDataBaseService.Single;
                        break;
                }
                // A service that is already open is not opened again, so changing Info afterwards
                // has no effect until it is closed. The bool from Open is ignored here.
                if (DBService != null && !DBService.IsOpened)
                {
                    Open();
                }
            }
        }

        /// <summary>
        /// 老版数据库的服务
        /// </summary>
        public BaseDataBaseService DBService { get; set; }

        /// <summary>
        /// 按 Info 打开数据库
        /// </summary>
        public bool Open()
        {
            // The overload is chosen from Info.CurrentDBType, not from this class's CurrentDBType,
            // so the two should hold the same value. Info must be non-null here.
            switch (Info.CurrentDBType)
            {
                case DataBaseType.SqlServer:
                    // IsUseUserName picks between user name and password and the alternative
                    // login.
                    return DBService.Open(Info.DBServiceName, Info.DBName, Info.UserName, Info.Pwd, Info.IsUseUserName);
                case DataBaseType.Access:
                    // An Access database needs only the file path and its file password.
                    return DBService.Open(Info.DBPath, Info.Pwd);
                default:
                    return false;
            }
        }
    }
}
