/*
 * Hosts the YKT client's main window. At load it fetches the device and personnel trees, runs the
 * startup service calls and alarm speech, then builds a tab control with the first page followed
 * by one tab per module class named in the menu config. Selecting a module tab makes it the static
 * CurrentControl, sets SelectedModuleType and calls its Init, and closing the window disposes the
 * modules. Menu clicks are routed by the item's Tag text, and user switching and language change
 * both restart the process through RestartApplication.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Selnetix.YKT.Comm;
using Selnetix.Comm;
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using Selnetix.YKT.Protocol;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// 模块管理器
    /// </summary>
    public class YKTFrameworkWindow : BaseFrameworkWindow
    {
        #region Ctor
        /// <summary>
        /// 主窗体
        /// </summary>
        public YKTFrameworkWindow()
        {
            // Loaded detaches itself on its first run, while Activated stays attached for the
            // window's lifetime.
            this.Loaded += YKTFrameworkWindow_Loaded;
            this.Activated += YKTFrameworkWindow_Activated;
        }
        #endregion

        #region Properties
        /// <summary>
        /// 登录窗口
        /// </summary>
        public LoginWindow LoginWin { get; set; }
        /// <summary>
        /// 门禁控制主界面
        /// </summary>
        public static FirstPageTabControl FirstControl { get; set; }
        /// <summary>
        /// 当前控件
        /// </summary>
        public static IModuleControl CurrentControl { get; protected set; }

        /// <summary>
        /// 模块类型
        /// </summary>
        public ModuleType SelectedModuleType
        {
            // Stays ModuleType.Unknown until a module tab is selected; the SelectionChanged
            // handler in LoadModules is what sets it.
            get { return (ModuleType)GetValue(SelectedModuleTypeProperty); }
            set { SetValue(SelectedModuleTypeProperty, value); }
        }

        /// <summary>
        /// 模块类型
        /// </summary>
        public static readonly DependencyProperty SelectedModuleTypeProperty =
            DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(YKTFrameworkWindow), new PropertyMetadata(ModuleType.Unknown));

        #endregion

        #region 加载菜单
        /// <summary>
        /// 登录类型名称
        /// </summary>
        protected override string LoginTypeName
        {
            // The login type name is the key passed to the main menu config, so this window always
            // loads the YKT menu set.
            get { return YKTLoginType.YKT.ToString(); }
        }

        /// <summary>
        /// 加载菜单
        /// </summary>
        protected override void LoadMenu()
        {
            // The menu config is initialized with the login type name before its record list is
            // read; with a null or empty list no context menu is created.
            Config.Comm.Menu.MainMenuConfig.Single.Init(LoginTypeName);
            if (Config.Comm.Menu.MainMenuConfig.Single.MenuRecordList != null
                && Config.Comm.Menu.MainMenuConfig.Single.MenuRecordList.Count > 0)
            {
                this.CreateContextMenu(Config.Comm.Menu.MainMenuConfig.Single.MenuRecordList);
            }
        }

        /// <summary>
        /// 工具菜单点击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void MenuItemClick(object sender, System.Windows.RoutedEventArgs e)
        {
            MenuItem item = sender as MenuItem;
            // The Tag is compared as text against fixed keys, and any key not listed falls to the
            // default message box.
            string key = item.Tag.ToString();
            switch (key)
            {
                case "UserManager":
                    UserManager_Click();
                    break;
                case "PrivilegeManager":
                    PrivilegeManager_Click();
                    break;
                case "ModifyPassword":
                    ModifyPassword_Click();
                    break;
                case "SwitchUser":
                    SwitchUser_Click();
                    break;
                case "Language_Chinese":
                case "Language_English":
                    Language_Click(key);
                    break;
                case "SystemLog":
                    SystemLog_Click();
                    break;
                case "OpenFunction":
                    OpenFunction_Click();
                    break;
                case "ExitSystem":
                    ExitSystem_Click();
                    break;
                case "About":
                    About_Click();
                    break;
                default:
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1300));
                    break;
            }
        }
        #endregion

        #region CodeProject
        private void UserManager_Click()
        {
            // The user-manager dialog opens only when the current user passes the Browse privilege
            // check for user management.
            if (PrivilegeHelper.Single.CheckPrivilege(PrivilegeType.UserManager, PrivilegeTag.Browse, true))
            {
                UserManagerDialog dialog = new UserManagerDialog();
                dialog.ShowDialog(null);
            }
        }

        private void PrivilegeManager_Click()
        {
            // Without a communication object or a logged-in operator the click does nothing and
            // shows no message.
            if (YKTCmdHelper.Communication == null || YKTCmdHelper.Communication.CurrentOperator == null)
            { return; }
            PrivilegeManagerDialog dialog = new PrivilegeManagerDialog();
            dialog.ShowDialog(null);
        }

        private void ModifyPassword_Click()
        {
            if (YKTCmdHelper.Communication == null || YKTCmdHelper.Communication.CurrentOperator == null)
            { return; }
            // The dialog receives the logged-in operator, so the password edited is that of the
            // current operator.
            EditPasswordDialog dialog = new EditPasswordDialog(YKTCmdHelper.Communication.CurrentOperator);
            dialog.ShowDialog(null);
        }

        private void SwitchUser_Click()
        {
            // Only OK restarts; the flag is set before RestartApplication because the restart goes
            // through closing this window.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1302),
                CustomControl.MessageBoxButtons.OKCancel, (dialogResult) =>
                {
                    if (dialogResult == DialogResultEx.OK)
                    {
                        IsIgnoreClose = true;
                        RestartApplication();
                    }
                });
        }

        private void Language_Click(string name)
        {
            // The key maps to a language: Language_English gives EN_US and anything else ZH_CN.
            // For example, clicking Language_Chinese while ZH_CN is already current changes
            // nothing and shows no prompt.
            LanguageType type = LanguageType.ZH_CN;
            switch (name)
            {
                case "Language_English":
                    type = LanguageType.EN_US;
                    break;
                case "Language_Chinese":
                default:
                    type = LanguageType.ZH_CN;
                    break;
            }

            if (LanguageConfig.Single.CurrentLanguage != type)
            {
                // This switch repeats the key-to-language mapping above to assign the current
                // language before it is saved.
                switch (name)
                {
                    case "Language_English":
                        LanguageConfig.Single.CurrentLanguage = LanguageType.EN_US;
                        break;
                    case "Language_Chinese":
                    default:
                        LanguageConfig.Single.CurrentLanguage = LanguageType.ZH_CN;
                        break;
                }

                LanguageConfig.Single.SaveConfig();
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1707),
                    CustomControl.MessageBoxButtons.YesNO,
                    (dialgoResult) =>
                    {
                        // Only Yes restarts now; with No the saved language takes effect on the
                        // next start.
                        if (dialgoResult == DialogResultEx.Yes)
                        {
                            IsIgnoreClose = true;
                            RestartApplication();
                        }
                    });
            }
        }

        private void SystemLog_Click()
        {
            // Opens the operator log dialog with no privilege or login check, unlike the privilege
            // and password items.
            OperatorLogDialog dialog = new OperatorLogDialog();
            dialog.ShowDialog(null);
        }

        private void OpenFunction_Click()
        {

        }

        private void ExitSystem_Click()
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1303), CustomControl.MessageBoxButtons.OKCancel,
                (dialgoResult) =>
                {
                    // Only OK shuts down; Cancel leaves the application running. The answer is
                    // given, so the close during shutdown does not ask again.
                    if (dialgoResult == DialogResultEx.OK)
                    { IsIgnoreClose = true; Application.Current.Shutdown(); }
                });
        }

        private void About_Click()
        {
            AboutDialog dialog = new AboutDialog();
            dialog.ShowDialog(null);
        }
        #endregion

        #region Method
        /// <summary>
        /// 重启应用程序
        /// </summary>
        public void RestartApplication()
        {
            // Restarting takes two steps: a Closing handler is added that starts the entry
            // assembly's executable again with the argument "1", then shutdown is queued on the
            // dispatcher so it runs after the current call, such as the dialog callback, returns.
            Log.WriteLog("切换用户重启客户端", LogLevel.Info);
            this.Closing += (sender, e) =>
            {
                Log.WriteLog("正在重启客户端", LogLevel.Info);
                Assembly path = Assembly.GetEntryAssembly();
                System.Diagnostics.Process myProcess = new System.Diagnostics.Process();
                System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo(path.Location);
                myProcess.StartInfo = startInfo;
                startInfo.Arguments = 1.ToString();
                myProcess.Start();
            };
            this.Dispatcher.BeginInvoke(new Action(() =>
            { Application.Current.Shutdown(); }));
        }
        #endregion

        #region Window

        /// <summary>
        /// 窗体激活事件处理
        /// </summary>
        /// <param name="sender">激活对象</param>
        /// <param name="e">事件对象</param>
        private void YKTFrameworkWindow_Activated(object sender, EventArgs e)
        {
            // When the main window is activated, the last window in the application's window
            // collection is activated instead if it is another window, so a window opened later,
            // such as a dialog, comes back in front of the main window.
            var windows = Application.Current.Windows;
            if (windows != null && windows.Count > 0)
            {
                System.Windows.Window lastWindow = windows[windows.Count - 1];
                if (lastWindow != this)
                {
                    lastWindow.Activate();
                }
            }
        }

        /// <summary>
        /// 主窗体的loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void YKTFrameworkWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Detaching first makes the startup work below run only once, even if Loaded is raised
            // again.
            this.Loaded -= YKTFrameworkWindow_Loaded;
            Selnetix.Comm.ExceptionHelper.Single.Monitor(Application.Current, () => { });
            // The device and personnel trees the modules show are read from the service once.
            DeviceTreeHelper.Single.LoadTreeNode();
            PersonnelTreeHelper.Single.LoadTreeNode();
            // Locations (the nationality lists of the personnel screens), the service's system settings
            // (SysConfig), its remote login (capture pictures on its share) and the spoken door alarms.
            LocationHelper.Single.Init();
            YKTCmdHelper.Cmd0x0022(resultCode => { });
            // The callback stores the returned address, user name and password as a new RemoteInfo
            // in the static YKTCmdHelper.Remote.
            YKTCmdHelper.Cmd0x0015((ip, userName, pwd) => YKTCmdHelper.Remote = new RemoteInfo(ip, userName, pwd));
            Helper.SpeechSoundsHelper.Single.StartAlarmTime();
            // Modules are built last, after the trees and the service requests above.
            LoadModules();
        }

        /// <summary>
        /// 模块控件的类型名：菜单配置（MenuConfig.xml）中 Type 项的 Control 属性，"类名, 程序集"，程序集在程序目录下
        /// </summary>
        public static List<string> ModuleControlNames()
        {
            // A null config root gives an empty list, so only the first page tab is created.
            var root = Config.MenuConfig.Single.Root;
            if (root == null)
            {
                return new List<string>();
            }
            // Each Type element's Control attribute is read; an element without it casts to null
            // and, like a blank value, is dropped. For two Type elements of which one lacks
            // Control, one name is returned.
            return root.Elements("Type").Select(t => (string)t.Attribute("Control")).Where(n => !string.IsNullOrWhiteSpace(n)).ToList();
        }

        /// <summary>
        /// 加载模块：首页在前，其后每个配置的模块一页；选中的一页为当前模块
        /// </summary>
        private void LoadModules()
        {
            // FirstControl is static and replaced on each call, and FullScreen reads it, so
            // FullScreen needs LoadModules to have run first.
            FirstControl = new FirstPageTabControl();
            TabControl tabs = new TabControl();
            tabs.Items.Add(new TabItem() { Content = FirstControl });
            foreach (var name in ModuleControlNames())
            {
                try
                {
                    // Type.GetType with throwOnError set throws when the name cannot be resolved,
                    // and the cast throws when the class does not implement IModuleControl; either
                    // way the catch logs the name and message and loading goes on with the next
                    // entry.
                    IModuleControl module = (IModuleControl)Activator.CreateInstance(Type.GetType(name, true));
                    tabs.Items.Add(new TabItem() { Header = LanguageManager.GetString(module.CurrentModuleType), Content = module });
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("加载模块{0}失败 原因：{1}", name, ex.Message), LogLevel.Error);
                }
            }
            tabs.SelectionChanged += (o, args) =>
            {
                // A tab whose content is not an IModuleControl yields null and leaves
                // CurrentControl unchanged.
                IModuleControl module = tabs.SelectedItem is TabItem ? (tabs.SelectedItem as TabItem).Content as IModuleControl : null;
                // SelectionChanged bubbles up from selectors inside the tabs, such as lists or
                // combo boxes, so the OriginalSource check keeps only this tab control's own
                // changes. Init runs on every switch to a different module, so going A, B, A
                // initializes A twice, while reselecting the current module does nothing.
                if (args.OriginalSource == tabs && module != null && module != CurrentControl)
                {
                    CurrentControl = module;
                    SelectedModuleType = module.CurrentModuleType;
                    module.Init();
                }
            };
            this.Closed += (o, args) =>
            {
                // Every tab whose content implements IModuleControl is disposed when the window
                // closes.
                foreach (var item in tabs.Items.OfType<TabItem>().Select(t => t.Content).OfType<IModuleControl>())
                {
                    item.Dispose();
                }
            };
            this.Content = tabs;
        }

        /// <summary>
        /// 帮助实现
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void HelpHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            try
            {
                // Help.doc in the help folder is opened through the shell with whatever program is
                // registered for it; any failure, such as a missing file, is shown with the
                // exception message.
                System.Diagnostics.Process.Start(System.IO.Path.Combine(Selnetix.Comm.Helper.PathHelper.GetPath(Selnetix.Comm.Helper.PathType.Help), "Help.doc"));
            }
            catch (Exception ex)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1305) + ex.Message);
            }
        }
        #endregion

        #region View
        /// <summary>
        /// 全屏显示
        /// </summary>
        /// <param name="useFull">是否全屏</param>
        public static void FullScreen(bool useFull)
        {
            // All open windows are scanned, and each match gets the same changes.
            if (Application.Current.Windows != null && Application.Current.Windows.Count > 0)
            {
                foreach (var item in Application.Current.Windows)
                {
                    // The test compares the window's direct base type, so it matches windows whose
                    // class derives straight from YKTFrameworkWindow, not an instance of
                    // YKTFrameworkWindow itself.
                    if (item.GetType().BaseType == typeof(YKTFrameworkWindow))
                    {
                        YKTFrameworkWindow control = item as YKTFrameworkWindow;
                        if (useFull)
                        {
                            // Full screen shrinks the tree column to Auto width and hides the
                            // tree, the splitter, the first page's scroll viewer, the header and
                            // the status bar.
                            DeviceTreeHelper.Single.TreeColumn.Width = new GridLength(0, GridUnitType.Auto);
                            DeviceTreeHelper.Single.CurrentTreeCtr.Visibility = System.Windows.Visibility.Collapsed;
                            DeviceTreeHelper.Single.DevGridSplitter.Width = 0;
                            FirstControl.UserScrollViewer.Visibility = System.Windows.Visibility.Collapsed;
                            control.HeadGrid.Visibility = System.Windows.Visibility.Collapsed;
                            control.StatusBorder.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            // Restoring gives the tree column 0.2 star width and the splitter a
                            // width of 5.
                            DeviceTreeHelper.Single.TreeColumn.Width = new GridLength(0.2, GridUnitType.Star);
                            DeviceTreeHelper.Single.CurrentTreeCtr.Visibility = System.Windows.Visibility.Visible;
                            DeviceTreeHelper.Single.DevGridSplitter.Width = 5;
                            FirstControl.UserScrollViewer.Visibility = System.Windows.Visibility.Visible;
                            control.HeadGrid.Visibility = System.Windows.Visibility.Visible;
                            control.StatusBorder.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
