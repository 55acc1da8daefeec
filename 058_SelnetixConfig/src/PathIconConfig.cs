/*
 * Resolves toolbar icons drawn from path markup instead of image files. ReadConfig fills
 * PathDataDic from the Data elements in PathIconConfig.xml, each with a Key and a Value, where the
 * Value is geometry markup. Both GetResource overloads run Geometry.Parse on the stored markup, so
 * each call returns a new Geometry. Entries are loaded once, on first access through Single.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.Config
{
    /// <summary>
    /// 工具栏按钮配置图标配置
    /// </summary>
    public class PathIconConfig : BaseIconConfig
    {
        private static PathIconConfig m_Single;
        /// <summary>
        /// 系统唯一的（主程序配置的图标资源配置）
        /// </summary>
        public static PathIconConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new PathIconConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.CurrentPath), "PathIconConfig.xml");
        /// <summary>
        /// 图标字典
        /// </summary>
        public Dictionary<string, IconStruct> PathDataDic { get; private set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                if (xRoot != null)
                {
                    PathDataDic = new Dictionary<string, IconStruct>();
                    var itemPathRecord = xRoot.Elements("Data").Where(data => data.Attribute("Key") != null && data.Attribute("Key").Value != null
                        && data.Attribute("Value") != null && data.Attribute("Value").Value != null);
                    if (itemPathRecord != null && itemPathRecord.ToList().Count > 0)
                    {
                        string key = string.Empty;
                        string value = string.Empty;
                        foreach (var item in itemPathRecord)
                        {
                            key = item.Attribute("Key").Value.ToString();
                            value = item.Attribute("Value").Value.ToString();
                            // Keys or values that are blank or whitespace are skipped, and for a
                            // repeated key the first entry wins.
                            if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value) && !PathDataDic.ContainsKey(key))
                            {
                                PathDataDic.Add(key, new IconStruct(key, value));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载路径图标资源配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 获取图标
        /// </summary>
        /// <param name="m_struct"></param>
        /// <returns></returns>
        public override object GetResource(IconStruct m_struct)
        {
            if (m_struct != null)
            {
                // Markup such as "M0,0 L10,10" becomes a path geometry. Invalid markup makes
                // Geometry.Parse throw, and because this method does not catch it, the exception
                // reaches the caller.
                return Geometry.Parse(m_struct.Value);
            }
            return null;
        }

        /// <summary>
        /// 获取图标
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override object GetResource(string key)
        {
            // Returns null for a blank key or a key that is not in the dictionary. PathDataDic
            // must already be built by ReadConfig.
            if (!string.IsNullOrWhiteSpace(key) && PathDataDic.ContainsKey(key))
            {
                return Geometry.Parse(PathDataDic[key].Value);
            }
            return null;
        }
    }
}
