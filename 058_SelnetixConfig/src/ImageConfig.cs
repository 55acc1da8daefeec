/*
 * Maps image keys to file paths relative to the image folder, reading Data elements with Key and
 * Value attributes from IconConfig.xml into ImageDic. The GetResource overloads look up a key, or
 * take an IconStruct directly, and return an image source or thumbnail built from the image folder
 * joined with the stored Value. WriteConfig replaces the root's contents with the entries in
 * ImageDic and saves them back to the same path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using Selnetix.Comm;
using Selnetix.Comm.Helper;

namespace Selnetix.Config
{
    /// <summary>
    /// 静态图片配置
    /// </summary>
    public class ImageConfig : BaseIconConfig
    {
        /// <summary>
        /// WPF pack URI prefix that points to the Images folder at the application's site of
        /// origin.
        /// </summary>
        public readonly string IMG_HEAD = "pack://siteoforigin:,,,/Images/";

        private static ImageConfig m_Single;
        /// <summary>
        /// 系统唯一的（主程序配置的图标资源配置）
        /// </summary>
        public static ImageConfig Single
        {
            get
            {
                if (m_Single == null)
                {
                    m_Single = new ImageConfig();
                    // The icon file is read once, on first access to Single.
                    m_Single.Init(ConfigPath, "Config");
                }
                return m_Single;
            }
        }
        static string ConfigPath = Path.Combine(PathHelper.GetPath(PathType.CurrentPath), "IconConfig.xml");

        /// <summary>
        /// 静态图片字典
        /// </summary>
        public Dictionary<string, IconStruct> ImageDic { get; private set; }

        protected override void ReadConfig(XElement xRoot)
        {
            try
            {
                if (xRoot != null)
                {
                    // The dictionary is rebuilt on every read.
                    ImageDic = new Dictionary<string, IconStruct>();
                    var itemImageRecord = xRoot.Elements("Data").Where(data => data.Attribute("Key") != null && data.Attribute("Key").Value != null
                        && data.Attribute("Value") != null && data.Attribute("Value").Value != null);
                    if (itemImageRecord != null && itemImageRecord.ToList().Count > 0)
                    {
                        string key = string.Empty;
                        string value = string.Empty;
                        foreach (var item in itemImageRecord)
                        {
                            key = item.Attribute("Key").Value.ToString();
                            value = item.Attribute("Value").Value.ToString();
                            // Keys or values that are blank or whitespace are skipped, and for a
                            // repeated key the first entry wins.
                            if (!string.IsNullOrWhiteSpace(key) && !string.IsNullOrWhiteSpace(value) && !ImageDic.ContainsKey(key))
                            {
                                ImageDic.Add(key, new IconStruct(key, value));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("加载图标资源配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 重写写配置方法
        /// </summary>
        /// <param name="xRoot"></param>
        protected override void WriteConfig(XElement xRoot)
        {
            try
            {
                // When the dictionary is null or empty, nothing is written and the file on disk
                // stays as it is.
                if (ImageDic != null && ImageDic.Count > 0)
                {
                    // RemoveAll removes the root's attributes as well as its children, so the
                    // saved file holds only the Data elements built below.
                    xRoot.RemoveAll();
                    XElement xItem = null;
                    foreach (var item in ImageDic)
                    {
                        xItem = new XElement("Data", new XAttribute("Key", item.Key), new XAttribute("Value", item.Value.Value));
                        xRoot.Add(xItem);
                    }
                    xRoot.Save(ConfigPath);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog(string.Format("填充图标资源配置失败 原因：{0}", ex.Message), LogLevel.Error);
            }
        }

        /// <summary>
        /// 获取图标
        /// </summary>
        /// <param name="m_struct"></param>
        /// <returns></returns>
        public override object GetResource(IconStruct m_struct)
        {
            // Only this overload checks that the file exists and returns null when it does not.
            // The key-based overloads pass the path to ImageHelper without checking.
            if (m_struct != null && m_struct.Value != null)
            {
                var imagePath = Path.Combine(PathHelper.GetPath(PathType.Image), m_struct.Value);
                if (File.Exists(imagePath))
                {
                    return ImageHelper.GetImageSource(Path.Combine(PathHelper.GetPath(PathType.Image), m_struct.Value));
                }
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
            if (!string.IsNullOrWhiteSpace(key))
            {
                if (ImageDic.ContainsKey(key))
                {
                    // Requires ImageDic to have been built by ReadConfig.
                    return ImageHelper.GetImageSource(Path.Combine(PathHelper.GetPath(PathType.Image), ImageDic[key].Value));
                }
            }
            return null;
        }
        /// <summary>
        /// 根据图标的关键字，获取图片源，默认获取原始的图片资源
        /// </summary>
        /// <param name="key">关键字</param>
        /// <param name="isGetThumbnail">是否获取缩略图</param>
        /// <param name="width">缩略图的宽度</param>
        /// <param name="height">缩略图的高度</param>
        /// <returns>图片源</returns>
        public object GetResource(string key, bool isGetThumbnail = false, int width = 200, int height = 200)
        {
            if (!string.IsNullOrWhiteSpace(key) && ImageDic.ContainsKey(key))
            {
                if (!isGetThumbnail)
                {
                    return ImageHelper.GetImageSource(Path.Combine(PathHelper.GetPath(PathType.Image), ImageDic[key].Value));
                }
                else
                {
                    // Width and height default to 200 when they are not given.
                    return ImageHelper.GetThumbnail(Path.Combine(PathHelper.GetPath(PathType.Image), ImageDic[key].Value), width, height);
                }
            }
            return null;
        }
    }
}
