using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.DataBase;
using Selnetix.Language;
using System.Collections.Concurrent;

namespace Selnetix.DataStructure
{
    /// <summary>
    /// 数据
    /// </summary>
    public static class DBServiceHelper
    {
        /// <summary>
        /// 数据库服务对象
        /// </summary>
        public static BaseDataBaseService DBService;

        /// <summary>
        /// 数据库类型
        /// </summary>
        public static DataBaseType CurrentDBType;
    }
}
