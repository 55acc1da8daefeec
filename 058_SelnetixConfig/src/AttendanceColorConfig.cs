/*
 * Keeps a process-wide table from integer event IDs to WPF brushes, read from and written to an
 * XML file beside the startup path. The Single getter creates the instance on first use, gives it
 * an empty dictionary and then calls Init with the path and root name "Config". ReadConfig and
 * WriteConfig are the overrides that turn "Exception"/"Item" elements into ColorRecord entries and
 * back. DefaultConfig replaces the whole table with built-in colors and then calls SaveConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

using System.Xml.Linq;
using System.IO;

using System.Drawing;
using System.Windows.Media;

namespace Selnetix.Config
{
    /// <summary>
    ///  颜色配置信息
    /// </summary>
    public class AttendanceColorConfig : BaseXmlConfig
    {
        /// <summary>
        /// 获取配置文件路径
        /// </summary>
        private static string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.File), "AttendanceColorConfig.xml");

        private static AttendanceColorConfig m_Single;
        /// <summary>
        /// 单例
        /// </summary>
        public static AttendanceColorConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new AttendanceColorConfig();
                    // Assigned before Init so the getter never hands out a null ColorDic;
                    // ReadConfig replaces it with its own fresh dictionary when it runs.
                    m_Single.ColorDic = new Dictionary<int, ColorRecord>();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 颜色配置信息集合
        /// </summary>
        public Dictionary<int, ColorRecord> ColorDic { get; set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // A fresh dictionary on every read drops entries from an earlier load. If the root
                // has no "Exception" child, Element returns null, the Elements call throws, and
                // the catch logs it with this dictionary left empty.
                ColorDic = new Dictionary<int, ColorRecord>();
                var items = xRoot.Element("Exception").Elements("Item").
                    Where(colorRecord => colorRecord.Attribute("ID") != null && colorRecord.Attribute("ID").Value != null && colorRecord.Attribute("Color") != null && colorRecord.Attribute("Color").Value != null);
                // Items lacking an ID or Color attribute are filtered out; ToList here runs the
                // query once only to test for emptiness, and the foreach runs it again.
                if (items != null && items.ToList().Count > 0)
                {
                    foreach (var item in items)
                    {
                        ColorRecord color = new ColorRecord();

                        string colorText = item.Attribute("Color").Value;

                        // FromHtml parses the HTML-style text, e.g. "#FF0000" gives A=255, R=255,
                        // G=0, B=0, and those channels are copied into a WPF Color for the brush.
                        // Text it cannot parse throws and ends the read through the catch, keeping
                        // the items already added.
                        System.Drawing.Color c = System.Drawing.ColorTranslator.FromHtml(colorText);

                        color.Color = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));

                        int res;
                        // An ID that fails to parse leaves ID at 0, so that item is stored under
                        // key 0.
                        if (int.TryParse(item.Attribute("ID").Value, out res))
                        {
                            color.ID = res;
                        }

                        // The first item for an ID wins; later duplicates are skipped instead of
                        // making Add throw.
                        if(!ColorDic.ContainsKey(color.ID))
                        {
                            ColorDic.Add(color.ID, color);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("读取考勤报表配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll clears the root's children and attributes, so only the current
                // dictionary is written; a null or empty dictionary leaves the root with no
                // "Exception" element.
                xRoot.RemoveAll();

                if (ColorDic != null && ColorDic.Count > 0)
                {
                    XElement treeItems = new XElement("Exception");

                    foreach (var item in ColorDic)
                    {
                        XElement xItem = new XElement("Item",
                            new XAttribute("ID", item.Key),
                            new XAttribute("Color", item.Value.Color.Color.ToString()));
                        treeItems.Add(xItem);
                    }
                    xRoot.Add(treeItems);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("写入考勤报表配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }
        /// <summary>
        /// 初始化颜色配置信息
        /// </summary>
        public void DefaultConfig()
        {
            // A new dictionary means the defaults fully replace what was loaded. Keys are 0 and
            // then powers of two from 1 to 1024, and each ColorRecord carries the same number as
            // its key.
            ColorDic = new Dictionary<int, ColorRecord>();
            //正常
            ColorDic.Add(0, new ColorRecord(0, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 0, 0))));
            //迟到
            ColorDic.Add(1, new ColorRecord(1, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 255, 0))));
            //早退
            ColorDic.Add(2, new ColorRecord(2, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 76, 64))));
            //旷工
            ColorDic.Add(4, new ColorRecord(4, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(219, 78, 2))));
            //请假
            ColorDic.Add(8, new ColorRecord(8, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 238, 28))));
            //公出
            ColorDic.Add(16, new ColorRecord(16, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(0, 122, 255))));
            //出差
            ColorDic.Add(32, new ColorRecord(32, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(153, 153, 255))));
            //加班
            ColorDic.Add(64, new ColorRecord(64, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(227, 170, 203))));
            //未签到
            ColorDic.Add(128, new ColorRecord(128, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(252, 210, 0))));
            //缺卡
            ColorDic.Add(256, new ColorRecord(256, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(254, 76, 64))));
            //上班未刷
            ColorDic.Add(512, new ColorRecord(512, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 133, 71))));
            //下班未刷
            ColorDic.Add(1024, new ColorRecord(1024, new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 133, 71))));

            // SaveConfig is called on the rebuilt table within the same call, so callers do not
            // call it separately.
            SaveConfig();
        }
    }

    /// <summary>
    /// 颜色配置信息
    /// </summary>
    public class ColorRecord
    {
        /// <summary>
        /// 颜色对应的事件类型
        /// </summary>
        public int ID { get; set; }
        /// <summary>
        /// 颜色
        /// </summary>
        public SolidColorBrush Color { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ColorRecord()
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ColorRecord(int id, SolidColorBrush color)
        {
            // The ID is kept apart from the dictionary key; DefaultConfig passes the same number
            // for both so record and key agree.
            this.ID = id;
            this.Color = color;
        }
    }
}
