using Selnetix.CustomControl;
using Selnetix.Language;
using Selnetix.YKT.Comm;
using System;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// App.xaml 的交互逻辑：先显示登录窗口，登录成功后打开主窗口
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 登录服务的管理对象（连接、登录、断线重连时重新登录）
        /// </summary>
        private YKTServiceManager m_ServiceManager;

        private void App_Startup(object sender, StartupEventArgs e)
        {
            // The language is set up as the YKT service does it: any stored value other than
            // EN_US falls back to ZH_CN, and a failure here does not stop the start.
            try
            {
                var language = LanguageConfig.Single.CurrentLanguage;
                if (language == LanguageType.EN_US)
                {
                    LanguageManager.InitLanguage(LanguageType.EN_US);
                }
                else
                {
                    LanguageManager.InitLanguage(LanguageType.ZH_CN);
                }
            }
            catch (Exception)
            { }

            LoginWindow loginWin = new LoginWindow();
            YKTFrameworkWindow mainWin = null;
            Action stopAnimation = null;
            m_ServiceManager = new YKTServiceManager();
            m_ServiceManager.LoginCompleted += (o, args) =>
            {
                if (stopAnimation != null)
                {
                    stopAnimation();
                }
                if (!YKTResultCodeHelper.IsOK(args.ResultCode))
                {
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(args.ResultCode));
                    return;
                }
                // A reconnect logs in again through the same manager; the main window opens once.
                YKTCmdHelper.Communication = args.Communicator;
                YKTCmdHelper.DBType = args.DBType;
                PrivilegeHelper.Single.CurrentOperator = args.CurrentOperator;
                if (mainWin == null)
                {
                    mainWin = new YKTFrameworkWindow();
                    mainWin.LoginWin = loginWin;
                    // The privilege objects the operator's checks read are fetched before the main window opens.
                    PrivilegeHelper.Single.GetPrivilegeObj(loaded =>
                    {
                        MainWindow = mainWin;
                        mainWin.Show();
                        loginWin.Close();
                    });
                    // The USB key check, as the service runs it: a message on each failed check, and
                    // after three days without a key the client closes.
                    UsbDogHelper.Single.StartCheckUsbDog(() =>
                    {
                        Dispatcher.BeginInvoke(new Action(() =>
                        {
                            MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2763), UsbDogHelper.Single.LastDateTime.AddHours(2).ToString("yyyy-MM-dd HH:mm:ss")));
                        }));
                    }, () =>
                    {
                        Dispatcher.Invoke(new Action(() => { mainWin.IsIgnoreClose = true; Shutdown(); }));
                    });
                }
            };
            loginWin.LoginStateChanged += (o, args) =>
            {
                stopAnimation = args.CallBack;
                m_ServiceManager.Login(args.ServerAddr, args.Port, args.UserName, args.ServerName, args.Password, YKTLoginType.YKT);
            };
            loginWin.Show();
        }
    }
}
