/*
 * Switches the WPF application's merged resource dictionaries between two languages and resolves
 * localized strings through extension methods. The static constructor reads the configured record
 * from the LanguageConfig singleton. InitLanguage removes every dictionary URI listed for both
 * languages, merges the ones for the chosen language, and updates the config's current language in
 * memory. Lookups chain together: an enum becomes a composed key, a string key goes through
 * CommKey.LanguageDic, and a ComponentResourceKey is looked up in the application's resources,
 * falling back to the key's own text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
#region 指示性命名空间
using System.Windows;
#endregion

using Selnetix.Comm;

namespace Selnetix.Language
{
    /// <summary>
    /// 多语言管理器
    /// </summary>
    public static class LanguageManager
    {
        /// <summary>
        /// Reads the key of the configured record once. If the config file gave no matching record,
        /// CurrentRecord is null and CurrentLanguageType keeps its default value.
        /// </summary>
        static LanguageManager()
        {
            // The first access to Single creates the config and loads the file.
            Config = LanguageConfig.Single;
            if (Config.CurrentRecord != null)
            {
                // Without a record, the property stays at the enum default, ZH_CN.
                CurrentLanguageType = Config.CurrentRecord.Key;
            }
        }

        /// <summary>
        /// 语言配置信息
        /// </summary>
        public static LanguageConfig Config { get; private set; } 
        /// <summary>
        /// 当前语言标记属性
        /// </summary>
        public static LanguageType CurrentLanguageType { get; private set; }



        #region 指定语言类型

        private static Dictionary<string, string> m_ZHCN = null;
        /// <summary>
        /// Built on first access. Only the values are used, which are relative component URIs into
        /// this assembly's Language/ZH-CN folder; the file-name keys serve only as labels.
        /// </summary>
        public static Dictionary<string, string> ZH_CN
        {
            get
            {
                if (m_ZHCN == null)
                {
                    m_ZHCN = new Dictionary<string, string>();
                    m_ZHCN.Add("CommDictionary.xaml", @"Selnetix.Language;component/Language/ZH-CN/CommDictionary.xaml");
                    m_ZHCN.Add("EnumDictionary.xaml", @"Selnetix.Language;component/Language/ZH-CN/EnumDictionary.xaml");
                    m_ZHCN.Add("ErrorDictionary.xaml", @"Selnetix.Language;component/Language/ZH-CN/ErrorDictionary.xaml");
                    m_ZHCN.Add("MenuDictionary.xaml", @"Selnetix.Language;component/Language/ZH-CN/MenuDictionary.xaml");
                }
                return m_ZHCN;
            }
        }

        private static Dictionary<string, string> m_ENUS = null;
        /// <summary>
        /// Holds the same four file names as ZH_CN, pointing at the EN-US folder. Removal relies on
        /// these strings matching the ones that were added.
        /// </summary>
        public static Dictionary<string, string> EN_US
        {
            get
            {
                if (m_ENUS == null)
                {
                    m_ENUS = new Dictionary<string, string>();
                    m_ENUS.Add("CommDictionary.xaml", @"Selnetix.Language;component/Language/EN-US/CommDictionary.xaml");
                    m_ENUS.Add("EnumDictionary.xaml", @"Selnetix.Language;component/Language/EN-US/EnumDictionary.xaml");
                    m_ENUS.Add("ErrorDictionary.xaml", @"Selnetix.Language;component/Language/EN-US/ErrorDictionary.xaml");
                    m_ENUS.Add("MenuDictionary.xaml", @"Selnetix.Language;component/Language/EN-US/MenuDictionary.xaml");
                }
                return m_ENUS;
            }
        }
        #endregion


        #region 私有方法
        /// <summary>
        /// 添加资源字典
        /// </summary>
        /// <param name="resourcesUri">资源URI</param>
        private static void AddResourceDictionary(string resourcesUri)
        {
            // Any failure, such as a bad URI, a missing resource or no running application, is
            // swallowed, so a dictionary that fails to load leaves no trace.
            try
            {
                if (!string.IsNullOrWhiteSpace(resourcesUri))
                {
                    var tmpResourceDictionary = new ResourceDictionary () { Source = new Uri(resourcesUri, UriKind.Relative) };
                    // In WPF the dictionary merged last wins for duplicate keys, which is why the
                    // old language is removed before the new one is added.
                    Application.Current.Resources.MergedDictionaries.Add(tmpResourceDictionary);
                }
            }
            catch (Exception)
            {
            }
            
        }

        /// <summary>
        /// 添加资源字典
        /// </summary>
        /// <param name="m_LanguageType">语言指示符</param>
        private static void AddResourceDictionary(LanguageType m_LanguageType)
        {
            try
            {
                // Values other than the two cases add nothing, which leaves the application with
                // no language dictionaries after InitLanguage.
                switch (m_LanguageType)
                {
                    case LanguageType.EN_US:
                        if (EN_US != null)
                        {
                            foreach (var kvp in EN_US)
                            {
                                AddResourceDictionary(kvp.Value);
                            }
                        }
                        break;
                    case LanguageType.ZH_CN:
                        if (ZH_CN != null)
                        {
                            foreach (var kvp in ZH_CN)
                            {
                                AddResourceDictionary(kvp.Value);
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 移除资源字典
        /// </summary>
        /// <param name="resourcesUri">资源URI</param>
        private static void RemoveResourceDictionary(string resourcesUri)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(resourcesUri))
                {
                    var tmpUri = new Uri(resourcesUri, UriKind.Relative);
                    // Matches on the exact OriginalString that AddResourceDictionary used. Only
                    // the first match is removed, so a URI that was merged twice needs two calls.
                    var tmpResourceDictionary = Application.Current.Resources.MergedDictionaries.FirstOrDefault(d => d.Source != null && d.Source.OriginalString == tmpUri.OriginalString);
                    if (tmpResourceDictionary != null)
                    {
                        Application.Current.Resources.MergedDictionaries.Remove(tmpResourceDictionary);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 移除语言资源字典
        /// </summary>
        private static void RemoveResourceDictionary()
        {
            // Both languages are cleared regardless of which one is loaded, so InitLanguage needs
            // no record of the previous language.
            try
            {                
                if (ZH_CN != null)
                {
                    foreach (var kvp in ZH_CN)
                    {
                        RemoveResourceDictionary(kvp.Value);
                    }
                }

                if (EN_US != null)
                {
                    foreach (var kvp in EN_US)
                    {
                        RemoveResourceDictionary(kvp.Value);
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        #endregion

        /// <summary>
        /// 获取资源字典中资源
        /// </summary>
        /// <param name="resourceKey">资源键</param>
        /// <returns></returns>
        public static T GetResource<T>(string resourceKey) where T : class
        {
            // Returns null, the default for a class T, when the key is absent or its value is not
            // a T.
            if ((Application.Current.Resources != null) && (Application.Current.Resources.Contains(resourceKey)) && (Application.Current.Resources[resourceKey] is T))
            {
                
                return (Application.Current.Resources[resourceKey] as T);
            }

            return default(T);
        }



        /// <summary>
        /// 初始化语言包
        /// </summary>
        /// <param name="m_LanguageType"></param>
        public static void InitLanguage(LanguageType m_LanguageType)
        {
            //移除当前所有资源项
            RemoveResourceDictionary();
            //重载语言资源
            AddResourceDictionary(m_LanguageType);

            //语言版本
            CurrentLanguageType = m_LanguageType;
            // The config's current language and record follow it in memory (no record when the
            // list has none of that key); the file is not written here.
            LanguageManager.Config.CurrentLanguage = m_LanguageType;
            LanguageManager.Config.CurrentRecord = LanguageManager.Config.LanguageList.Find(c => c.Key == m_LanguageType);
            
        }

        /// <summary>
        /// 获取本地化资源信息
        /// </summary>
        /// <param name="resKey"></param>
        /// <returns></returns>
        public static string GetString(this ComponentResourceKey resKey)
        {
            // Only string values count here; any other value under the key falls through to the
            // fallback.
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.Contains(resKey) && (Application.Current.Resources[resKey] is string))
            {
                return Application.Current.Resources[resKey].ToString();
            }

            // With no translation loaded, the key's ResourceId text is returned, so the UI shows
            // the identifier rather than blank text.
            if (resKey.ResourceId != null)
            {
                return resKey.ResourceId.ToString();
            }

            // Reached only when ResourceId is null.
            return string.Empty ;
        }
        /// <summary>
        /// 获取本地RC信息资源
        /// </summary>
        /// <param name="resStr"></param>
        /// <returns></returns>
        public static string GetString(this string resStr)
        {
            // When the string is a key of CommKey.LanguageDic, the result of calling GetString on
            // its entry is returned. Null, whitespace and unknown strings come back unchanged.
            if (!string.IsNullOrWhiteSpace(resStr) && CommKey.LanguageDic.ContainsKey(resStr))
            {
                return CommKey.LanguageDic[resStr].GetString();
            }
            
            return resStr ;


        }

        /// <summary>
        /// 获取枚举的值
        /// </summary>
        /// <param name="enumItem"></param>
        /// <returns></returns>
        public static string GetString(this Enum enumItem)
        {
            var strFilePath = enumItem.GetType().Assembly.Location;
            // Takes the assembly file name with its trailing dot and without the extension. For
            // C:\app\Foo.dll, the last backslash is at 6 and the last dot at 10, so Substring(7,
            // 4) gives Foo.
            var strFileName = strFilePath.Substring(strFilePath.LastIndexOf('\\') + 1, strFilePath.LastIndexOf('.')-strFilePath.LastIndexOf('\\'));
            // Continuing the example, member Red of enum Color gives Foo.Color.Red. The type's
            // Name excludes its namespace.
            var tmpKey = strFileName + enumItem.GetType().Name + "." + enumItem.ToString();
            // Uses the string overload, so a key missing from CommKey.LanguageDic is returned as
            // the composed key itself.
            return tmpKey.GetString();
        }
    }
}
