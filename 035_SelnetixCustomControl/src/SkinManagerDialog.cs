/*
 * Lets the user pick a theme colour, a wallpaper and a blur value for a BaseFrameworkWindow. The
 * constructor copies the window's SkinManagerConfig into dependency properties that bindings can
 * read and write. Nothing in the configuration or on the window changes before OK. OnOKClick
 * writes the selections back into the same configuration object, applies the theme brush, the
 * background and the blur radius to the window, saves the configuration and closes with OK.
 * GetRecords turns the configuration's per-type dictionary into the two option lists and gives an
 * empty list when a type is absent.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Selnetix.Config;
using Selnetix.Language;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// 皮肤设置对话框：从皮肤配置中选择主题颜色、壁纸与背景模糊度，确定后应用到主窗口并保存配置
    /// </summary>
    public class SkinManagerDialog : BasePopupWindowV2
    {
        /// <summary>
        /// Dependency properties, so the option lists and selections can be bound and raise change
        /// notifications; each starts at null.
        /// </summary>
        public static readonly DependencyProperty SolidColorListProperty =
            DependencyProperty.Register("SolidColorList", typeof(ObservableCollection<SkinRecord>), typeof(SkinManagerDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty ImageListProperty =
            DependencyProperty.Register("ImageList", typeof(ObservableCollection<SkinRecord>), typeof(SkinManagerDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedSolidBrushProperty =
            DependencyProperty.Register("SelectedSolidBrush", typeof(SkinRecord), typeof(SkinManagerDialog), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedImageBrushProperty =
            DependencyProperty.Register("SelectedImageBrush", typeof(SkinRecord), typeof(SkinManagerDialog), new PropertyMetadata(null));

        /// <summary>
        /// The false and 0 defaults are replaced in the constructor by the window's current
        /// settings.
        /// </summary>
        public static readonly DependencyProperty UseWallpaperProperty =
            DependencyProperty.Register("UseWallpaper", typeof(bool), typeof(SkinManagerDialog), new PropertyMetadata(false));

        public static readonly DependencyProperty MaskValueProperty =
            DependencyProperty.Register("MaskValue", typeof(int), typeof(SkinManagerDialog), new PropertyMetadata(0));

        /// <summary>
        /// 以主窗口当前的皮肤配置初始化
        /// </summary>
        /// <param name="frameworkWindow">应用皮肤的主窗口</param>
        public SkinManagerDialog(BaseFrameworkWindow frameworkWindow)
        {
            FrameworkWindow = frameworkWindow;
            // The main window becomes the owner of the dialog as well as the target of the
            // changes.
            Owner = frameworkWindow;
            Title = LanguageManager.GetString(CommKey.Comm_Key1430);
            // frameworkWindow and its SkinConfig must not be null, since both are used without a
            // check.
            SkinManagerConfig config = frameworkWindow.SkinConfig;
            // The collections are new copies of the dictionary's values, so adding or removing
            // items here does not change the configuration's dictionary.
            SolidColorList = new ObservableCollection<SkinRecord>(GetRecords(config, SkinType.SolidColor));
            ImageList = new ObservableCollection<SkinRecord>(GetRecords(config, SkinType.Image));
            SelectedSolidBrush = config.CurrentSolidBrush;
            SelectedImageBrush = config.CurrentImageBrush;
            UseWallpaper = config.UseWallpaper;
            MaskValue = config.MaskValue;
        }

        /// <summary>
        /// 应用皮肤的主窗口
        /// </summary>
        public BaseFrameworkWindow FrameworkWindow { get; private set; }

        /// <summary>
        /// 可选的主题颜色
        /// </summary>
        public ObservableCollection<SkinRecord> SolidColorList
        {
            get { return (ObservableCollection<SkinRecord>)GetValue(SolidColorListProperty); }
            set { SetValue(SolidColorListProperty, value); }
        }

        /// <summary>
        /// 可选的壁纸
        /// </summary>
        public ObservableCollection<SkinRecord> ImageList
        {
            get { return (ObservableCollection<SkinRecord>)GetValue(ImageListProperty); }
            set { SetValue(ImageListProperty, value); }
        }

        /// <summary>
        /// 选中的主题颜色
        /// </summary>
        public SkinRecord SelectedSolidBrush
        {
            get { return (SkinRecord)GetValue(SelectedSolidBrushProperty); }
            set { SetValue(SelectedSolidBrushProperty, value); }
        }

        /// <summary>
        /// 选中的壁纸
        /// </summary>
        public SkinRecord SelectedImageBrush
        {
            get { return (SkinRecord)GetValue(SelectedImageBrushProperty); }
            set { SetValue(SelectedImageBrushProperty, value); }
        }

        /// <summary>
        /// 是否使用壁纸
        /// </summary>
        public bool UseWallpaper
        {
            get { return (bool)GetValue(UseWallpaperProperty); }
            set { SetValue(UseWallpaperProperty, value); }
        }

        /// <summary>
        /// 背景模糊度
        /// </summary>
        public int MaskValue
        {
            get { return (int)GetValue(MaskValueProperty); }
            set { SetValue(MaskValueProperty, value); }
        }

        /// <summary>
        /// 确定：应用主题颜色、壁纸和模糊度，保存皮肤配置
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // The configuration object the window holds is changed in place and is not copied.
            SkinManagerConfig config = FrameworkWindow.SkinConfig;
            config.CurrentSolidBrush = SelectedSolidBrush;
            config.CurrentImageBrush = SelectedImageBrush;
            config.UseWallpaper = UseWallpaper;
            config.MaskValue = MaskValue;
            // With no colour selected, the theme stays as it is, but the configuration still
            // stores null.
            if (null != SelectedSolidBrush)
            {
                // If the resource is not a SolidColorBrush, the as-cast gives null and that null
                // is what is passed on.
                ResourceDictionaryManager.ChangedThemesBrush(SelectedSolidBrush.GetResource() as SolidColorBrush);
            }
            // With wallpaper on, the background changes only when an image is selected and its
            // resource is an ImageSource, otherwise the previous background stays; with wallpaper
            // off it becomes black.
            if (UseWallpaper)
            {
                if (null != SelectedImageBrush)
                {
                    ImageSource image = SelectedImageBrush.GetResource() as ImageSource;
                    if (null != image)
                    {
                        FrameworkWindow.BackgroundBrush = new ImageBrush(image);
                    }
                }
            }
            else
            {
                FrameworkWindow.BackgroundBrush = Brushes.Black;
            }
            // Applied in every case, e.g. a MaskValue of 0 sets the blur radius to 0.
            FrameworkWindow.BlurRadius = MaskValue;
            // The configuration is saved after the window has been updated, and DialogResult is
            // set last.
            config.SaveConfig();
            DialogResult = DialogResultEx.OK;
        }

        /// <summary>
        /// Returns the dictionary's values for the type, or an empty list when the dictionary or
        /// the type is missing, so the constructor never wraps null.
        /// </summary>
        private static IEnumerable<SkinRecord> GetRecords(SkinManagerConfig config, SkinType type)
        {
            Dictionary<string, SkinRecord> records;
            if (config.SkinManagerDic != null && config.SkinManagerDic.TryGetValue(type, out records))
            {
                return records.Values;
            }
            return new List<SkinRecord>();
        }
    }
}
