namespace Selnetix.Search
{
    /// <summary>
    /// F395 搜索返回的对象
    /// </summary>
    public class F395SearchInfo
    {
        /// <summary>
        /// 型号
        /// </summary>
        public string type { get; set; }

        /// <summary>
        /// 版本号
        /// </summary>
        public string version { get; set; }

        /// <summary>
        /// IP地址
        /// </summary>
        public string ip { get; set; }

        /// <summary>
        /// MAC地址
        /// </summary>
        public string mac { get; set; }
        /// <summary>
        /// 全球唯一识别码
        /// </summary>
        public string uuid { get; set; }

        /// <summary>
        /// Serial number as reported by the device.
        /// </summary>
        public string sn { get; set; }
    }
}
