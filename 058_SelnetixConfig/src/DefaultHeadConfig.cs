/*
 * Loads the default portrait images described in DefaultHeadConfig.xml. The root element supplies
 * the image subfolder and the IDs of the default male and female portraits. Each qualifying Item
 * element becomes a DefaultHeadRecord whose image is loaded straight away, and the records are
 * grouped in a two-level dictionary keyed first by HeadPortraitType and then by ID. The Single
 * accessor creates the instance and runs Init with the static ConfigPath on first access.
 * DefaultHeadRecord raises change notifications for Name, IsChecked and ImgSource so views bound
 * to it stay up to date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Windows.Media;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.Config
{
    /// <summary>
    /// 默认照片配置
    /// </summary>
    public class DefaultHeadConfig : BaseXmlConfig
    {
        /// <summary>
        /// WPF pack URI prefix that points to the Images folder at the application's site of
        /// origin.
        /// </summary>
        public readonly string IMG_HEAD = "pack://siteoforigin:,,,/Images/";

        private static DefaultHeadConfig m_Single;
        /// <summary>
        /// 系统唯一的（主程序配置的图标资源配置）
        /// </summary>
        public static DefaultHeadConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new DefaultHeadConfig();
                    // The configuration is read once, on first access, and later accesses return
                    // the same loaded instance.
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
        /// <summary>
        /// Static, so it is worked out once, when the class is first initialised, from PathHelper's
        /// current path.
        /// </summary>
        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.CurrentPath), "DefaultHeadConfig.xml");
        /// <summary>
        /// 图片路径名称
        /// </summary>
        public string ImgPathName { get; set; }
        /// <summary>
        /// 默认男性头像ID
        /// </summary>
        public int DefaultManID { get; set; }
        /// <summary>
        /// 默认女性头像ID
        /// </summary>
        public int DefaultWomanID { get; set; }
        /// <summary>
        /// 头像字典
        /// </summary>
        public Dictionary<HeadPortraitType, Dictionary<int, DefaultHeadRecord>> DefaultHeadDic { get; private set; }
        /// <summary>
        /// 读取默认头像
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                if (xRoot != null)
                {
                    // The dictionary is rebuilt before the attribute check, so if that check fails
                    // the dictionary ends up empty while ImgPathName and the default IDs keep
                    // their earlier values.
                    DefaultHeadDic = new Dictionary<HeadPortraitType, Dictionary<int, DefaultHeadRecord>>();
                    // All three root attributes are required. If any one is missing, no portraits
                    // are loaded.
                    if (xRoot.Attribute("Path") != null && xRoot.Attribute("Path").Value != null && xRoot.Attribute("DefaultManKey") != null && xRoot.Attribute("DefaultManKey").Value != null
                        && xRoot.Attribute("DefaultWomanKey") != null && xRoot.Attribute("DefaultWomanKey").Value != null)
                    {
                        ImgPathName = xRoot.Attribute("Path").Value;
                        int intRes = 0;
                        // If the value does not parse, DefaultManID is left unchanged. The same
                        // holds for DefaultWomanID below.
                        if (int.TryParse(xRoot.Attribute("DefaultManKey").Value, out intRes))
                        {
                            DefaultManID = intRes;
                        }
                        if (int.TryParse(xRoot.Attribute("DefaultWomanKey").Value, out intRes))
                        {
                            DefaultWomanID = intRes;
                        }
                        // An Item is used only if it has Key, Type and Name attributes.
                        var itemHeadPortrait = xRoot.Elements("Item").Where(data => data.Attribute("Key") != null && data.Attribute("Key").Value != null
                            && data.Attribute("Type") != null && data.Attribute("Type").Value != null
                            && data.Attribute("Name") != null && data.Attribute("Name").Value != null);
                        if (itemHeadPortrait != null && itemHeadPortrait.ToList().Count > 0)
                        {
                            DefaultHeadRecord record = null;
                            ImageSource TmpImgSource = null;
                            foreach (XElement xItem in itemHeadPortrait)
                            {
                                record = new DefaultHeadRecord();
                                // If Key or Type fails to parse, the record keeps ID 0 or the
                                // default HeadType, and it can then collide with another record
                                // under that key.
                                if (int.TryParse(xItem.Attribute("Key").Value, out intRes))
                                {
                                    record.ID = intRes;
                                }
                                if (int.TryParse(xItem.Attribute("Type").Value, out intRes))
                                {
                                    record.HeadType = (HeadPortraitType)intRes;
                                }
                                record.Name = xItem.Attribute("Name").Value;
                                // The path is the image folder, then ImgPathName, then Name. For
                                // example, Path="Head" and Name="m1.png" give <image
                                // folder>\Head\m1.png. If the helper returns null, ImgSource stays
                                // null.
                                TmpImgSource = ImageHelper.GetImageSource(Path.Combine(PathHelper.GetPath(PathType.Image), ImgPathName, record.Name));
                                if (TmpImgSource != null)
                                {
                                    record.ImgSource = TmpImgSource;
                                }
                                // The first record of a type creates that type's inner dictionary.
                                // For a repeated (type, ID) pair the first record is kept and
                                // later ones are ignored.
                                if (DefaultHeadDic.ContainsKey(record.HeadType))
                                {
                                    if (!DefaultHeadDic[record.HeadType].ContainsKey(record.ID))
                                    {
                                        DefaultHeadDic[record.HeadType].Add(record.ID, record);
                                    }
                                }
                                else
                                {
                                    DefaultHeadDic.Add(record.HeadType, new Dictionary<int, DefaultHeadRecord> { { record.ID, record } });
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged, and any records added before the failure stay in
                // DefaultHeadDic.
                Log.WriteLog(string.Format("加载默认头像配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }
    }

    /// <summary>
    /// 默认头像结构
    /// </summary>
    public class DefaultHeadRecord : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID { get; set; }

        /// <summary>
        /// 头像类型
        /// </summary>
        public HeadPortraitType HeadType { get; set; }

        /// <summary>
        /// ID and HeadType are plain auto-properties and raise no notification. Only Name,
        /// IsChecked and ImgSource do.
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set
            {
                m_Name = value;
                OnPropertyChanged("Name");
            }
        }

        private bool m_IsChecked;
        /// <summary>
        /// 已选中
        /// </summary>
        public bool IsChecked
        {
            get { return m_IsChecked; }
            set
            {
                m_IsChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        private ImageSource m_ImgSource;
        /// <summary>
        /// 图片来源
        /// </summary>
        public ImageSource ImgSource
        {
            get { return m_ImgSource; }
            set
            {
                m_ImgSource = value;
                OnPropertyChanged("ImgSource");
            }
        }

        public DefaultHeadRecord()
        {

        }

        /// <summary>
        /// Name is set through its property, so a notification is raised. ImgSource is left null.
        /// </summary>
        public DefaultHeadRecord(int id, string name, HeadPortraitType type)
        {
            this.ID = id;
            this.Name = name;
            this.HeadType = type;
        }
    }
}
