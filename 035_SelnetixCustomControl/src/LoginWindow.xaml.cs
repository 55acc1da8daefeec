/*
 * Hosts the login control loginCtr inside a login window: the window re-raises the control's
 * login-state changes as its own LoginStateChanged event and mirrors its LoginEnabled dependency
 * property onto the control. The settings command opens a settings dialog and has loginCtr reload
 * its info when that dialog completes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace Selnetix.CustomControl
{
    /// <summary>
    /// LoginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWindow : BaseLoginWindow
    {
        /// <summary>
        /// Defaults to true; the change callback copies every new value into loginCtr.LoginEnabled,
        /// so setting the property on the window drives the control.
        /// </summary>
        public static readonly DependencyProperty LoginEnabledProperty = DependencyProperty.Register("LoginEnabled", typeof(bool), typeof(LoginWindow), new PropertyMetadata(true, (o, e) =>
        {
            var wnd = o as LoginWindow;
            wnd.loginCtr.LoginEnabled = (bool)e.NewValue;
        }));

        public LoginWindow()
        {
            InitializeComponent();
            // Subscriptions come after InitializeComponent because loginCtr is created by it.
            loginCtr.LoginStateChanged += loginCtr_LoginStateChanged;
            loginCtr.LoginInfoChanged += loginCtr_LoginInfoChanged;
        }

        public event EventHandler<LoginInfoEventArgs> LoginStateChanged;

        public LoginInfoControl LoginInfoCtr
        {
            get
            {
                return loginCtr;
            }
        }

        protected override void SettingClick(object sender, ExecutedRoutedEventArgs e)
        {
            var settingCtr = new LoginSettingControl();
            // The callback runs when the dialog finishes, so InitInfo reloads login info after
            // settings may have changed.
            settingCtr.ShowDialog(dialogArg =>
            {
                loginCtr.InitInfo();
            });
        }

        private void loginCtr_LoginStateChanged(object sender, LoginInfoEventArgs e)
        {
            // With no subscribers the event is null, so calling it unguarded would throw.
            if (LoginStateChanged != null)
            {
                LoginStateChanged(sender, e);
            }
        }

        private void loginCtr_LoginInfoChanged(object sender, EventArgs e)
        {
        }

        private void settingCtr_ServiceInfoChanged(object sender, EventArgs e)
        {
            loginCtr.InitInfo();
        }

        public bool LoginEnabled
        {
            get
            {
                return (bool)GetValue(LoginEnabledProperty);
            }
            set
            {
                SetValue(LoginEnabledProperty, value);
            }
        }
    }
}
