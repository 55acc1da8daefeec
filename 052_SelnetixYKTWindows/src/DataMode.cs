using NPOI.OpenXmlFormats.Dml.Diagram;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 数据模式
    /// </summary>
    public enum DataMode
    {
        /// <summary>
        /// 从数据库请求
        /// </summary>
        DataBase = 0,
        /// <summary>
        ///  从软件缓存请求
        /// </summary>
        Cache = 1,
    }

    /// <summary>
    /// 授权分页的模式
    /// </summary>
    public enum AuthorizePagingMode
    {
        /// <summary>
        /// Paging is driven by the device list.
        /// </summary>
        Device,
        /// <summary>
        /// Paging is driven by the personnel list.
        /// </summary>
        Personnel,
    }
}
