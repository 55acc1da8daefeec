/*
 * Owns the application's shared styling resources. The static constructor merges a fixed set of
 * style dictionaries into Application.Current.Resources and records each one by file name.
 * GetResource looks entries up by string or by a CustomResource-scoped key, and the two Changed
 * methods overwrite theme brushes and then notify subscribers. ChangedThemesBrush derives fifteen
 * translucent shades and a darker highlight from one solid color, while ChangedTextBrush replaces
 * only the foreground brush. Both read the current BackgroundBrush entry before writing, so
 * ThemeValueChanged can report old and new brushes.
 */
using Selnetix.Comm;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;


namespace Selnetix.CustomControl
{
    public static class ResourceDictionaryManager
    {

        /// <summary>
        /// Backing delegate for ThemeValueChanged. It is null while nobody is subscribed and is
        /// changed only through the compare-exchange loops in the event accessors.
        /// </summary>
        static ChangeThemeHandler themeChangedHandler;

        /// <summary>
        ///  *Style.xaml 样式资源
        /// </summary>
        public static Dictionary<string, ResourceDictionary> CurrentResourceDictionary { get; private set; }

        static ResourceDictionaryManager()
        {
            // Must exist before the first AddResourceDictionary call, which checks it for
            // duplicate names.
            CurrentResourceDictionary = new Dictionary<string, ResourceDictionary>();

            // Dictionaries are merged in this order. When two merged dictionaries define the same
            // key, WPF uses the one added later, so this order decides which definition wins.
            AddResourceDictionary("TextBlockStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/TextBlockStyle.xaml");
            AddResourceDictionary("ButtonStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/ButtonStyle.xaml");
            AddResourceDictionary("ScrollViewerStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/ScrollViewerStyle.xaml");
            AddResourceDictionary("TextBoxStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/TextBoxStyle.xaml");
            AddResourceDictionary("CheckBoxStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/CheckBoxStyle.xaml");
            AddResourceDictionary("RadioButtonStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/RadioButtonStyle.xaml");
            AddResourceDictionary("WindowStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/WindowStyle.xaml");
            AddResourceDictionary("TabControlStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/TabControlStyle.xaml");
            AddResourceDictionary("ListBoxStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/ListBoxStyle.xaml");
            AddResourceDictionary("MenuStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/MenuStyle.xaml");
            AddResourceDictionary("DataGridStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/DataGridStyle.xaml");
            AddResourceDictionary("TreeStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/TreeStyle.xaml");
            AddResourceDictionary("SliderStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/SliderStyle.xaml");
            AddResourceDictionary("ComboBoxStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/ComboBoxStyle.xaml");
            AddResourceDictionary("ToolTipStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/ToolTipStyle.xaml");
            AddResourceDictionary("ExpanderStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/ExpanderStyle.xaml");
            AddResourceDictionary("DragDropStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/DragDropStyle.xaml");

            AddResourceDictionary("TimeStyle.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/TimeStyle.xaml");
            AddResourceDictionary("DatePicker.xaml", "Selnetix.CustomControl;component/ResourceDic/MetroThemes/DatePicker.xaml");

        }


