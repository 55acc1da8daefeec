/*
 * Verifies the entered Password against a controller by sending it together with G7Params through
 * Cmd0xS700024. The dialog result is set to OK only when the callback reports success. Otherwise
 * the localized failure state is shown and the dialog stays open for another attempt.
 */
using Selnetix.Language;
using Selnetix.DataStructure;
using Selnetix.CustomControl;
using Selnetix.YKT.Comm;
using System.Windows;

namespace Selnetix.YKT.Windows
{
    /// <summary>
    /// ValidPasswordForG7Dialog.xaml 的交互逻辑
    /// </summary>
    public partial class ValidPasswordForG7Dialog : BasePopupWindow
    {
        public static readonly DependencyProperty PasswordProperty = DependencyProperty.Register("Password", typeof(string), typeof(ValidPasswordForG7Dialog), new PropertyMetadata("123456"));

        public ValidPasswordForG7Dialog(BaseControllerParams ctrParams)
        {
            InitializeComponent();
            this.G7Params = ctrParams;
        }

        public BaseControllerParams G7Params { get; set; }
        public string Password { get { return (string)GetValue(PasswordProperty); } set { SetValue(PasswordProperty, value); } }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            // btnOK is disabled while the check is pending. The callback re-enables it whatever
            // the outcome.
            this.btnOK.IsEnabled = false;
            YKTCmdHelper.Cmd0xS700024(this.G7Params, this.Password, (isOK, state) =>
            {
                this.btnOK.IsEnabled = true;
                if (isOK)
                {
                    this.DialogResult = DialogResultEx.OK;
                }
                else
                {
                    // The state value is localized and inserted into the localized failure
                    // template.
                    MessageBoxEx.ShowDialog(string.Format(LanguageManager.GetString(CommKey.Comm_Key2389), LanguageManager.GetString(state)));
                }
            });
        }
    }
}
