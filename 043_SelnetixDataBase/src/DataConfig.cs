namespace Selnetix.DataBase
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataBaseType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown = -1,
        /// <summary>
        /// sqlserver
        /// </summary>
        SqlServer = 1,
        /// <summary>
        /// access
        /// </summary>
        Access = 2,
        /// <summary>
        /// mysql
        /// </summary>
        MySql = 3,
    }
    /// <summary>
    /// Sql服务器登陆方式
    /// </summary>
    public enum SqlValidType
    {
        /// <summary>
        /// 本机windows账户认证
        /// </summary>
        Window = 1,
        /// <summary>
        /// Sql账户认证
        /// </summary>
        SqlServer = 2,
    }
}
