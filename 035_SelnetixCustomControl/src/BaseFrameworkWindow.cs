/*
 * Provides a fixed-size main window base that binds the Skin, Logo, Lock and Help commands to
 * virtual handlers, applies the BaseFrameworkWindow style and the saved theme brush, and takes
 * BlurRadius from the shared skin configuration. On the first Loaded event it sets BackgroundBrush
 * to the wallpaper image or to black, then calls the virtual LoadMenu, where a subclass can call
 * CreateContextMenu to build MainMenu recursively from ItemRecord lists. Clicking the template's
 * logo toggle button opens MainMenu just below that button. Closing the window is cancelled and
 * replaced by a yes/no prompt whose Yes answer shuts down the whole application.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Selnetix.Language;
namespace Selnetix.CustomControl
{
    /// <summary>
    /// Base类主窗口
    /// </summary>
    [TemplatePart(Name = "PART_Border", Type = typeof(Border))]
    [TemplatePart(Name = "PART_HeadGrid", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_Mask", Type = typeof(BlurMask))]
    [TemplatePart(Name = "PART_LogoBtn", Type = typeof(PathToggleButton))]
    public class BaseFrameworkWindow : BaseWindow
    {
        #region - 公开命令 -
        /// <summary>
        /// Stays null until the Loaded handler assigns the wallpaper brush or black.
        /// </summary>
        public static readonly DependencyProperty BackgroundBrushProperty = System.Windows.DependencyProperty.Register("BackgroundBrush", typeof(System.Windows.Media.Brush), typeof(BaseFrameworkWindow), new PropertyMetadata(null));
        /// <summary>
        /// The default text is read from LanguageManager once, when the type's static fields are
        /// initialized, so a later language switch does not change this default.
        /// </summary>
        public static readonly DependencyProperty LogoProperty = System.Windows.DependencyProperty.Register("Logo", typeof(string), typeof(BaseFrameworkWindow), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_Key2811)));
        // 背景模糊半径
        public static readonly DependencyProperty BlurRadiusProperty = System.Windows.DependencyProperty.Register("BlurRadius", typeof(int), typeof(BaseFrameworkWindow), new PropertyMetadata(0));
        //连接状态图标颜色
        public static readonly DependencyProperty ConnectColorProperty = System.Windows.DependencyProperty.Register("ConnectColor", typeof(System.Windows.Media.Color), typeof(BaseFrameworkWindow), new PropertyMetadata(System.Windows.Media.Colors.Red));
        //连接状态字串
        public static readonly DependencyProperty ConnectStrProperty = System.Windows.DependencyProperty.Register("ConnectStr", typeof(string), typeof(BaseFrameworkWindow), new PropertyMetadata(LanguageManager.GetString(CommKey.Comm_UnConnected)));
        //服务器IP
        public static readonly DependencyProperty ServiceIPProperty = System.Windows.DependencyProperty.Register("ServiceIP", typeof(string), typeof(BaseFrameworkWindow), new PropertyMetadata(string.Empty));
        //服务器名称
        public static readonly DependencyProperty ServiceNameProperty = System.Windows.DependencyProperty.Register("ServiceName", typeof(string), typeof(BaseFrameworkWindow), new PropertyMetadata(string.Empty));
        //上次登录时间
        public static readonly DependencyProperty LastLoginTimeProperty = System.Windows.DependencyProperty.Register("LastLoginTime", typeof(string), typeof(BaseFrameworkWindow), new PropertyMetadata(string.Empty));
        #endregion

        /// <summary>
        /// The constructor binds these four commands to virtual handlers. HelpHandler and
        /// LogoHandler are empty here, so those commands do nothing unless a subclass overrides
        /// them.
        /// </summary>
        public static RoutedUICommand HelpCommand = new RoutedUICommand("Help", "HelpCommand", typeof(BaseFrameworkWindow));
        public static RoutedUICommand LockCommand = new RoutedUICommand("Lock", "LockCommand", typeof(BaseFrameworkWindow));
        public static RoutedUICommand SkinCommand = new RoutedUICommand(LanguageManager.GetString(CommKey.Comm_Key1430), "SkinCommand", typeof(BaseFrameworkWindow));
        public static RoutedUICommand LogoCommand = new RoutedUICommand("Logo", "LogoCommand", typeof(BaseFrameworkWindow));
        public BaseFrameworkWindow()
        {
            ShowInTaskbar = true;
            AllowsTransparency = false;
            //不可修改大小
            ResizeMode = ResizeMode.NoResize;
            //增加皮肤处理命令
            CommandBindings.Add(new CommandBinding(SkinCommand, SkinHandler));
            CommandBindings.Add(new CommandBinding(LogoCommand, LogoHandler));
            //增加锁定命令
            CommandBindings.Add(new CommandBinding(LockCommand, LockHandler));
            //增添帮助命令
            CommandBindings.Add(new CommandBinding(HelpCommand, HelpHandler));
            if (null != this)
            {
                // The style is fetched by resource key, so its template supplies the PART_
                // elements that the template-part properties below look up.
                Style = ResourceDictionaryManager.GetResource<Style>("BaseFrameworkWindowStyle");
                //读取皮肤配置
                SkinConfig = Config.SkinManagerConfig.Single;
                //初始化模糊值
                BlurRadius = Config.SkinManagerConfig.Single.MaskValue;
                //选择主题
                if (null != SkinConfig.CurrentSolidBrush)
                {
                    // The as cast passes null if the stored resource is not a SolidColorBrush.
                    ResourceDictionaryManager.ChangedThemesBrush(SkinConfig.CurrentSolidBrush.GetResource() as System.Windows.Media.SolidColorBrush);
                }
            }
            // The handler removes itself on its first run, so the background setup and LoadMenu
            // happen only once per window.
            Loaded += BaseFrameworkWindow_Loaded;
        }
        /// <summary>
        /// 窗口载入
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BaseFrameworkWindow_Loaded(object sender, RoutedEventArgs e)
        {
            //初始化背景图片
            Loaded -= BaseFrameworkWindow_Loaded;
            // With wallpaper enabled but no image brush, or with a null resource, BackgroundBrush
            // keeps its null default instead of falling back to black.
            if (SkinConfig.UseWallpaper)
            {
                if (null != SkinConfig.CurrentImageBrush)
                {
                    object image = SkinConfig.CurrentImageBrush.GetResource();
                    if (null != image)
                    {
                        // The as cast produces an ImageBrush with no image if the resource is not
                        // an ImageSource.
                        BackgroundBrush = new ImageBrush(image as System.Windows.Media.ImageSource);
                    }
                }
            }
            else
            {
                BackgroundBrush = System.Windows.Media.Brushes.Black;
            }
            // This runs after the background is set. Because Loaded comes after the template is
            // applied, LoadMenu can safely build a menu that uses LogoBtn.
            LoadMenu();
        }
        /// <summary>
        /// 获取头容器
        /// </summary>
        protected Grid HeadGrid
        {
            // Each of these properties looks up its part through CommHelper.GetWidget on every
            // access, using the PART_ name. They only return the parts after the style's template
            // has been applied.
            get { return CommHelper.GetWidget<Grid>(this, "PART_HeadGrid"); }
        }
        /// <summary>
        /// 获取状态栏容器
        /// </summary>
        protected Border StatusBorder
        {
            get { return CommHelper.GetWidget<Border>(this, "PART_Border"); }
        }
        /// <summary>
        /// 获取logo按钮
        /// </summary>
        protected PathToggleButton LogoBtn
        {
            get { return CommHelper.GetWidget<PathToggleButton>(this, "PART_LogoBtn"); }
        }
        /// <summary>
        /// LockHandler uses this button to show whether the window is locked.
        /// </summary>
        protected PathButton LockBtn
        {
            get { return CommHelper.GetWidget<PathButton>(this, "PART_LockBtn"); }
        }
        /// <summary>
        /// 获取模糊控件
        /// </summary>
        protected BlurMask BlurMaskCtr
        {
            get { return CommHelper.GetWidget<BlurMask>(this, "PART_Mask"); }
        }
        /// <summary>
        /// 是否处于锁定状态
        /// </summary>
        public bool IsLock
        {
            // In the shown code, only LockHandler flips this value.
            get;
            protected set;
        }
        /// <summary>
        /// 忽略关闭
        /// </summary>
        public bool IsIgnoreClose
        {
            // When true, OnClosing skips its exit prompt. OnClose sets it just before shutting
            // down.
            get;
            set;
        }
        protected virtual string LoginTypeName
        {
            get { return string.Empty; }
        }
        /// <summary>
        /// Both constructors in this library assign the shared SkinManagerConfig.Single instance,
        /// so every window reads the same skin settings.
        /// </summary>
        public Config.SkinManagerConfig SkinConfig
        {
            get;
            internal set;
        }
        /// <summary>
        /// 菜单
        /// </summary>
        public ContextMenu MainMenu
        {
            // Stays null until CreateContextMenu runs. LogoBtn_Click relies on it being built by
            // then.
            get;
            set;
        }
        /// <summary>
        /// 背景
        /// </summary>
        public System.Windows.Media.Brush BackgroundBrush
        {
            get { return (System.Windows.Media.Brush)GetValue(BackgroundBrushProperty); }
            set { SetValue(BackgroundBrushProperty, value); }
        }
        /// <summary>
        /// logo
        /// </summary>
        public string Logo
        {
            get { return (string)GetValue(LogoProperty); }
            set { SetValue(LogoProperty, value); }
        }
        /// <summary>
        /// 背景模糊度
        /// </summary>
        public int BlurRadius
        {
            get { return (int)GetValue(BlurRadiusProperty); }
            set
            {
                SetValue(BlurRadiusProperty, value);
            }
        }
        /// <summary>
        /// 连接颜色
        /// </summary>
        public System.Windows.Media.Color ConnectColor
        {
            get { return (System.Windows.Media.Color)GetValue(ConnectColorProperty); }
            set { SetValue(ConnectColorProperty, value); }
        }
        /// <summary>
        /// 连接字窜
        /// </summary>
        public string ConnectStr
        {
            get { return (string)GetValue(ConnectStrProperty); }
            set { SetValue(ConnectStrProperty, value); }
        }
        /// <summary>
        /// 服务器IP
        /// </summary>
        public string ServiceIP
        {
            get { return (string)GetValue(ServiceIPProperty); }
            set { SetValue(ServiceIPProperty, value); }
        }
        /// <summary>
        /// 服务器名称
        /// </summary>
        public string ServiceName
        {
            get { return (string)GetValue(ServiceNameProperty); }
            set { SetValue(ServiceNameProperty, value); }
        }
        /// <summary>
        /// 上次登录时间
        /// </summary>
        public string LastLoginTime
        {
            get { return (string)GetValue(LastLoginTimeProperty); }
            set { SetValue(LastLoginTimeProperty, value); }
        }
        protected virtual void SkinHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // The dialog receives this window. That window's SkinConfig, BackgroundBrush and
            // BlurRadius are the values a skin change would affect.
            SkinManagerDialog skinDialog = new SkinManagerDialog(this);
            skinDialog.ShowDialog(null);
        }
        protected virtual void LogoHandler(object sedner, ExecutedRoutedEventArgs e)
        { }
        /// <summary>
        /// 锁定操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void LockHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // The icon and text show the action the button will perform next. For example, a first
            // call turns IsLock from false to true and shows the path_unlock icon with the unlock
            // text; a second call restores path_lock and the localized Comm_Key1429 text.
            IsLock = !IsLock;
            LockBtn.Icon = IsLock ? "path_unlock" : "path_lock";
            LockBtn.Content = IsLock ? "解锁" : LanguageManager.GetString(CommKey.Comm_Key1429);
        }
        protected virtual void HelpHandler(object sender, ExecutedRoutedEventArgs e)
        { }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Cancel is set to true up front, so the close does not go ahead by itself whatever
            // the answer. A Yes answer instead ends the whole application through Shutdown.
            e.Cancel = true;
            if (!this.IsIgnoreClose)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1303), MessageBoxButtons.YesNO, dialgoResult =>
                {
                    if (dialgoResult == DialogResultEx.Yes)
                    {
                        Application.Current.Shutdown();
                    }
                });
            }
            // The base method receives arguments that are already cancelled.
            base.OnClosing(e);
        }
        public override void OnClose()
        {
            // The prompt is the same as in OnClosing. Setting IsIgnoreClose before Shutdown means
            // that if OnClosing runs afterwards, it will not ask a second time.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1303), MessageBoxButtons.YesNO, dialgoResult =>
            {
                if (dialgoResult == DialogResultEx.Yes)
                {
                    this.IsIgnoreClose = true;
                    Application.Current.Shutdown();
                }
            });
        }
        public override void OnApplyTemplate()
        {
            // The handler is attached here because LogoBtn only resolves once the template exists.
            LogoBtn.Click += LogoBtn_Click;
        }
        /// <summary>
        /// 加载菜单(子类实现）
        /// </summary>
        protected virtual void LoadMenu()
        { }
        /// <summary>
        /// CreateMenuItem attaches this handler only to items whose record has a Click value. That
        /// value is stored in the item's Tag for an override to read.
        /// </summary>
        protected virtual void MenuItemClick(object sender, RoutedEventArgs e)
        { }
        /// <summary>
        /// Button事件回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void LogoBtn_Click(object sender, RoutedEventArgs e)
        {
            // Custom placement makes the popup position come from PopupPlacementCallback, relative
            // to the PlacementTarget set in CreateContextMenu.
            MainMenu.Placement = PlacementMode.Custom;
            MainMenu.CustomPopupPlacementCallback = new CustomPopupPlacementCallback(PopupPlacementCallback);
            // When the menu closes, LostFocusAction is called on the logo button so it reflects
            // the closed menu.
            MainMenu.Closed += (object o, RoutedEventArgs ex) => { LogoBtn.LostFocusAction(); };
            // The menu's open state follows the toggle: a checked button opens the menu and an
            // unchecked one closes it.
            MainMenu.IsOpen = LogoBtn.IsChecked;
        }
        /// <summary>
        /// 显示实现
        /// </summary>
        /// <param name="popupSize"></param>
        /// <param name="targetSize"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private CustomPopupPlacement[] PopupPlacementCallback(Size popupSize, Size targetSize, Point offset)
        {
            // Returns one position with the menu's left edge aligned to the button and its top at
            // the button's height. For example, a 40-unit-tall button puts the menu at (0, 40),
            // directly under the button.
            return new CustomPopupPlacement[1] { new CustomPopupPlacement(new Point(0, LogoBtn.Height), PopupPrimaryAxis.Horizontal) };
        }
        /// <summary> 
        /// 菜单项构建
        /// </summary>
        /// <param name="record"></param>
        /// <returns></returns>
        protected object CreateMenuItem(Config.ItemRecord record)
        {
            // Returns a MenuItem, a Separator, or null for a null record or any other ItemType.
            // Callers skip null results.
            MenuItem item = null;
            if (null != record)
            {
                switch (record.ItemType)
                {
                    case Config.MenuItemType.MenuItem:
                        item = new MenuItem();
                        // record.Header is a language key, so the item text follows the current
                        // language at build time.
                        item.Header = LanguageManager.GetString(record.Header);
                        item.Icon = record.GetIcon();
                        item.IsCheckable = record.IsCheckable;
                        item.Tag = record.Click;
                        if (item.Tag != null)
                        {
                            item.Click += this.MenuItemClick;
                        }
                        // Child records are built by the same method, so submenus nest to any
                        // depth. A child that yields null is left out.
                        if (null != record.Items && record.Items.Count > 0)
                        {
                            foreach (Config.ItemRecord recordItem in record.Items)
                            {
                                object subItem = CreateMenuItem(recordItem);
                                if (null != subItem)
                                {
                                    item.Items.Add(subItem);
                                }
                            }
                        }
                        // For the menu whose Icon is path_language, its children are matched to
                        // the language enum's numeric value, counted from 1. For example, a value
                        // of 2 checks Items[1], the second child.
                        int index = (int)LanguageManager.CurrentLanguageType;
                        if (record.Icon == "path_language" && null != item.Items && item.Items.Count >= index)
                        {
                            (item.Items[index - 1] as MenuItem).IsChecked = true;
                        }

                        return item;
                    case Config.MenuItemType.MenuSeparator:
                        // Separators get no Tag or click handler.
                        return new Separator() { };
                }
            }
            return null;
        }
        /// <summary>
        /// Each call replaces MainMenu with a new menu. A null or empty list produces a menu with
        /// no items.
        /// </summary>
        protected void CreateContextMenu(List<Config.ItemRecord> record)
        {
            MainMenu = new ContextMenu();
            // The menu is anchored to LogoBtn, so the template must already be applied. Calling
            // this from LoadMenu during Loaded meets that requirement.
            MainMenu.PlacementTarget = LogoBtn;
            if (null != record && record.Count > 0)
            {
                foreach (Config.ItemRecord recordItem in record)
                {
                    object item = CreateMenuItem(recordItem);
                    if (null != item)
                    {
                        MainMenu.Items.Add(item);
                    }
                }
            }
        }
    }
}
