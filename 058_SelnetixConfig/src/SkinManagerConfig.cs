/*
 * Holds the skin settings stored in Skin.xml in the executing path: a catalogue of solid colour
 * and image entries, the current entry of each kind, a mask value and a wallpaper flag. The Single
 * getter creates the instance and gives it an empty SkinManagerDic before calling the base Init
 * with root name "Config". The dictionary has to exist first because ReadConfig adds to it without
 * creating it. WriteConfig rebuilds the root from the dictionary and the current selections, then
 * saves it to the same path. SkinRecord wraps one catalogue entry, raises change notifications for
 * its bindable values, and turns itself into a WPF brush or an image resource on request.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Input;

namespace Selnetix.Config
{
    public class SkinManagerConfig : BaseXmlConfig
    {

        private static SkinManagerConfig m_Single;

        /// <summary>
        /// Two-level catalogue: the outer key is SkinType and the inner key is the entry's "key"
        /// attribute. ReadConfig only adds to it and never clears it.
        /// </summary>
        public Dictionary<SkinType, Dictionary<string, SkinRecord>> SkinManagerDic;
        /// <summary>
        /// 单例皮肤配置管理对象
        /// </summary>
        public static SkinManagerConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new SkinManagerConfig();
                    // Must be assigned before Init. ReadConfig calls ContainsKey and Add on this
                    // dictionary, and a null dictionary would throw inside ReadConfig's try block.
                    m_Single.SkinManagerDic = new Dictionary<SkinType, Dictionary<string, SkinRecord>>();
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }

        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.ExecutingPath), "Skin.xml");

        public int MaskValue { get; set; }

        public SkinRecord CurrentSolidBrush { get; set; }

        public SkinRecord CurrentImageBrush { get; set; }

        public bool UseWallpaper { get; set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                // These four root attributes are read with no null check. If any one is absent,
                // .Value throws, the catch logs it, and neither brush list is loaded.
                string CurrentSolid = xRoot.Attribute("SolidKey").Value;
                string CurrentImage = xRoot.Attribute("ImageKey").Value;
                string CurrentMask = xRoot.Attribute("MaskValue").Value;
                string CurrentUseWallpaper = xRoot.Attribute("UseWallpaper").Value;
                // The element name is spelled "SolodColor", the same as WriteConfig emits, so the
                // two must change together.
                IEnumerable<XElement> SolodColor = from color in xRoot.Element("SolidColorBrushList").Elements("SolodColor")
                                                   select color;
                IEnumerable<XElement> ImageColor = from img in xRoot.Element("ImageBrushList").Elements("Image")
                                                   select img;
                int i;
                bool b;
                // MaskValue and UseWallpaper keep their previous values when the text does not
                // parse. bool.TryParse accepts "True" or "false" in any case but not "1".
                // WriteConfig writes "true" or "false", which reads back correctly.
                if (int.TryParse(CurrentMask, out i))
                {
                    MaskValue = i;
                }
                if (bool.TryParse(CurrentUseWallpaper, out b))
                {
                    UseWallpaper = b;
                }
                if (SolodColor != null && SolodColor.ToList().Count > 0)
                {
                    foreach (XElement item in SolodColor)
                    {
                        // Entries without both key and value are skipped.
                        if (item.Attribute("key") != null && item.Attribute("value") != null && item.Attribute("key").Value != null && item.Attribute("value").Value != null)
                        {
                            string key = item.Attribute("key").Value;
                            string value = item.Attribute("value").Value;
                            SkinRecord solideRecord = new SkinRecord(key, value, SkinType.SolidColor);
                            // The current colour is chosen by exact string match against SolidKey.
                            // If no entry matches, CurrentSolidBrush keeps whatever it held
                            // before, which is null on the first load.
                            if (CurrentSolid == key)
                            {
                                CurrentSolidBrush = solideRecord;
                            }

                            // The inner dictionary is created with the first entry of its type.
                            // Dictionary.Add throws on a repeated key, so a duplicate key in the
                            // file ends loading at that entry through the catch.
                            if (!SkinManagerDic.ContainsKey(SkinType.SolidColor))
                            {
                                SkinManagerDic.Add(SkinType.SolidColor, new Dictionary<string, SkinRecord>() { { key, solideRecord } });
                            }
                            else
                            {
                                SkinManagerDic[SkinType.SolidColor].Add(key, solideRecord);
                            }
                        }
                    }
                }


                if (ImageColor != null && ImageColor.ToList().Count > 0)
                {
                    foreach (XElement item in ImageColor)
                    {
                        if (item.Attribute("key") != null && item.Attribute("key").Value != null)
                        {
                            string key = item.Attribute("key").Value;
                            // The file stores only a key for images, so the record takes its Value
                            // from the two-argument constructor. GetResource uses the key for
                            // images.
                            SkinRecord ImageRecord = new SkinRecord(key, SkinType.Image);
                            if (CurrentImage == key)
                            {
                                CurrentImageBrush = ImageRecord;
                            }

                            if (!SkinManagerDic.ContainsKey(SkinType.Image))
                            {
                                SkinManagerDic.Add(SkinType.Image, new Dictionary<string, SkinRecord>() { { key, ImageRecord } });
                            }
                            else
                            {
                                SkinManagerDic[SkinType.Image].Add(key, ImageRecord);
                            }
                        }
                    }
                }


            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("加载皮肤配置失败 原因：{0}", e.Message));
            }
        }

        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // Nothing is written unless a current colour is set and the dictionary has
                // entries; a null CurrentImageBrush is written as an empty ImageKey.
                if (SkinManagerDic != null && SkinManagerDic.Count > 0 && CurrentSolidBrush != null)
                {
                    // RemoveAll drops both the attributes and the children of the root, so the
                    // saved file holds only what is in memory.
                    xRoot.RemoveAll();
                    xRoot.SetAttributeValue("SolidKey", CurrentSolidBrush.Key);
                    xRoot.SetAttributeValue("ImageKey", CurrentImageBrush != null ? CurrentImageBrush.Key : string.Empty);
                    xRoot.SetAttributeValue("MaskValue", MaskValue);
                    xRoot.SetAttributeValue("UseWallpaper", UseWallpaper);

                    XElement xbrush = new XElement("ImageBrushList");
                    XElement scbrush = new XElement("SolidColorBrushList");

                    XElement xx;
                    XElement cc;
                    // The order of the dictionary does not affect the output layout. Both list
                    // elements are filled here and appended after the loop, the image list first.
                    foreach (KeyValuePair<SkinType, Dictionary<string, SkinRecord>> item in SkinManagerDic)
                    {
                        switch (item.Key)
                        {
                            case SkinType.Image:
                                {
                                    foreach (KeyValuePair<string, SkinRecord> record in item.Value)
                                    {
                                        xx = new XElement("Image", new XAttribute("key", record.Key));
                                        xbrush.Add(xx);
                                    }
                                    break;
                                }
                            case SkinType.SolidColor:
                                {
                                    foreach (KeyValuePair<string, SkinRecord> record in item.Value)
                                    {
                                        // The key written here is the record's own Key, not the
                                        // dictionary key. The two agree for every entry ReadConfig
                                        // creates.
                                        cc = new XElement("SolodColor", new XAttribute("key", record.Value.Key), new XAttribute("value", record.Value.Value));
                                        scbrush.Add(cc);
                                    }
                                    break;
                                }
                        }
                    }

                    xRoot.Add(xbrush);
                    xRoot.Add(scbrush);
                    // If the save fails, the error is logged and the in-memory settings stay as
                    // they are.
                    xRoot.Save(ConfigPath);

                }
            }
            catch (Exception e)
            {
                Log.WriteLog(string.Format("填充皮肤配置失败 原因：{0}", e.Message));
            }
        }
    }

    /// <summary>
    /// Value, IsChecked and DeleteCommand raise PropertyChanged when set. Key and SkinType raise
    /// nothing, so a bound view does not see changes to them.
    /// </summary>
    public class SkinRecord : BaseNotifyPropertyChanged
    {
        public SkinRecord(string m_key, SkinType type)
        {
            this.Key = m_key;
            this.SkinType = type;
            // Image records get a fixed colour string as Value, because the file stores no value
            // for them.
            this.Value = "#FFFFB900";
        }

        public SkinRecord(string m_key, string m_value, SkinType type)
        {
            this.Key = m_key;
            this.Value = m_value;
            this.SkinType = type;
        }

        /// <summary>
        /// 资源名称
        /// </summary>
        public string Key { get; set; }

        private string m_Value;
        /// <summary>
        /// 资源值
        /// </summary>
        public string Value
        {
            get { return m_Value; }
            set { m_Value = value; OnPropertyChanged("Value"); }
        }

        private bool m_IsChecked;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set { m_IsChecked = value; OnPropertyChanged("IsChecked"); }
        }

        private ICommand m_DeleteCommand;
        /// <summary>
        /// 删除命令
        /// </summary>
        public ICommand DeleteCommand
        {
            get { return m_DeleteCommand; }
            set { m_DeleteCommand = value; OnPropertyChanged("DeleteCommand"); }
        }

        /// <summary>
        /// 皮肤类型
        /// </summary>
        public SkinType SkinType { get; set; }
        /// <summary>
        /// 获取资源
        /// </summary>
        public object GetResource()
        {
            object brush = null;
            // For SolidColor, Value is parsed by ColorTranslator.FromHtml and its channels are
            // copied into a WPF SolidColorBrush; for example "#80FF0000" gives A=128, R=255, G=0,
            // B=0. For Image, the key and the arguments false, 200, 200 go to ImageConfig
            // unchanged. Any other SkinType returns null.
            switch (SkinType)
            {
                case SkinType.SolidColor:
                    {
                        System.Drawing.Color objColor = System.Drawing.ColorTranslator.FromHtml(this.Value);
                        brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(objColor.A, objColor.R, objColor.G, objColor.B));
                        break;
                    }
                case SkinType.Image:
                    {
                        return ImageConfig.Single.GetResource(this.Key.ToString(), false, 200, 200); 
                    }
            }

            return brush;
        }
    }
}
