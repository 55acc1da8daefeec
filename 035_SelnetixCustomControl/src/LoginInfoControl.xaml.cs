/*
 * Login panel built on the LoginInfoConfig and ServiceInfoConfig singletons. It fills the
 * user-name and server-address combo boxes from saved records and restores the remembered password
 * for the selected account. When Login is clicked it raises LoginStateChanged with the entered
 * details. SelectedLoginID drives the password: its change callback loads the stored password of
 * the matching record when IsRememberPwd is on and clears it when it is off. While a
 * LoginStateChanged handler works, the Login button cycles a localized text with growing dots, and
 * the handler is given StopAnimation as the callback that ends it.
 */
using Selnetix.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Config;
using Selnetix.Language;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Selnetix.CustomControl
{
    /// <summary>
    /// Interaction logic for LoginInfoControl.xaml
    /// </summary>
    public partial class LoginInfoControl : UserControl
    {
        public LoginInfoControl()
        {
            this.InitializeComponent();
            this.Loaded += LoginInfoControl_Loaded;
        }

        #region DependencyProperty
        public static readonly DependencyProperty PasswordProperty =
                DependencyProperty.Register("Password", typeof(string), typeof(LoginInfoControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty UserLoginListProperty =
                 DependencyProperty.Register("UserLoginList", typeof(ObservableCollection<LoginInfoRecord>), typeof(LoginInfoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty IPAddrListProperty =
                 DependencyProperty.Register("IPAddrList", typeof(ObservableCollection<ServiceInfoRecord>), typeof(LoginInfoControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SelectedServiceNameProperty =
                DependencyProperty.Register("SelectedServiceName", typeof(string), typeof(LoginInfoControl), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty BackgroundImgProperty =
               DependencyProperty.Register("BackgroundImg", typeof(string), typeof(LoginInfoControl), new PropertyMetadata("icon_loginbackground"));

        /// <summary>
        /// With IsRememberPwd on, this looks up the record with the new ID in UserLoginList and
        /// shows its decrypted password. A stored value that fails to decrypt is shown unchanged.
        /// With IsRememberPwd off, Password is cleared. If no record matches, Password keeps its
        /// old value. The callback runs only when the value really changes, so setting the same ID
        /// again does not reload the password.
        /// </summary>
        public static readonly DependencyProperty SelectedLoginIDProperty =
                DependencyProperty.Register("SelectedLoginID", typeof(int), typeof(LoginInfoControl), new PropertyMetadata(0, (o, e) =>
                {
                    var control = o as LoginInfoControl;
                    if (control.IsRememberPwd)
                    {
                        var loginInfo = control.UserLoginList.ToList().Find(c => c.ID == (int)e.NewValue);
                        if (loginInfo != null)
                        {
                            try
                            {
                                control.Password = EncryptDecryptHelper.Decrypt(loginInfo.Password);
                            }
                            catch (Exception)
                            {
                                control.Password = loginInfo.Password;
                            }
                        }
                    }
                    else
                    {
                        control.Password = string.Empty;
                    }

                }));

        public static readonly DependencyProperty IsRememberPwdProperty =
                DependencyProperty.Register("IsRememberPwd", typeof(bool), typeof(LoginInfoControl), new PropertyMetadata(false));

        public static readonly DependencyProperty LoginEnabledProperty =
               DependencyProperty.Register("LoginEnabled", typeof(bool), typeof(LoginInfoControl), new PropertyMetadata(true, (o, e) =>
               {

               }));

        #endregion

        #region Function
        private void LoginInfoControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters a visual tree. The handler removes
            // itself, so this setup runs only once.
            this.Loaded -= LoginInfoControl_Loaded;
            try
            {
                // Deleting a server entry removes it from the saved configuration by name,
                // rebuilds both lists and raises LoginInfoChanged with null arguments. Deleting a
                // user entry does the same but raises no event.
                cmb_ServerAddr.DeleteAction = (record) =>
                {
                    ServiceInfoConfig.Single.RemoveServiceInfo((record as ServiceInfoRecord).Name);
                    InitInfo();
                    if (this.LoginInfoChanged != null)
                        this.LoginInfoChanged(this, null);
                };

                cmb_UserName.DeleteAction = (record) =>
                {
                    LoginInfoConfig.Single.RemoveLoginInfo((record as LoginInfoRecord).Name);
                    InitInfo();
                };

                // InitInfo runs before IsRememberPwd is read from the config. The SelectedLoginID
                // change it triggers therefore still sees the default false and clears Password.
                // The block below then restores the password for that same ID.
                InitInfo();

                //得到密码 
                IsRememberPwd = LoginInfoConfig.Single.RememberPwd;
                if (IsRememberPwd)
                {
                    var loginInfo = LoginInfoConfig.Single.LoginInfoList.Find(c => c.ID == SelectedLoginID);
                    if (loginInfo != null)
                    {
                        try
                        {
                            var pwd = EncryptDecryptHelper.Decrypt(loginInfo.Password);
                            this.Password = pwd;
                        }
                        catch (Exception ex)
                        {
                            // A password that fails to decrypt is logged and then used exactly as
                            // stored.
                            Log.WriteLog("解密登录密码异常 原因：" + ex.Message, LogLevel.Error);
                            this.Password = loginInfo.Password;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup is only logged. The control keeps whatever lists and
                // password were set before the failure.
                Log.WriteLog("初始化登录框异常 原因：" + ex.Message, LogLevel.Error);
            }
        }

        /// <summary>
        /// 加载登录账号和服务地址列表
        /// </summary>
        public void InitInfo()
        {
            // Both bound collections are replaced with new instances on every call, so the
            // bindings receive fresh lists. Login records are added as the same objects the config
            // holds. Service records are copied into new ServiceInfoRecord instances that carry
            // only Name and Address.
            var loginInfoList = LoginInfoConfig.Single.LoginInfoList;
            var serviceInfoList = ServiceInfoConfig.Single.ServiceInfoList;
            this.UserLoginList = new ObservableCollection<LoginInfoRecord>();
            this.IPAddrList = new ObservableCollection<ServiceInfoRecord>();
            if (loginInfoList != null && loginInfoList.Count > 0)
            {
                loginInfoList.ForEach(c => this.UserLoginList.Add(c));
                // The last-used login ID is selected, but the combo box index is set only when
                // that ID is in the list. With an empty login list, neither selection is touched.
                this.SelectedLoginID = LoginInfoConfig.Single.LastLoginID;
                var index = this.UserLoginList.ToList().FindIndex(c => c.ID == this.SelectedLoginID);
                if (index != -1)
                {
                    this.cmb_UserName.SelectedIndex = index;
                }
            }
            if (serviceInfoList != null && serviceInfoList.Count > 0)
            {
                serviceInfoList.ForEach(c => this.IPAddrList.Add(new ServiceInfoRecord() { Name = c.Name, Address = c.Address }));
                // SelectedServiceName is set only when at least one service exists. With none, it
                // keeps its previous value.
                this.SelectedServiceName = ServiceInfoConfig.Single.LastServiceName;
            }
        }
        #endregion

        #region Property
        public Action ForgetPasswordAction { get; set; }
        /// <summary>
        /// 获取用户名
        /// </summary>
        public string GetUserName
        {
            // Returns the combo box text, so a typed name comes back even when it matches no saved
            // record.
            get { return this.cmb_UserName.Text; }
        }

        /// <summary>
        /// 密码
        /// </summary>
        public string Password
        {
            get { return (string)this.GetValue(PasswordProperty); }
            set { this.SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// 用户登录信息
        /// </summary>
        public ObservableCollection<LoginInfoRecord> UserLoginList
        {
            get { return (ObservableCollection<LoginInfoRecord>)this.GetValue(UserLoginListProperty); }
            set { this.SetValue(UserLoginListProperty, value); }
        }


        /// <summary>
        /// 登录地址
        /// </summary>
        public ObservableCollection<ServiceInfoRecord> IPAddrList
        {
            get { return (ObservableCollection<ServiceInfoRecord>)this.GetValue(IPAddrListProperty); }
            set { this.SetValue(IPAddrListProperty, value); }
        }

        /// <summary>
        /// 选择服务名称
        /// </summary>
        public string SelectedServiceName
        {
            get { return (string)this.GetValue(SelectedServiceNameProperty); }
            set { this.SetValue(SelectedServiceNameProperty, value); }
        }



        /// <summary>
        /// 登录对话框背景
        /// </summary>
        public string BackgroundImg
        {
            get { return (string)this.GetValue(BackgroundImgProperty); }
            set { this.SetValue(BackgroundImgProperty, value); }
        }

        /// <summary>
        /// 选中的登录账号ID
        /// </summary>
        public int SelectedLoginID
        {
            get { return (int)this.GetValue(SelectedLoginIDProperty); }
            set { this.SetValue(SelectedLoginIDProperty, value); }
        }

        /// <summary>
        /// 记住密码状态
        /// </summary>
        public bool IsRememberPwd
        {
            get { return (bool)this.GetValue(IsRememberPwdProperty); }
            set { this.SetValue(IsRememberPwdProperty, value); }
        }

        public bool LoginEnabled
        {
            get { return (bool)this.GetValue(LoginEnabledProperty); }
            set { this.SetValue(LoginEnabledProperty, value); }
        }
        #endregion

        #region Event
        /// <summary>
        /// 登录状态改变
        /// </summary>
        public event EventHandler<LoginInfoEventArgs> LoginStateChanged;

        /// <summary>
        /// 登录信息改变
        /// </summary>
        public event EventHandler LoginInfoChanged;
        #endregion

        /// <summary>
        /// 登录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            // The remember-password choice is written to the config on every click, even when no
            // handler is attached. The server is found by comparing the combo box text with each
            // record's Address. With no handler, or no matching record, nothing else happens and
            // no animation starts. The port comes from the matching record, and StopAnimation is
            // passed as the callback so the handler can end the waiting animation.
            LoginInfoConfig.Single.RememberPwd = this.IsRememberPwd;
            if (LoginStateChanged != null)
            {
                var serviceInfo = ServiceInfoConfig.Single.ServiceInfoList.Find(c => c.Address == this.cmb_ServerAddr.Text);
                if (serviceInfo != null)
                {
                    StartAnimation();
                    LoginStateChanged(this, new LoginInfoEventArgs(this.cmb_ServerAddr.Text, serviceInfo.Port, this.cmb_UserName.Text, this.SelectedServiceName, this.Password, this.StopAnimation));
                }
            }
        }

        /// <summary>
        /// 忘记密码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnForgetPwd_Click(object sender, RoutedEventArgs e)
        {
            if (ForgetPasswordAction != null)
            {
                this.ForgetPasswordAction();
            }
        }
        #region 登录界面动画
        /// <summary>
        /// 开始动画
        /// </summary>
        private void StartAnimation()
        {
            // Children are cleared first so repeated clicks do not stack animations on the one
            // storyboard. The animation swaps the button's Content to the base text, then one, two
            // and three dots, at 0, 400, 800 and 1200 ms. The key frame at 1600 ms repeats the
            // three-dot text and sets the cycle length to 1600 ms, after which
            // RepeatBehavior.Forever starts the cycle again.
            loginStoryboard.Children.Clear();
            var loginObjectAnimation = new ObjectAnimationUsingKeyFrames();
            loginObjectAnimation.RepeatBehavior = RepeatBehavior.Forever;
            var keyFrame = new DiscreteObjectKeyFrame();
            keyFrame.Value = LanguageManager.GetString(CommKey.Comm_Key1708);
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(0));
            loginObjectAnimation.KeyFrames.Add(keyFrame);
            keyFrame = new DiscreteObjectKeyFrame();
            keyFrame.Value = string.Format("{0}.", LanguageManager.GetString(CommKey.Comm_Key1708));
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(400));
            loginObjectAnimation.KeyFrames.Add(keyFrame);

            keyFrame = new DiscreteObjectKeyFrame();
            keyFrame.Value = string.Format("{0}..", LanguageManager.GetString(CommKey.Comm_Key1708));
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(800));
            loginObjectAnimation.KeyFrames.Add(keyFrame);

            keyFrame = new DiscreteObjectKeyFrame();
            keyFrame.Value = string.Format("{0}...", LanguageManager.GetString(CommKey.Comm_Key1708));
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(1200));
            loginObjectAnimation.KeyFrames.Add(keyFrame);


            keyFrame = new DiscreteObjectKeyFrame();
            keyFrame.Value = string.Format("{0}...", LanguageManager.GetString(CommKey.Comm_Key1708));
            keyFrame.KeyTime = KeyTime.FromTimeSpan(TimeSpan.FromMilliseconds(1600));
            loginObjectAnimation.KeyFrames.Add(keyFrame);



            loginStoryboard.Children.Add(loginObjectAnimation);
            Storyboard.SetTarget(loginObjectAnimation, btnLogin);
            Storyboard.SetTargetProperty(loginObjectAnimation,
                                     new PropertyPath(Button.ContentProperty));
            loginStoryboard.Begin();


        }

        /// <summary>
        /// 停止动画
        /// </summary>
        private void StopAnimation()
        {
            // Stopping the storyboard removes the animated value, so the button's Content returns
            // to its own non-animated value.
            loginStoryboard.Children.Clear();
            loginStoryboard.Stop();
        }
        /// <summary>
        /// 下面的故事板作为登录界面的
        /// </summary>
        private Storyboard loginStoryboard = new Storyboard();
        #endregion

        private void cmb_UserName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void cmb_UserName_TextChanged(object sender, RoutedEventArgs e)
        {
            // A typed name with no saved record clears Password. A name that matches a record
            // leaves Password as it is.
            var loginRecord = this.UserLoginList.ToList().Find(c => c.Name == this.cmb_UserName.Text);
            if (loginRecord == null)
            {
                this.Password = string.Empty;
            }
        }
    }

    /// <summary>
    /// 登录信息参数
    /// </summary>
    public class LoginInfoEventArgs : EventArgs
    {
        /// <summary>
        /// Carries what a LoginStateChanged handler needs to connect and sign in. CallBack is the
        /// action the handler invokes when it finishes; this control passes StopAnimation.
        /// </summary>
        public LoginInfoEventArgs(string serverAddr, int port, string userName, string serverName, string pwd, Action callBack)
        {
            ServerName = serverName;
            ServerAddr = serverAddr;
            UserName = userName;
            Password = pwd;
            Port = port;
            CallBack = callBack;
        }
        public string ServerName { get; set; }
        public string ServerAddr { get; set; }
        public int Port { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public Action CallBack { get; set; }
    }
}
