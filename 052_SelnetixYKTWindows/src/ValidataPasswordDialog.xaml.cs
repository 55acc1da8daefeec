/*
 * Asks the signed-in operator to re-enter their password and compares it with the one handed to
 * the constructor. The constructor fills UserName from whichever communication helper exists and
 * tries to decrypt validPwd, keeping it unchanged if decryption throws. OnOKClick records the
 * result in IsSuccessed and closes on a match, while OnClosing, when AllAlongOpen is true, cancels
 * every close until a match has been made.
 */
using Selnetix.Comm.Helper;
using Selnetix.CustomControl;
using Selnetix.Language;
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ValidataPasswordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class ValidataPasswordDialog : BasePopupWindowV2
    {
        /// <summary>
        /// CloudCmdHelper is checked second, so its operator's name wins when both helpers are set;
        /// with neither, UserName stays empty.
        /// </summary>
        public ValidataPasswordDialog(string validPwd)
        {
            InitializeComponent();
            if (YKTCmdHelper.Communication != null)
            {
                UserName = YKTCmdHelper.Communication.CurrentOperator.Name;
            }
            if (CloudCmdHelper.Communication != null)
            {
                UserName = CloudCmdHelper.Communication.CurrentOperator.Name;
            }
            // A value that fails to decrypt is used as given, so both encrypted and plain inputs
            // are accepted.
            try
            {
                string passwd = EncryptDecryptHelper.Decrypt(validPwd);
                ValidPassword = passwd;
            }
            catch (Exception)
            {
                ValidPassword = validPwd;
            }  
        }
        /// <summary>
        /// 标识是否验证通过无密码流通
        /// </summary>
        public bool IsSuccessed { get; private set; }
        /// <summary>
        /// 用于控制是否一次无密码流通
        /// </summary>
        public bool AllAlongOpen { get; set; }
        /// <summary>
        /// 当前登录用户的正确密码
        /// </summary>
        public string ValidPassword { get; private set; }
        #region Public Dependency Property
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register(
                "Password",
                typeof(string),
                typeof(ValidataPasswordDialog),
                new PropertyMetadata(String.Empty));
        /// <summary>
        /// 输入的密码属性
        /// </summary>
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }
        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register(
                "UserName",
                typeof(string),
                typeof(ValidataPasswordDialog),
                new PropertyMetadata(String.Empty));
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }
        #endregion
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // Exact, case-sensitive comparison; the Password default is String.Empty, so an
            // untouched box matches only an empty ValidPassword.
            IsSuccessed = Password == ValidPassword;
            if (!IsSuccessed)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1268));//密码错误
                return;
            }
            // Cleared before Close so OnClosing does not check the result again for this close.
            AllAlongOpen = false;
            Close();
        }
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // With AllAlongOpen false, closing is never blocked; with it true, every close
            // attempt, including the window's own close button, is cancelled with a message until
            // a correct password has been entered.
            if (AllAlongOpen)
            {
                if (!IsSuccessed)
                {
                    e.Cancel = true;
                    MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1270));//密码错误,请重新输入
                }
                else
                {
                    e.Cancel = false;
                }
            }
        }
    }
}
