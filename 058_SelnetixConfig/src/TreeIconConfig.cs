/*
 * Loads tree-node icon names from TreeIconConfig.xml in the current path, per object type and per
 * node state, and looks them up. ReadConfig rebuilds TreeIconDic from each Tree element's TypeID
 * and its Status children. GetResource returns the icon for a type and state, or else defers to a
 * fallback supplied by the caller, which gets the whole dictionary. The single instance is created
 * and initialized on first access to Single.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.Config
{
    /// <summary>
    /// 树节点图标状态
    /// </summary>
    public enum TreeIconStatus
    {
        /// <summary>
        /// 正常
        /// </summary>
        Normal,
        /// <summary>
        /// 鼠标悬停
        /// </summary>
        MouseOver,
        /// <summary>
        /// 门已关
        /// </summary>
        DoorClosed,
        /// <summary>
        /// 门已开
        /// </summary>
        DoorOpend
    }

    /// <summary>
    /// 一种树节点状态的图标
    /// </summary>
    public class TreeIconStatusStruct
    {
        /// <summary>
        /// 图标资源名
        /// </summary>
        public string Icon { get; set; }
    }

    /// <summary>
    /// 一个对象类型的树节点图标, 按状态分
    /// </summary>
    public class TreeIconStruct
    {
        public TreeIconStruct()
        {
            StatusList = new Dictionary<TreeIconStatus, TreeIconStatusStruct>();
        }

        /// <summary>
        /// 对象类型ID
        /// </summary>
        public int TypeID { get; set; }

        /// <summary>
        /// 各状态的图标
        /// </summary>
        public Dictionary<TreeIconStatus, TreeIconStatusStruct> StatusList { get; set; }
    }

    /// <summary>
    /// 树节点图标配置 (TreeIconConfig.xml: &lt;Config&gt;&lt;Tree TypeID="" &gt;&lt;Status Name="Normal" Icon="" /&gt;&lt;/Tree&gt;&lt;/Config&gt;)
    /// </summary>
    public class TreeIconConfig : BaseXmlConfig
    {
        private static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.CurrentPath), "TreeIconConfig.xml");

        private static TreeIconConfig m_Single;

        public static TreeIconConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new TreeIconConfig();
                    // Init gets the file path and the expected root element name.
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        /// <summary>
        /// 按对象类型ID的图标
        /// </summary>
        public Dictionary<int, TreeIconStruct> TreeIconDic { get; private set; } = new Dictionary<int, TreeIconStruct>();

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // A fresh dictionary is built on each read, so types no longer in the file are
                // dropped. If an exception stops reading, the types parsed before it are kept.
                TreeIconDic = new Dictionary<int, TreeIconStruct>();
                foreach (var tree in xRoot.Elements("Tree"))
                {
                    int typeID;
                    // A Tree is skipped if it has no TypeID, a TypeID that is not an integer, or
                    // one already seen, so the first occurrence wins.
                    if (tree.Attribute("TypeID") == null || !int.TryParse(tree.Attribute("TypeID").Value, out typeID) || TreeIconDic.ContainsKey(typeID))
                    {
                        continue;
                    }
                    var record = new TreeIconStruct() { TypeID = typeID };
                    foreach (var status in tree.Elements("Status"))
                    {
                        TreeIconStatus statusType;
                        // A Status needs both Name and Icon. Enum.TryParse here is case-sensitive
                        // and also accepts numeric text such as "1". A repeated state keeps its
                        // first Icon.
                        if (status.Attribute("Name") != null && status.Attribute("Icon") != null
                            && Enum.TryParse(status.Attribute("Name").Value, out statusType) && !record.StatusList.ContainsKey(statusType))
                        {
                            record.StatusList.Add(statusType, new TreeIconStatusStruct() { Icon = status.Attribute("Icon").Value });
                        }
                    }
                    // A type is added even when none of its Status entries could be used, and then
                    // GetResource falls back for every state of that type.
                    TreeIconDic.Add(typeID, record);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载树图标配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 获取类型在该状态下的图标; 没有配置时由notFoundFunc从整个字典中给出
        /// </summary>
        public string GetResource(int typeID, Func<Dictionary<int, TreeIconStruct>, string> notFoundFunc, TreeIconStatus status)
        {
            TreeIconStruct record;
            TreeIconStatusStruct statusRecord;
            // Both the type and the requested state must be configured. For example, a type with
            // only Normal, asked for MouseOver, goes to notFoundFunc.
            if (TreeIconDic.TryGetValue(typeID, out record) && record.StatusList.TryGetValue(status, out statusRecord))
            {
                return statusRecord.Icon;
            }
            // With no fallback given, the result is an empty string.
            return notFoundFunc != null ? notFoundFunc(TreeIconDic) : string.Empty;
        }
    }
}
