namespace Selnetix.IDCard
{
    /// <summary>
    /// 从二代身份证读出的信息
    /// </summary>
    public class IDCardInfo
    {
        /// <summary>
        /// 姓名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 性别（证上的文字，如"男"）
        /// </summary>
        public string Sex { get; set; }

        /// <summary>
        /// 民族（证上的文字，不带"族"字）
        /// </summary>
        public string Nation { get; set; }

        /// <summary>
        /// 出生日期，yyyyMMdd
        /// </summary>
        public string Birth { get; set; }

        /// <summary>
        /// 公民身份号码
        /// </summary>
        public string IDNum { get; set; }

        /// <summary>
        /// 签发机关
        /// </summary>
        public string SignOrg { get; set; }

        /// <summary>
        /// 照片（图像文件字节）
        /// </summary>
        public byte[] IMG { get; set; }

        /// <summary>
        /// 住址
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// 有效期起始
        /// </summary>
        public string BeginValidity { get; set; }

        /// <summary>
        /// 有效期截止
        /// </summary>
        public string EndValidity { get; set; }
    }
}
