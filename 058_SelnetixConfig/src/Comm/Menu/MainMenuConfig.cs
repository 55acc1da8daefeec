/*
 * Reads the main menu tree from MainMenuConfig.xml in the startup folder and keeps it as a list of
 * ItemRecord trees in MenuRecordList. The Single accessor only creates the instance and never
 * loads anything, so callers must call Init before reading MenuRecordList. Init hands the file and
 * the root name "Config" to BaseXmlConfig. ReadConfig receives the root element, and
 * CreateItemRecord turns each Item element into a record, calling itself again for each nested
 * Item.
 */
namespace Selnetix.Config.Comm.Menu
{
    using Selnetix.Comm;
    using Selnetix.Comm.Helper;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class MainMenuConfig : BaseXmlConfig
    {
        private static MainMenuConfig m_Single;

        public string ConfigPath { get; set; }

        public List<ItemRecord> MenuRecordList { get; private set; }

        /// <summary>
        /// Creates the instance lazily on first access but loads no file.
        /// </summary>
        public static MainMenuConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new MainMenuConfig();
                }
                return m_Single;
            }
        }

        /// <summary>
        /// If the file is missing, nothing is loaded and MenuRecordList keeps its current value,
        /// which is null until a read has happened.
        /// </summary>
        public void Init(string loginType)
        {
            string fileName = Path.Combine(PathHelper.GetStartUpPath(PathType.CurrentPath), "MainMenuConfig.xml");
            if (File.Exists(fileName))
            {
                base.Init(fileName, "Config");
            }
        }

        /// <summary>
        /// Maps the attributes of one Item element onto a new record. Each attribute is optional,
        /// and a missing or unparsable one leaves the record's default value in place. Returns null
        /// only when the element itself is null.
        /// </summary>
        private ItemRecord CreateItemRecord(XElement xItemRecord)
        {
            ItemRecord record = null;
            if (xItemRecord != null)
            {
                record = new ItemRecord();
                int enumRes;
                // Type="3" gives (MenuItemType)3. Type="x" fails the parse, so ItemType keeps its
                // default, but the element is still read because the filters only check that Type
                // exists.
                if (((xItemRecord.Attribute("Type") != null) && (xItemRecord.Attribute("Type").Value != null)) && int.TryParse(xItemRecord.Attribute("Type").Value, out enumRes))
                {
                    record.ItemType = (MenuItemType)enumRes;
                }
                if ((xItemRecord.Attribute("Header") != null) && (xItemRecord.Attribute("Header").Value != null))
                {
                    record.Header = xItemRecord.Attribute("Header").Value;
                }
                if ((xItemRecord.Attribute("Click") != null) && (xItemRecord.Attribute("Click").Value != null))
                {
                    record.Click = xItemRecord.Attribute("Click").Value;
                }
                if (((xItemRecord.Attribute("Device") != null) && (xItemRecord.Attribute("Device").Value != null)) && int.TryParse(xItemRecord.Attribute("Device").Value, out enumRes))
                {
                    record.DeviceType = enumRes;
                }
                if ((xItemRecord.Attribute("Icon") != null) && (xItemRecord.Attribute("Icon").Value != null))
                {
                    record.Icon = xItemRecord.Attribute("Icon").Value;
                }
                if ((xItemRecord.Attribute("HotKey") != null) && (xItemRecord.Attribute("HotKey").Value != null))
                {
                    record.HotKeyString = xItemRecord.Attribute("HotKey").Value;
                }
                bool isCheck = false;
                // bool.TryParse ignores case, so "True" and "true" both set IsCheckable, while "1"
                // leaves it unchanged.
                if (((xItemRecord.Attribute("IsCheckable") != null) && (xItemRecord.Attribute("IsCheckable").Value != null)) && bool.TryParse(xItemRecord.Attribute("IsCheckable").Value, out isCheck))
                {
                    record.IsCheckable = isCheck;
                }
                // Only child Item elements that carry a Type attribute become sub-items, and the
                // recursion goes as deep as the XML nesting.
                IEnumerable<XElement> subItemRecord = from itemRecord in xItemRecord.Elements("Item")
                                                      where (itemRecord.Attribute("Type") != null) && (itemRecord.Attribute("Type").Value != null)
                                                      select itemRecord;
                if ((subItemRecord != null) && (subItemRecord.ToList<XElement>().Count > 0))
                {
                    foreach (XElement item in subItemRecord)
                    {
                        ItemRecord record2 = this.CreateItemRecord(item);
                        if (record2 != null)
                        {
                            record.Items.Add(record2);
                        }
                    }
                }
            }
            return record;
        }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // The list is replaced before parsing, so after an exception it holds whatever
                // records were added before the failure.
                this.MenuRecordList = new List<ItemRecord>();
                // If there is no Menu child, xElement is null and the next call throws. The catch
                // below logs that error and leaves the list empty.
                XElement xElement = xRoot.Element("Menu");
                IEnumerable<XElement> enumerable = from itemRecord in xElement.Elements("Item")
                                                   where (itemRecord.Attribute("Type") != null) && (itemRecord.Attribute("Type").Value != null)
                                                   select itemRecord;
                if ((enumerable != null) && (enumerable.ToList<XElement>().Count > 0))
                {
                    foreach (XElement current in enumerable)
                    {
                        this.MenuRecordList.Add(this.CreateItemRecord(current));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载主菜单配置异常 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
    }
}
