// IDCardHelper is the project's wrapper over the ID card reader vendor SDK, which is not part of
// this source. This is its plain form: no reader is ever found, so ConnectDevice reports no
// device (0) and ReadIDCard reads no card (null); AddressCodeDic is real data.
using System.Collections.Generic;

namespace Selnetix.IDCard
{
    /// <summary>
    /// 身份证阅读器帮助类（单例）
    /// </summary>
    public class IDCardHelper
    {
        private static readonly IDCardHelper single = new IDCardHelper();

        /// <summary>
        /// 单例
        /// </summary>
        public static IDCardHelper Single
        {
            get { return single; }
        }

        private IDCardHelper()
        {
        }

        /// <summary>
        /// 身份证号前两位（省级行政区划代码）与省级行政区名称
        /// </summary>
        public Dictionary<int, string> AddressCodeDic { get; } = new Dictionary<int, string>()
        {
            { 11, "北京市" }, { 12, "天津市" }, { 13, "河北省" }, { 14, "山西省" }, { 15, "内蒙古自治区" },
            { 21, "辽宁省" }, { 22, "吉林省" }, { 23, "黑龙江省" },
            { 31, "上海市" }, { 32, "江苏省" }, { 33, "浙江省" }, { 34, "安徽省" }, { 35, "福建省" }, { 36, "江西省" }, { 37, "山东省" },
            { 41, "河南省" }, { 42, "湖北省" }, { 43, "湖南省" }, { 44, "广东省" }, { 45, "广西壮族自治区" }, { 46, "海南省" },
            { 50, "重庆市" }, { 51, "四川省" }, { 52, "贵州省" }, { 53, "云南省" }, { 54, "西藏自治区" },
            { 61, "陕西省" }, { 62, "甘肃省" }, { 63, "青海省" }, { 64, "宁夏回族自治区" }, { 65, "新疆维吾尔自治区" },
            { 71, "台湾省" }, { 81, "香港特别行政区" }, { 82, "澳门特别行政区" },
        };

        /// <summary>
        /// 连接阅读器，返回大于 0 的句柄表示已连接；没有阅读器时返回 0
        /// </summary>
        public int ConnectDevice()
        {
            return 0;
        }

        /// <summary>
        /// 读卡，未读到卡时返回 null
        /// </summary>
        public IDCardInfo ReadIDCard()
        {
            return null;
        }
    }
}
