/*
 * Holds the large-screen display settings as a lazily created singleton kept in LCDConfig.xml
 * beside the program. Single builds the instance and calls Init with the path and the root name
 * "Config". The base class then hands the root element to ReadConfig, while WriteConfig rebuilds
 * that root from the current properties. Settings live in two elements, AutoDisplay and
 * Statistics, each holding its values as attributes, with ID sets written as comma-separated
 * lists.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 大屏（LCD）显示配置：自动轮显的区域与间隔，统计模式、统计起始时间、提示语与所用 LED 屏
    /// </summary>
    public class LCDConfig : BaseXmlConfig
    {
        static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "LCDConfig.xml");

        /// <summary>
        /// Created on the first access of Single; until then no file is read.
        /// </summary>
        static LCDConfig m_Single = null;

        public static LCDConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new LCDConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 是否自动轮显区域
        /// </summary>
        public bool UseAutoDisplay { get; set; }

        /// <summary>
        /// 显示方式（LCDDisplayType 的值）
        /// </summary>
        public int SelectedLCDDisplayType { get; set; }

        /// <summary>
        /// 轮显间隔（秒）
        /// </summary>
        public int Second { get; set; }

        /// <summary>
        /// 轮显的区域ID
        /// </summary>
        public HashSet<int> SelectedAreaList { get; set; } = new HashSet<int>();

        /// <summary>
        /// 统计模式（LCDStatisticsMode 的值）
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// 统计时间模式（LCDStatisticsTimeMode 的值）
        /// </summary>
        public int TimeMode { get; set; }

        /// <summary>
        /// 统计起始时间，DateTime.MinValue 表示未设置
        /// </summary>
        public DateTime Time { get; set; } = DateTime.MinValue;

        /// <summary>
        /// 提示语
        /// </summary>
        public string Tip { get; set; } = string.Empty;

        /// <summary>
        /// 使用的 LED 屏ID
        /// </summary>
        public HashSet<int> LEDList { get; set; } = new HashSet<int>();

        /// <summary>
        /// Each attribute is read on its own, so a missing or unparsable one leaves its property at
        /// the current value. The two ID sets are the exception: whenever their element exists,
        /// they are replaced by what ReadIDs returns, which is an empty set when the attribute is
        /// absent.
        /// </summary>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                XElement xAutoDisplay = xRoot.Element("AutoDisplay"),
                         xStatistics = xRoot.Element("Statistics");
                int nValue;
                bool boolValue;
                DateTime timeValue;
                if (xAutoDisplay != null)
                {
                    if (xAutoDisplay.Attribute("UseAutoDisplay") != null && bool.TryParse(xAutoDisplay.Attribute("UseAutoDisplay").Value, out boolValue))
                        UseAutoDisplay = boolValue;
                    if (xAutoDisplay.Attribute("DisplayType") != null && int.TryParse(xAutoDisplay.Attribute("DisplayType").Value, out nValue))
                        SelectedLCDDisplayType = nValue;
                    if (xAutoDisplay.Attribute("Second") != null && int.TryParse(xAutoDisplay.Attribute("Second").Value, out nValue))
                        Second = nValue;
                    SelectedAreaList = ReadIDs(xAutoDisplay.Attribute("Areas"));
                }
                if (xStatistics != null)
                {
                    if (xStatistics.Attribute("Mode") != null && int.TryParse(xStatistics.Attribute("Mode").Value, out nValue))
                        Mode = nValue;
                    if (xStatistics.Attribute("TimeMode") != null && int.TryParse(xStatistics.Attribute("TimeMode").Value, out nValue))
                        TimeMode = nValue;
                    if (xStatistics.Attribute("Time") != null && DateTime.TryParse(xStatistics.Attribute("Time").Value, out timeValue))
                        Time = timeValue;
                    if (xStatistics.Attribute("Tip") != null)
                        Tip = xStatistics.Attribute("Tip").Value;
                    LEDList = ReadIDs(xStatistics.Attribute("LEDs"));
                }
            }
            catch (Exception ex)
            {
                // An exception stops reading at that point. Values already read are kept, the rest
                // keep their defaults, and the error is only logged.
                Log.WriteLog(string.Format("读取大屏配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            // RemoveAll drops the root's existing children and attributes first, so afterward it
            // holds only the two elements written below.
            xRoot.RemoveAll();
            xRoot.Add(new XElement("AutoDisplay",
                new XAttribute("UseAutoDisplay", UseAutoDisplay),
                new XAttribute("DisplayType", SelectedLCDDisplayType),
                new XAttribute("Second", Second),
                new XAttribute("Areas", string.Join(",", SelectedAreaList))));
            // Time is written as "yyyy-MM-dd HH:mm:ss", so the unset value DateTime.MinValue
            // becomes "0001-01-01 00:00:00". A null Tip is written as an empty attribute.
            xRoot.Add(new XElement("Statistics",
                new XAttribute("Mode", Mode),
                new XAttribute("TimeMode", TimeMode),
                new XAttribute("Time", Time.ToString("yyyy-MM-dd HH:mm:ss")),
                new XAttribute("Tip", Tip ?? string.Empty),
                new XAttribute("LEDs", string.Join(",", LEDList))));
        }

        /// <summary>
        /// 读取以逗号分隔的ID列表，非数字项跳过
        /// </summary>
        private static HashSet<int> ReadIDs(XAttribute xAttribute)
        {
            // Example: "3,,x,5,3" yields {3, 5}. The split drops the empty item, "x" fails to
            // parse, and the set absorbs the repeated 3.
            HashSet<int> result = new HashSet<int>();
            if (xAttribute != null)
            {
                int id;
                foreach (string item in xAttribute.Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (int.TryParse(item, out id))
                    {
                        result.Add(id);
                    }
                }
            }
            return result;
        }
    }
}
