/*
 * Lets an operator change their password: the old, new and repeated new passwords are held in
 * three dependency properties, and the OK handler checks them in turn before sending an updated
 * copy of the operator through Cmd0x0005. The password on CurrentOperator is replaced only after
 * the command returns an object and the success message is dismissed, and then the dialog closes.
 */
using System.Windows.Controls;
using Selnetix.CustomControl;
using System.Windows;
using Selnetix.DataStructure;
using Selnetix.YKT.Comm;
using Selnetix.Comm.Helper;
using Selnetix.Language;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// EditPasswordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditPasswordDialog : BasePopupWindowV2
    {
        public static readonly DependencyProperty OldPwdProperty =
            DependencyProperty.Register("OldPwd", typeof(string),
            typeof(EditPasswordDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty PwdProperty =
            DependencyProperty.Register("Pwd", typeof(string),
            typeof(EditPasswordDialog), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty Pwd2Property =
        DependencyProperty.Register("Pwd2", typeof(string),
        typeof(EditPasswordDialog), new PropertyMetadata(string.Empty));

        /// <summary>
        /// The operator passed in is the one whose Password is compared with the entered old
        /// password and, on success, updated.
        /// </summary>
        public EditPasswordDialog(Operator m_Operator)
        {
            this.InitializeComponent();
            this.CurrentOperator = m_Operator;
        }

        public Operator CurrentOperator
        {
            get;
            set;
        }

        public string OldPwd
        {
            get { return (string)GetValue(OldPwdProperty); }
            set { SetValue(OldPwdProperty, value); }

        }

        public string Pwd
        {
            get { return (string)GetValue(PwdProperty); }
            set { SetValue(PwdProperty, value); }
        }

        public string Pwd2
        {
            get { return (string)GetValue(Pwd2Property); }
            set { SetValue(Pwd2Property, value); }
        }

        /// <summary>
        /// Stops with a message at the first failed check: a wrong old password, a new password
        /// shorter than 4 characters ("abc" fails, "abcd" passes), or a confirmation that differs.
        /// </summary>
        protected override void OnOKClick(object sender, RoutedEventArgs e)
        {
            string oldPwd = EncryptDecryptHelper.Decrypt(this.CurrentOperator.Password);
            if (oldPwd != this.OldPwd)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1123));
                return;
            }

            if (this.Pwd.Length < 4)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1125));
                return;
            }

            if (this.Pwd != this.Pwd2)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1127));
                return;
            }

            // The new password is set on the clone rather than on CurrentOperator, whose Password
            // is written only after the command succeeds.
            Operator updateOperator = BaseObject.Clone<Operator>(this.CurrentOperator);
            updateOperator.Password = EncryptDecryptHelper.Encrypt(this.Pwd);
            YKTCmdHelper.Cmd0x0005((newObject, resultCode) =>
            {
                // A null object signals failure, and resultCode is turned into text and inserted
                // into the error message.
                if (newObject == null)
                {
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key1128), LanguageManager.GetString(resultCode)));
                    return;
                }

                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key292), dialogResult =>
                {
                    // Copies the already-encrypted value, so CurrentOperator.Password stays in the
                    // encrypted form that OnOKClick decrypts.
                    this.CurrentOperator.Password = updateOperator.Password;
                    this.Close();
                });
            }, updateOperator);
        }
    }
}
