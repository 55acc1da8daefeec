/*
 * The main framework window builds its context menu from the main menu configuration for its login
 * type. It routes each menu click to a handler by the item's Tag string. Several handlers open a
 * modal dialog, two of them only after a Browse privilege check through LKPrivilegeHelper.Single,
 * and exit asks for confirmation before shutting the application down. On load the window
 * registers an application-wide exception callback that shows a message. On activation it
 * re-activates the last window in the application's window list when that window is a different
 * one.
 */
using Selnetix.CustomControl;
using Selnetix.DataStructure;
using Selnetix.Language;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Selnetix.Comm;
using Selnetix.YKT.Comm;

namespace Selnetix.YKT.Windows
{
    public class LKFrameworkWindow : BaseFrameworkWindow
    {
        #region Fields

        /// <summary>
        /// YKT框架选中的模块类型
        /// </summary>
        public static readonly DependencyProperty SelectedModuleTypeProperty =
            DependencyProperty.Register("SelectedModuleType", typeof(ModuleType), typeof(LKFrameworkWindow), new PropertyMetadata(ModuleType.Unknown));

        #endregion

        #region Constructors

        /// <summary>
        /// Both handlers are attached in the constructor, before the window is shown, so the first
        /// Loaded and Activated events are caught.
        /// </summary>
        public LKFrameworkWindow()
        {
            this.Activated += new EventHandler(YKTFrameworkWindow_Activated);
            this.Loaded += new RoutedEventHandler(YKTFrameworkWindow_Loaded);
        }

        #endregion

        #region Properties

        /// <summary>
        /// 登录窗体
        /// </summary>
        public LoginWindow LoginWin { get; set; }

        /// <summary>
        /// 当前UI
        /// </summary>
        public static IModuleControl CurrentControl { get; protected set; }

        /// <summary>
        /// YKT框架选中的模块类型
        /// </summary>
        public ModuleType SelectedModuleType
        {
            get { return (ModuleType)this.GetValue(SelectedModuleTypeProperty); }
            set { this.SetValue(SelectedModuleTypeProperty, value); }
        }

        /// <summary>
        /// LoadMenu passes this name to the menu configuration, so the menu built is the one
        /// configured under the YKT enum member's name.
        /// </summary>
        protected override string LoginTypeName
        {
            get
            {
                return YKTLoginType.YKT.ToString();
            }
        }
        #endregion

        #region Help function

        protected override void LoadMenu()
        {
            // Init must run before MenuRecordList is read. When the list comes back null or empty,
            // no context menu is created at all.
            Config.Comm.Menu.MainMenuConfig.Single.Init(this.LoginTypeName);
            if (Config.Comm.Menu.MainMenuConfig.Single.MenuRecordList != null && Config.Comm.Menu.MainMenuConfig.Single.MenuRecordList.Count > 0)
            {
                this.CreateContextMenu(Config.Comm.Menu.MainMenuConfig.Single.MenuRecordList);
            }
        }

        protected override void MenuItemClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;

            // Dispatch compares the Tag text exactly. Any tag not listed, including a misspelt
            // one, falls to the default branch and shows a message instead of acting.
            string tag = menuItem.Tag.ToString();
            switch (tag)
            {
                case "UserManager":
                    this.UserManager_Click();
                    break;
                case "PrivilegeManager":
                    this.PrivilegeManager_Click();
                    break;
                case "ModifyPassword":
                    this.ModifyPassword_Click();
                    break;
                case "SwitchUser":
                    this.SwitchUser_Click();
                    break;
                // Both language tags go to one handler, and the tag is passed along.
                case "Language_Chinese":
                case "Language_English":
                    this.Language_Click(tag);
                    break;
                case "OpenFunction":
                    this.OpenFunction_Click();
                    break;
                case "ExitSystem":
                    this.ExitSystem_Click();
                    break;
                case "About":
                    this.About_Click();
                    break;
                default:
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1300));
                    break;
            }
        }

        private void UserManager_Click()
        {
            // The dialog is created and shown modally only when the Browse check on personnel
            // management passes; otherwise nothing opens here.
            if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PersonnelManager, PrivilegeTag.Browse, true))
            {
                var dialog = new LKUserManagerDialog();
                dialog.ShowDialog();
            }
        }

        private void PrivilegeManager_Click()
        {
            if (LKPrivilegeHelper.Single.CheckPrivilege(PrivilegeType.PrivilegeManager, PrivilegeTag.Browse, true))
            {
                var dialog = new LKPrivilegeManagerDialog();
                dialog.ShowDialog();
            }
        }

        private void ModifyPassword_Click()
        {
            // Nothing happens without a logged-in operator.
            if (CloudCmdHelper.Communication != null && CloudCmdHelper.Communication.CurrentOperator != null)
            {
                {
                    var dialog = new EditPasswordDialog(CloudCmdHelper.Communication.CurrentOperator);
                    dialog.ShowDialog();
                }
            }
        }

        private void SwitchUser_Click()
        {
        }

        private void Language_Click(String name)
        {
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key770));
        }

        private void OpenFunction_Click()
        {
        }

        private void ExitSystem_Click()
        {
            // Shutdown runs inside the callback only when the answer is OK. Any other result
            // leaves the application running.
            MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1303), MessageBoxButtons.OKCancel, (dialgoResult) =>
            {
                if (dialgoResult == DialogResultEx.OK)
                {
                    Application.Current.Shutdown();
                }
            });
        }

        private void About_Click()
        {
            var aboutDialog = new AboutDialog();
            aboutDialog.ShowDialog();
        }
        #endregion

        #region Events

        private void YKTFrameworkWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // The callback is registered for the whole application, not just this window, and
            // shows one localized message when the helper invokes it.
            ExceptionHelper.Single.Monitor(Application.Current, () =>
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1304));
            });
        }

        private void ServiceManager_LogoutCompleted(object sender, LogoutEventArgs e)
        {
        }

        private void ServiceManager_LoginCompleted(object sender, LoginEventArgs e)
        {
        }

        private void YKTFrameworkWindow_Activated(object sender, EventArgs e)
        {
            // When the framework window is activated while another window is last in the
            // application's window list, that window is activated instead, which brings it back in
            // front of the framework.
            var windowCollection = Application.Current.Windows;
            if (windowCollection != null && windowCollection.Count > 0)
            {
                Window window = windowCollection[windowCollection.Count - 1];
                // When this window is itself the last entry, nothing is done.
                if (window != this)
                {
                    window.Activate();
                }
            }
        }

        #endregion
    }
}
