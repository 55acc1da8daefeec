namespace Selnetix.Comm
{
    /// <summary>
    /// 异常保存信息
    /// </summary>
    class ExceptionSaveInfo
    {
        /// <summary>
        /// 保存路径(不包含文件名)
        /// </summary>
        public string SavePath { get; set; }

        /// <summary>
        /// 保存文本路径
        /// </summary>
        public string TxtSavePath { get; set; }

        /// <summary>
        /// 保存类型
        /// </summary>
        public ExceptionType SaveType { get; set; }
    }
}
