/*
 * Builds a cache of context menus from MenuConfig.xml, indexed first by ModuleType and then by
 * menu TypeID. Each Type element groups Menu elements, and each Menu becomes a MenuStruct whose
 * Item trees CreateItemRecord builds recursively from the element attributes. The root's Assmbly
 * attribute is resolved against PathHelper.AppPath to give AssemblyPath. The Single accessor must
 * create CacheMenuRecordDic before Init runs, because ReadConfig adds entries to it instead of
 * creating it.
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
    /// 菜单配置
    /// </summary>
    public class MenuConfig : BaseXmlConfig
    {
        private static readonly string ConfigPath = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "MenuConfig.xml");

        private static MenuConfig m_Single;

        /// <summary>
        /// Public and mutable. ReadConfig never clears it, so on a second read existing ModuleType
        /// entries are kept and new entries with the same key are dropped.
        /// </summary>
        public Dictionary<int, Dictionary<int, MenuStruct>> CacheMenuRecordDic;

        public static MenuConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MenuConfig();
                    // This has to come before Init. Otherwise the first Add in ReadConfig hits a
                    // null dictionary, the exception is logged, and no menus are cached.
                    m_Single.CacheMenuRecordDic = new Dictionary<int, Dictionary<int, MenuStruct>>();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        public string AssemblyPath { get; set; }

        /// <summary>
        /// Works the same way as the main menu parser. Missing or unparsable attributes leave
        /// defaults, child Items need a Type attribute, and null is returned only for a null
        /// element.
        /// </summary>
        private ItemRecord CreateItemRecord(XElement xItemRecord)
        {
            ItemRecord itemRecord = null;
            if (xItemRecord != null)
            {
                itemRecord = new ItemRecord();
                int enumRes = 0;
                if (xItemRecord.Attribute("Type") != null && xItemRecord.Attribute("Type").Value != null && int.TryParse(xItemRecord.Attribute("Type").Value, out enumRes))
                {
                    itemRecord.ItemType = (MenuItemType)enumRes;
                }
                if (xItemRecord.Attribute("Header") != null && xItemRecord.Attribute("Header").Value != null)
                {
                    itemRecord.Header = xItemRecord.Attribute("Header").Value;
                }
                if (xItemRecord.Attribute("Click") != null && xItemRecord.Attribute("Click").Value != null)
                {
                    itemRecord.Click = xItemRecord.Attribute("Click").Value;
                }
                if (xItemRecord.Attribute("Device") != null && xItemRecord.Attribute("Device").Value != null && int.TryParse(xItemRecord.Attribute("Device").Value, out enumRes))
                {
                    itemRecord.DeviceType = enumRes;
                }
                if (xItemRecord.Attribute("Icon") != null && xItemRecord.Attribute("Icon").Value != null)
                {
                    itemRecord.Icon = xItemRecord.Attribute("Icon").Value;
                }
                if (xItemRecord.Attribute("HotKey") != null && xItemRecord.Attribute("HotKey").Value != null)
                {
                    itemRecord.HotKeyString = xItemRecord.Attribute("HotKey").Value;
                }
                bool isCheck = false;
                if (xItemRecord.Attribute("IsCheckable") != null && xItemRecord.Attribute("IsCheckable").Value != null && bool.TryParse(xItemRecord.Attribute("IsCheckable").Value, out isCheck))
                {
                    itemRecord.IsCheckable = isCheck;
                }
                var subItemRecord = xItemRecord.Elements("Item").Where(item => item.Attribute("Type") != null && item.Attribute("Type").Value != null);
                if (subItemRecord != null && subItemRecord.ToList().Count > 0)
                {
                    ItemRecord subItemRec = null;
                    foreach (XElement xSubItemRec in subItemRecord)
                    {
                        subItemRec = CreateItemRecord(xSubItemRec);
                        if (subItemRec != null)
                        {
                            itemRecord.Items.Add(subItemRec);
                        }
                    }
                }
            }

            return itemRecord;
        }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                if (xRoot.Attribute("Assmbly") != null && xRoot.Attribute("Assmbly").Value != null)
                {
                    // The attribute name is read exactly as "Assmbly", and its value is combined
                    // with PathHelper.AppPath.
                    AssemblyPath = Path.Combine(PathHelper.AppPath, xRoot.Attribute("Assmbly").Value);
                }
                int enumRes = 0;
                var typeRecord = xRoot.Elements("Type").Where(record => record.Attribute("ModuleType") != null && record.Attribute("ModuleType").Value != null);
                if (typeRecord != null && typeRecord.ToList().Count > 0)
                {
                    #region 读取Menu配置的内容
                    int moduleType = 0;
                    IEnumerable<XElement> menuItem = null;
                    Dictionary<int, MenuStruct> dicMenuItem = null;
                    MenuStruct menuItemRecord = null;
                    IEnumerable<XElement> xItems = null;
                    foreach (XElement xType in typeRecord)
                    {
                        // A ModuleType that is not an integer causes the whole Type element to be
                        // skipped.
                        if (xType.Attribute("ModuleType") != null && xType.Attribute("ModuleType").Value != null && int.TryParse(xType.Attribute("ModuleType").Value, out enumRes))
                        {
                            moduleType = enumRes;
                            menuItem = xType.Elements("Menu").Where(menuRecord => menuRecord.Attribute("TypeID") != null && menuRecord.Attribute("TypeID").Value != null);
                            if (menuItem != null && menuItem.ToList().Count > 0)
                            {
                                // A new inner dictionary is created for each Type element, keyed
                                // by menu TypeID.
                                dicMenuItem = new Dictionary<int, MenuStruct>();
                                foreach (XElement xmenu in menuItem)
                                {
                                    menuItemRecord = null;
                                    menuItemRecord = new MenuStruct();
                                    xItems = xmenu.Elements("Item").Where(itemRecord => itemRecord.Attribute("Type") != null && itemRecord.Attribute("Type").Value != null);
                                    if (xmenu.Attribute("TypeID") != null && xmenu.Attribute("TypeID").Value != null && int.TryParse(xmenu.Attribute("TypeID").Value, out enumRes))
                                    {
                                        menuItemRecord.TypeID = enumRes;
                                    }
                                    // If Mode is missing or not numeric, it stays 0, which
                                    // MenuStruct documents as normal mode.
                                    if (xmenu.Attribute("Mode") != null && xmenu.Attribute("Mode").Value != null && int.TryParse(xmenu.Attribute("Mode").Value, out enumRes))
                                    {
                                        menuItemRecord.Mode = enumRes;
                                    }
                                    // A Menu with no Item children that have a Type attribute is
                                    // never added to the dictionary.
                                    if (xItems != null && xItems.ToList().Count > 0)
                                    {
                                        foreach (XElement xElementRecord in xItems)
                                        {
                                            // The element is never null here, so CreateItemRecord
                                            // always returns a record.
                                            menuItemRecord.Items.Add(CreateItemRecord(xElementRecord));
                                        }

                                        // The key is parsed again from TypeID. A non-numeric
                                        // TypeID drops the menu, and for two Menu elements with
                                        // TypeID="5" only the first is kept.
                                        if (int.TryParse(xmenu.Attribute("TypeID").Value, out enumRes))
                                        {
                                            if (!dicMenuItem.ContainsKey(enumRes))
                                            {
                                                dicMenuItem.Add(enumRes, menuItemRecord);
                                            }
                                        }
                                    }
                                }

                                // A Type element whose menus all lacked items still adds an empty
                                // inner dictionary. For a repeated ModuleType, the whole later
                                // group is discarded.
                                if (!CacheMenuRecordDic.ContainsKey(moduleType))
                                {
                                    CacheMenuRecordDic.Add(moduleType, dicMenuItem);
                                }
                            }
                        }
                    }
                    #endregion 读取Menu配置的内容
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载菜单配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
