/*
 * Confirms a password by asking for it again: the constructor stores the expected value, and
 * OnOKClick compares the typed entry with it before letting the base class accept the dialog.
 */
using System.Windows;
using Selnetix.CustomControl;
using Selnetix.Language;

namespace Selnetix.MJDeviceManager
{
    /// <summary>
    /// 再次输入密码：确认时输入须与给定的新密码一致，一致才以 OK 关闭
    /// </summary>
    public partial class AginInputPasswordDialog : BasePopupWindowV2
    {
        public AginInputPasswordDialog(string password)
        {
            InitializeComponent();
            // The expected value is stored unchanged; comparison is exact and case-sensitive, so
            // null or empty are matched literally.
            Password = password;
        }

        /// <summary>
        /// 需要再次输入的密码
        /// </summary>
        public string Password { get; private set; }

        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            // A mismatch keeps the dialog open, as ValidataPasswordDialog does.
            if (pwdBox.Password != Password)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1268));
                return;
            }
            // The base OK handling is reached only after the entries match.
            base.OnOKClick(sender, e);
        }
    }
}
