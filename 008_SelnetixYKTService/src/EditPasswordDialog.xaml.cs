/*
 * Dialog for adding or modifying one name/password entry. In Modify mode it is given an existing
 * PasswordRecord and loads its values into the UserName and Password properties. On OK the input
 * is validated and written back into that same record, or into a new one when none was given.
 * DialogResult is then set to Yes.
 */
using Selnetix.CustomControl;
using Selnetix.Language;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Selnetix.YKT.Service
{
    /// <summary>
    /// EditPasswordDialog.xaml 的交互逻辑
    /// </summary>
    public partial class EditPasswordDialog : BusinessPopupWindow
    {
        public EditPasswordDialog(BusinessType businessType, PasswordRecord record = null)
        {
            InitializeComponent();

            // CurrentRecord may stay null in Add mode; OnProcessOKClick creates the record only
            // after validation succeeds.
            this.BusinessType = businessType;
            this.CurrentRecord = record;
            if (this.CurrentRecord != null)
            {
                this.UserName = this.CurrentRecord.Name;
                this.Password = this.CurrentRecord.Password;
            }
        }

        public PasswordRecord CurrentRecord { get; set; }

        public static readonly DependencyProperty UserNameProperty = DependencyProperty.Register("UserName", typeof(string), typeof(EditPasswordDialog), new PropertyMetadata(string.Empty));
        public string UserName
        {
            get { return (string)GetValue(UserNameProperty); }
            set { SetValue(UserNameProperty, value); }
        }

        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(EditPasswordDialog), new PropertyMetadata(string.Empty));
        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        /// <summary>
        /// When Check fails, DialogResult is not set and the record is left unchanged.
        /// </summary>
        protected override void OnProcessOKClick(object sender, RoutedEventArgs e)
        {
            if (Check())
            {
                if (this.CurrentRecord == null)
                {
                    CurrentRecord = new PasswordRecord();
                }
                this.CurrentRecord.Name = UserName;
                this.CurrentRecord.Password = Password;
                this.DialogResult = DialogResultEx.Yes;
            }
        }

        /// <summary>
        /// The checks run in this order and stop at the first failure, each showing its own
        /// message. A password of "abc" (3 characters) is rejected, while "abcd" passes.
        /// </summary>
        private bool Check()
        {
            if (string.IsNullOrWhiteSpace(this.UserName))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key927));
                return false;
            }
            else if (string.IsNullOrWhiteSpace(this.Password))
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1485));
                return false;
            }
            else if (this.Password.Length < 4)
            {
                MessageBoxEx.ShowDialog(LanguageManager.GetString(CommKey.Comm_Key1486));
                return false;
            }

            return true;
        }
    }
}
