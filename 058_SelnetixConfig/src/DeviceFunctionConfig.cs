/*
 * Holds the list of device and door function groups with their checkable items, read from an XML
 * file and saved back. The Single getter creates the instance once and calls Init with the path
 * and root name "Config". ReadConfig reads the root "Mode" attribute and each "GroupBox" into a
 * FunctionInfo, whose "Device" and "Door" children become two ObservableCollections of
 * FuncItemInfo; WriteConfig rebuilds the same shape from FuncList. Names are translated through
 * LanguageManager on read while the raw keys are kept in HeaderKey and CacheKey for writing.
 * OnConfigChanged calls SaveConfig and then raises ConfigChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

using System.Xml.Linq;
using System.IO;

namespace Selnetix.Config
{
    /// <summary>
    /// 名称：设备操作功能列表配置
    /// 描述：系统设备操作功能列表配置 以xml方式储存
    /// </summary>
    public class DeviceFunctionConfig : BaseXmlConfig
    {
        /// <summary>
        /// 获取配置文件路径
        /// </summary>
        private static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.File), "DeviceFunctionConfig.xml");

        #region 单例

        private static DeviceFunctionConfig m_Single;

        public static DeviceFunctionConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DeviceFunctionConfig();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
        #endregion

        /// <summary>
        /// 菜单显示模式
        /// </summary>
        public int Mode { get; set; }

        /// <summary>
        /// 功能集合
        /// </summary>
        public List<FunctionInfo> FuncList { get; set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                FuncList = new List<FunctionInfo>();
                // A missing or non-numeric Mode throws here; the catch logs it and FuncList stays
                // the empty list assigned just above.
                Mode = int.Parse(xRoot.Attribute("Mode").Value);
                // Only groups with Header, DevTypeID and DoorTypeID attributes are read; ToList
                // below runs the query once only to check it is non-empty.
                var groupbox = xRoot.Elements("GroupBox").
                    Where(groupRecord => groupRecord.Attribute("Header") != null && groupRecord.Attribute("Header").Value != null && groupRecord.Attribute("DevTypeID") != null && groupRecord.Attribute("DevTypeID").Value != null && groupRecord.Attribute("DoorTypeID") != null && groupRecord.Attribute("DoorTypeID").Value != null);

                if (groupbox != null && groupbox.ToList().Count > 0)
                {
                    foreach (var gb in groupbox)
                    {
                        FunctionInfo func = new FunctionInfo();
                        // Header is shown translated; HeaderKey keeps the untranslated key so that
                        // a write stores the key instead of the translated text.
                        func.Header = LanguageManager.GetString(gb.Attribute("Header").Value);
                        func.HeaderKey = gb.Attribute("Header").Value;

                        int res;
                        // A DevTypeID or DoorTypeID that fails to parse leaves that field at 0 and
                        // the group is still added.
                        if (int.TryParse(gb.Attribute("DevTypeID").Value, out res))
                        {
                            func.DevTypeID = res;
                        }

                        if (int.TryParse(gb.Attribute("DoorTypeID").Value, out res))
                        {
                            func.DoorTypeID = res;
                        }

                        var device = gb.Element("Device");
                        var door = gb.Element("Door");

                        // Both children must exist; if either is missing, neither item list is
                        // read and the group keeps the empty collections from its constructor.
                        // WriteConfig emits both elements for every group, even when empty, so
                        // saved groups meet this check.
                        if (device != null && door != null)
                        {
                            // Items missing Name, Tag or IsChecked are skipped, but a Tag that is
                            // not an integer or an IsChecked that is not "true"/"false" makes
                            // Parse throw, ending the whole read with only the groups added so
                            // far.
                            var devItems = device.Elements("Item").
                                Where(devItem => devItem.Attribute("Name") != null && devItem.Attribute("Name").Value != null && devItem.Attribute("Tag") != null && devItem.Attribute("Tag").Value != null && devItem.Attribute("IsChecked") != null && devItem.Attribute("IsChecked").Value != null);

                            var doorItems = door.Elements("Item").
                                Where(doorItem => doorItem.Attribute("Name") != null && doorItem.Attribute("Name").Value != null && doorItem.Attribute("Tag") != null && doorItem.Attribute("Tag").Value != null && doorItem.Attribute("IsChecked") != null && doorItem.Attribute("IsChecked").Value != null);

                            if (devItems != null && devItems.ToList().Count > 0)
                            {
                                var devList = new List<FuncItemInfo>();
                                foreach (var devi in devItems)
                                {
                                    FuncItemInfo devItem = new FuncItemInfo();
                                    devItem.Name = LanguageManager.GetString(devi.Attribute("Name").Value);
                                    // Name holds the translated text for display while CacheKey
                                    // keeps the raw attribute, which WriteConfig writes back so a
                                    // save does not replace keys with translations.
                                    devItem.CacheKey = devi.Attribute("Name").Value;
                                    devItem.Tag = int.Parse(devi.Attribute("Tag").Value);
                                    devItem.IsChecked = bool.Parse(devi.Attribute("IsChecked").Value);

                                    devList.Add(devItem);
                                }

                                // The collection is replaced only when at least one valid item
                                // exists; otherwise the constructor's empty one stays.
                                func.DevFuncItems = new ObservableCollection<FuncItemInfo>(devList);
                            }

                            if (doorItems != null && doorItems.ToList().Count > 0)
                            {
                                var doorList = new List<FuncItemInfo>();
                                foreach (var doori in doorItems)
                                {
                                    FuncItemInfo doorItem = new FuncItemInfo();
                                    doorItem.Name = LanguageManager.GetString(doori.Attribute("Name").Value);
                                    doorItem.CacheKey = doori.Attribute("Name").Value;
                                    doorItem.Tag = int.Parse(doori.Attribute("Tag").Value);
                                    doorItem.IsChecked = bool.Parse(doori.Attribute("IsChecked").Value);

                                    doorList.Add(doorItem);
                                }

                                func.DoorFuncItems = new ObservableCollection<FuncItemInfo>(doorList);
                            }
                        }
                        // The group is added even when its item lists were not read.
                        FuncList.Add(func);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析设备功能配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // RemoveAll also drops the root's attributes, so Mode has to be set after it.
                xRoot.RemoveAll();
                xRoot.SetAttributeValue("Mode", Mode);
                if (FuncList != null && FuncList.Count > 0)
                {
                    foreach (var func in FuncList)
                    {
                        XElement groupBox = new XElement("GroupBox",
                            new XAttribute("Header", func.HeaderKey ?? func.Header),
                            new XAttribute("DevTypeID", func.DevTypeID),
                            new XAttribute("DoorTypeID", func.DoorTypeID));
                        xRoot.Add(groupBox);

                        XElement device = new XElement("Device");
                        XElement door = new XElement("Door");
                        groupBox.Add(device);
                        groupBox.Add(door);

                        if (func.DevFuncItems != null)
                        {
                            foreach (var item in func.DevFuncItems)
                            {
                                // CacheKey goes into the Name attribute; a null CacheKey makes the
                                // XAttribute constructor throw ArgumentNullException, which the
                                // catch logs, so an item built in code needs CacheKey set before
                                // saving.
                                var xItem = new XElement("Item",
                                    new XAttribute("Name", item.CacheKey),
                                    new XAttribute("Tag", item.Tag),
                                    new XAttribute("IsChecked", item.IsChecked.ToString()));
                                device.Add(xItem);
                            }
                        }

                        if (func.DoorFuncItems != null)
                        {
                            foreach (var item in func.DoorFuncItems)
                            {
                                var xItem = new XElement("Item",
                                    new XAttribute("Name", item.CacheKey),
                                    new XAttribute("Tag", item.Tag),
                                    new XAttribute("IsChecked", item.IsChecked.ToString()));
                                door.Add(xItem);
                            }
                        }
                    }
                }

                // Saves the rebuilt root element itself to ConfigPath, overwriting that file with
                // just this element.
                xRoot.Save(ConfigPath);
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("解析设备功能配置异常 原因：{0}", ex.Message), LogLevel.Warn);
            }
        }

        /// <summary>
        /// 设备类型功能配置更改通知
        /// </summary>
        public event EventHandler ConfigChanged;

        /// <summary>
        /// 触发设备类型功能配置更改通知
        /// </summary>
        public void OnConfigChanged()
        {
            //1、保存
            SaveConfig();
            //2、触发
            if(ConfigChanged != null)
            {
                // Handlers receive FuncList as sender, not the config object, so they must cast
                // sender to List<FunctionInfo>; the event is raised only after SaveConfig has
                // returned.
                ConfigChanged(this.FuncList, new EventArgs());
            }
        }
    }

    /// <summary>
    /// 功能实体类
    /// </summary>
    public class FunctionInfo : BaseNotifyPropertyChanged
    {
        private string m_Header;

        private ObservableCollection<FuncItemInfo> m_DevFuncItems;

        private ObservableCollection<FuncItemInfo> m_DoorFuncItems;

        public FunctionInfo()
        {
            // Both collections start empty so a group whose Device or Door items are never read
            // still exposes non-null lists; the setters replace the whole collection and raise
            // PropertyChanged.
            DevFuncItems = new ObservableCollection<FuncItemInfo>();
            DoorFuncItems = new ObservableCollection<FuncItemInfo>();
        }

        /// <summary>
        /// 功能组标题
        /// </summary>
        public string Header
        {
            get { return m_Header; }
            set 
            {
                m_Header = value;
                // Only Header, DevFuncItems and DoorFuncItems raise change notifications;
                // HeaderKey, DevTypeID and DoorTypeID are plain auto-properties and raise nothing.
                OnPropertyChanged("Header");
            }
        }

        /// <summary>
        /// 标题缓存Key
        /// </summary>
        public string HeaderKey { get; set; }

        /// <summary>
        /// 对应的设备类型
        /// </summary>
        public int DevTypeID { get; set; }

        /// <summary>
        /// 对应的权限类型
        /// </summary>
        public int DoorTypeID { get; set; }

        /// <summary>
        /// 设备操作项集合
        /// </summary>
        public ObservableCollection<FuncItemInfo> DevFuncItems
        {
            get { return m_DevFuncItems; }
            set
            {
                m_DevFuncItems = value;
                OnPropertyChanged("DevFuncItems");
            }
        }

        /// <summary>
        /// 权限操作项集合
        /// </summary>
        public ObservableCollection<FuncItemInfo> DoorFuncItems
        {
            get { return m_DoorFuncItems; }
            set
            {
                m_DoorFuncItems = value;
                OnPropertyChanged("DoorFuncItems");
            }
        }
    }

    /// <summary>
    /// 功能子项实体类
    /// </summary>
    public class FuncItemInfo : BaseNotifyPropertyChanged
    {
        private string m_Name;

        private int m_Tag;

        private bool m_IsChecked;

        /// <summary>
        /// 操作名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                // Name, Tag and IsChecked notify on set; CacheKey is a plain property, so changing
                // it raises nothing, yet it is the value WriteConfig saves as Name.
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// 缓存Key
        /// </summary>
        public string CacheKey { get; set; }

        /// <summary>
        /// 操作对应的唯一ID
        /// </summary>
        public int Tag
        {
            get { return m_Tag; }
            set
            {
                m_Tag = value;
                OnPropertyChanged("Tag");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                // Raised on every assignment, even when the value is unchanged, since the setter
                // does not compare old and new.
                OnPropertyChanged("IsChecked");
            }
        }
    }
}