        static void AddResourceDictionary(string xamlName, string resourcesUri)
        {
            // Blank names or URIs are skipped, and so are names already recorded, so a repeated
            // name keeps its first URI. Any exception is swallowed. If it happens while building
            // or merging, for example because of a missing XAML file or no Application.Current,
            // the name stays unrecorded.
            try
            {
                if (!string.IsNullOrWhiteSpace(xamlName) && !string.IsNullOrWhiteSpace(resourcesUri) && !CurrentResourceDictionary.ContainsKey(xamlName))
                {
                    // Setting Source loads the XAML from the relative pack URI at once, so a bad
                    // path fails here, before anything is merged.
                    ResourceDictionary dic = new ResourceDictionary()
                    {
                        Source = new Uri(resourcesUri, UriKind.Relative)
                    };
                    Application.Current.Resources.MergedDictionaries.Add(dic);
                    CurrentResourceDictionary.Add(xamlName, dic);
                    Log.WriteLog("Add Resource :" + xamlName, LogLevel.Error);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取资源
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetResource<T>(string resourceKey) where T: class
        {
            #region 获取资源
            // The plain string key is tried first, then a ComponentResourceKey scoped to
            // CustomResource with the same id. An entry of the wrong type under either key counts
            // as missing, and the result is null when neither matches. "BackgroundBrush3"
            // therefore finds the shade written by ChangedThemesBrush through the second lookup,
            // unless a string key of that name exists.
            if (Application.Current.Resources != null && Application.Current.Resources.Contains(resourceKey) && (Application.Current.Resources[resourceKey] is T))
            {
                return (Application.Current.Resources[resourceKey]) as T;
            }
            else
            {
                ComponentResourceKey resKey = new ComponentResourceKey(typeof(CustomResource), resourceKey);
                if (Application.Current.Resources != null && Application.Current.Resources.Contains(resKey) && (Application.Current.Resources[resKey] is T))
                {
                    return (Application.Current.Resources[resKey]) as T;
                }
            }
            return null;
            #endregion
        }

        public static T GetResource<T>(ThemeResource m_ThemeResource) where T:DependencyObject
        {
            // Uses the enum member name as the key, except that BackgroundBrush is redirected to
            // BackgroundBrush15, the fully opaque shade.
            string resourceKey = m_ThemeResource.ToString();

            if (m_ThemeResource == ThemeResource.BackgroundBrush)
                resourceKey = "BackgroundBrush15";

            return GetResource<T>(resourceKey);
        }

        /// <summary>
        /// 依据资源名称类型变更
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="brush"></param>
        public static void ChangedThemesBrush<T>(T brush) where T:Brush
        {
            // Captured before any write so subscribers receive the brush that was in place; it is
            // read by the plain string key.
            Brush preBackgroundBrush = Application.Current.Resources[ThemeResource.BackgroundBrush.ToString()] as Brush;
            #region Background
            foreach (ThemeResource auto in Enum.GetValues(typeof(ThemeResource)))
            {
                // ForegroundBrush is handled only by ChangedTextBrush, and enum members without a
                // case below are ignored.
                if (auto != ThemeResource.ForegroundBrush)
                {
                    var resourceKey = auto.ToString();
                    switch (auto)
                    {
                        // Only a SolidColorBrush produces shades; any other brush kind leaves
                        // every shade untouched, though the event below still fires.
                        case ThemeResource.BackgroundBrush:
                            {
                                //动态背景颜色
                                if (brush is SolidColorBrush)
                                {
                                    SolidColorBrush currentColorBrush = brush as SolidColorBrush;
                                    // Writes BackgroundBrush1 to BackgroundBrush15 with the same
                                    // RGB and alpha i * 17: i = 1 gives 17, i = 8 gives 136 and i
                                    // = 15 gives 255.
                                    for (int i = 1; i <= 15; i++)
                                    {
                                        string nameKey = string.Format("{0}{1}", resourceKey, i);
                                        var noBrush = new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)(i * 17), currentColorBrush.Color.R, currentColorBrush.Color.G, currentColorBrush.Color.B));
                                        // Remove comes before Add because ResourceDictionary.Add
                                        // throws when the key already exists; removing a missing
                                        // key does nothing.
                                        Application.Current.Resources.Remove(new ComponentResourceKey(typeof(CustomResource), nameKey));
                                        Application.Current.Resources.Add(new ComponentResourceKey(typeof(CustomResource), nameKey), noBrush);
                                    }
                                    
                                }
                            }
                            break;
                        case ThemeResource.HighBackgroundBrush:
                            {
                                //动态背景颜色                             
                                if (brush is SolidColorBrush)
                                {
                                    // HighBackgroundBrush is stored under its plain string key, as
                                    // the chosen color passed through ColorHelper.ChangeColor with
                                    // -0.3.
                                    System.Windows.Media.Color destColor = ColorHelper.ChangeColor(((brush as SolidColorBrush).Color), -0.3f);
                                    Application.Current.Resources.Remove(resourceKey);
                                    Application.Current.Resources.Add(resourceKey, new SolidColorBrush(destColor));
                                }
                            }
                            break;      
                    }
                }
            }
            #endregion
            // Subscribers hear about every call, even when no resource was replaced.
            if
                (themeChangedHandler != null)
            {
                ChangeThemeArgs e = new ChangeThemeArgs(preBackgroundBrush, brush);
                themeChangedHandler.Invoke(e);
            }
        }

        /// <summary>
        /// 依据资源名称类型变更
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="brush"></param>
        public static void ChangedTextBrush<T>(T brush) where T : Brush
        {
            // As in ChangedThemesBrush, the event's first brush is the background brush, not the
            // previous text brush.
            Brush preBackgroundBrush = Application.Current.Resources[ThemeResource.BackgroundBrush.ToString()] as Brush;

            #region 字体颜色
            foreach (ThemeResource auto in Enum.GetValues(typeof(ThemeResource)))
            {
                if (auto == ThemeResource.ForegroundBrush)
                {
                    var resourceKey = auto.ToString();
                    // The ForegroundBrush string-keyed entry is replaced by the given brush object
                    // itself.
                    Application.Current.Resources.Remove(resourceKey);
                        Application.Current.Resources.Add(resourceKey, brush);
                        break;
                    }
                }
            #endregion

            if
            (themeChangedHandler != null)
            {
                ChangeThemeArgs e = new ChangeThemeArgs(preBackgroundBrush, brush);
                themeChangedHandler.Invoke(e);
            }
        }

        /// <summary>
        /// 内容改变事件
        /// </summary>
        public static event ChangeThemeHandler ThemeValueChanged
        {

            add
            {
                ChangeThemeHandler origHandler = themeChangedHandler;
                ChangeThemeHandler prevHandler;
                // Lock-free subscribe: combine the handler with the delegate that was read, and
                // swap the result in only if the field still holds that delegate. If another
                // thread changed it in the meantime, retry with the newer value.
                do
                {
                    prevHandler = origHandler;
                    ChangeThemeHandler newHandler = (ChangeThemeHandler)System.Delegate.Combine(prevHandler, value);
                    origHandler = System.Threading.Interlocked.CompareExchange< ChangeThemeHandler>(ref themeChangedHandler, newHandler, prevHandler);
                }
                while (origHandler != prevHandler);
            }
            remove
            {
                ChangeThemeHandler origHandler = themeChangedHandler;
                ChangeThemeHandler prevHandler;
                do
                {
                    // Same retry loop for unsubscribe; removing a handler that was never added
                    // leaves the list unchanged.
                    prevHandler = origHandler;
                    ChangeThemeHandler newHandler = (ChangeThemeHandler)System.Delegate.Remove(prevHandler, value);
                    origHandler = System.Threading.Interlocked.CompareExchange< ChangeThemeHandler>(ref themeChangedHandler, newHandler, prevHandler);
                }
                while (origHandler != prevHandler);
            }
        }
    }
}
