/*
 * Expander whose header carries refresh, upload, download and setting buttons, all driven by
 * routed commands that each instance binds to its own handlers. After the first Loaded, the four
 * buttons are looked up by name inside the header toggle button. The refresh, upload and download
 * handlers each disable the three transfer buttons and raise IsInProcessOfLoading. They then call
 * a caller-supplied delegate and pass it a completion callback that undoes both. The setting
 * handler just calls its delegate, with no locking and no callback.
 */
using Selnetix.Comm;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Selnetix.Language;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// Loaded searches under this HeaderSite toggle button for the four PART_ buttons, so the
    /// template must put those buttons inside the header.
    /// </summary>
    [TemplatePart(Name = "HeaderSite", Type = typeof(ToggleButton))]
    public class BaseExpander : Expander
    {
        /// <summary>
        /// Icon, the Use* flags and IsInProcessOfLoading are plain dependency properties with no
        /// change callbacks, so setting them affects only what binds to them.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(string), typeof(BaseExpander), new PropertyMetadata(null));
        public static readonly DependencyProperty UseRefreshProperty = DependencyProperty.Register("UseRefresh", typeof(bool), typeof(BaseExpander), new PropertyMetadata(false));
        public static readonly DependencyProperty UseUploadProperty = DependencyProperty.Register("UseUpload", typeof(bool), typeof(BaseExpander), new PropertyMetadata(false));
        public static readonly DependencyProperty UseDownloadProperty = DependencyProperty.Register("UseDownload", typeof(bool), typeof(BaseExpander), new PropertyMetadata(false));
        public static readonly DependencyProperty UseSettingProperty = DependencyProperty.Register("UseSetting", typeof(bool), typeof(BaseExpander), new PropertyMetadata(false));
        public static readonly DependencyProperty IsInProcessOfLoadingProperty = DependencyProperty.Register("IsInProcessOfLoading", typeof(bool), typeof(BaseExpander), new PropertyMetadata(false));
        /// <summary>
        /// UseExpanded defaults to true, while the other Use* flags default to false.
        /// </summary>
        public static readonly DependencyProperty UseExpandedProperty = DependencyProperty.Register("UseExpanded", typeof(bool), typeof(BaseExpander), new PropertyMetadata(true));

        /// <summary>
        /// Each command's display text is read from LanguageManager once, when the type is first
        /// initialized, and is shared by every instance.
        /// </summary>
        public static RoutedUICommand RefreshCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1413), "RefreshCommand", typeof(BaseExpander));
        public static RoutedUICommand UploadCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1411), "UploadCommand", typeof(BaseExpander));
        public static RoutedUICommand DownloadCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1412), "DownloadCommand", typeof(BaseExpander));
        /// <summary>
        /// Unlike the other three commands, the setting command's text is a fixed literal rather
        /// than a localized lookup.
        /// </summary>
        public static RoutedUICommand SettingCommand = new RoutedUICommand("配置", "SettingCommand", typeof(BaseExpander));

        public BaseExpander()
        {
            // Set in the constructor, so the expander starts open unless markup or a style later
            // assigns IsExpanded.
            IsExpanded = true;
            // Binding on the instance means a command executed by an element inside this expander
            // routes up to this instance's own handlers.
            CommandBindings.Add(new CommandBinding(RefreshCommand, RefreshClick));
            CommandBindings.Add(new CommandBinding(UploadCommand, UploadClick));
            CommandBindings.Add(new CommandBinding(DownloadCommand, DownloadClick));
            CommandBindings.Add(new CommandBinding(SettingCommand, SettingClick));
            Loaded += BaseExpander_Loaded;
        }

        void BaseExpander_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps the lookup to the first Loaded, because Loaded can fire
            // again when the element is re-added to a tree.
            Loaded -= BaseExpander_Loaded;
            // The search is scoped to the header toggle button, so these buttons are found only if
            // the template places them under HeaderSite.
            RefreshBtn = CommHelper.FindVisualChildItem<PathButton>(_ToggleButton, "PART_Refresh");
            UploadBtn = CommHelper.FindVisualChildItem<PathButton>(_ToggleButton, "PART_Upload");
            DownloadBtn = CommHelper.FindVisualChildItem<PathButton>(_ToggleButton, "PART_Download");
            SettingBtn = CommHelper.FindVisualChildItem<PathButton>(_ToggleButton, "PART_Setting");
        }

        /// <summary>
        /// Re-queried from the template on every access rather than cached.
        /// </summary>
        protected ToggleButton _ToggleButton
        {
            get
            {
                return CommHelper.GetWidget<ToggleButton>(this, "HeaderSite");
            }
        }

        protected PathButton RefreshBtn
        {
            get; private set;
        }

        protected PathButton UploadBtn
        {
            get; private set;
        }

        protected PathButton DownloadBtn
        {
            get; private set;
        }

        protected PathButton SettingBtn
        {
            get; private set;
        }

        /// <summary>
        /// The delegate receives a completion callback and must invoke it when the work ends, on
        /// the UI thread because it touches the buttons. If it never does, the buttons stay
        /// disabled and IsInProcessOfLoading stays true.
        /// </summary>
        public Action<Action> RefreshAction
        {
            get; set;
        }

        public Action<Action> UploadAction
        {
            get; set;
        }

        public Action<Action> DownloadAction
        {
            get; set;
        }

        public Action SettingAction
        {
            get; set;
        }

        /// <summary>
        /// 后面的图标
        /// </summary>
        public string Icon
        {
            get { return (string)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// 左边是否显示 刷新按钮
        /// </summary>
        public bool UseRefresh
        {
            get { return (bool)GetValue(UseRefreshProperty); }
            set { SetValue(UseRefreshProperty, value); }
        }
        public bool UseUpload
        {
            get { return (bool)GetValue(UseUploadProperty); }
            set { SetValue(UseUploadProperty, value); }
        }

        public bool UseDownload
        {
            get { return (bool)GetValue(UseDownloadProperty); }
            set { SetValue(UseDownloadProperty, value); }
        }

        public bool UseSetting
        {
            get { return (bool)GetValue(UseSettingProperty); }
            set { SetValue(UseSettingProperty, value); }
        }

        public bool IsInProcessOfLoading
        {
            get { return (bool)GetValue(IsInProcessOfLoadingProperty); }
            set { SetValue(IsInProcessOfLoadingProperty, value); }
        }

        public bool UseExpanded
        {
            get { return (bool)GetValue(UseExpandedProperty); }
            set { SetValue(UseExpandedProperty, value); }
        }

        /// <summary>
        /// Nothing happens when no RefreshAction is set. Otherwise the three buttons lock before
        /// the action runs, so a second click cannot start overlapping work. The callback may run
        /// synchronously or later.
        /// </summary>
        void RefreshClick(object sender, RoutedEventArgs e)
        {
            if (RefreshAction != null)
            {
                RefreshBtn.IsEnabled = false;
                UploadBtn.IsEnabled = false;
                DownloadBtn.IsEnabled = false;
                IsInProcessOfLoading = true;

                RefreshAction(delegate
                {
                    RefreshBtn.IsEnabled = true;
                    UploadBtn.IsEnabled = true;
                    DownloadBtn.IsEnabled = true;
                    IsInProcessOfLoading = false;
                });
            }
        }

        /// <summary>
        /// Same lock, run and unlock pattern as RefreshClick, applied to UploadAction.
        /// </summary>
        void UploadClick(object sender, RoutedEventArgs e)
        {
            if (UploadAction != null)
            {
                RefreshBtn.IsEnabled = false;
                UploadBtn.IsEnabled = false;
                DownloadBtn.IsEnabled = false;
                IsInProcessOfLoading = true;

                UploadAction(delegate
                {
                    RefreshBtn.IsEnabled = true;
                    UploadBtn.IsEnabled = true;
                    DownloadBtn.IsEnabled = true;
                    IsInProcessOfLoading = false;
                });
            }
        }

        /// <summary>
        /// Same lock, run and unlock pattern as RefreshClick, applied to DownloadAction.
        /// </summary>
        void DownloadClick(object sender, RoutedEventArgs e)
        {
            if (DownloadAction != null)
            {
                RefreshBtn.IsEnabled = false;
                UploadBtn.IsEnabled = false;
                DownloadBtn.IsEnabled = false;
                IsInProcessOfLoading = true;

                DownloadAction(delegate
                {
                    RefreshBtn.IsEnabled = true;
                    UploadBtn.IsEnabled = true;
                    DownloadBtn.IsEnabled = true;
                    IsInProcessOfLoading = false;
                });
            }
        }

        /// <summary>
        /// SettingAction gets no completion callback, and neither the buttons nor
        /// IsInProcessOfLoading are touched, so it can run while a transfer is pending.
        /// </summary>
        void SettingClick(object sender, RoutedEventArgs e)
        {
            if (SettingAction != null)
            {
                SettingAction();
            }
        }
    }
}
